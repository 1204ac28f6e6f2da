/*
 * A reusable control that lets the user pick one certificate from the current user's personal
 * store, filtered by Mask, and shows that certificate's simple name in a read-only text box. The
 * Certificate property keeps the shown name in step with the held certificate, and both buttons go
 * through it. Text is redirected to the caption label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

using Dalbetec.Security;
using Microsoft.Win32;

using Dalbetec.OperatingSystem.Security.Cryptography.X509;

using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.X509;

using Dalbetec.eSzigno.Client.Shared;

using X509Store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store;


namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class CertificateSelectorPanel : UserControl
    {
        private LocalizedString mLoc;

        public CertificateSelectorPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }

        /// <summary>
        /// Key-usage filter passed to the store search when the select button is clicked.
        /// </summary>
        public X509StoreEx.X509KeyUsageType Mask { get; set; }

        private X509Certificate2 mCertificate;
        public X509Certificate2 Certificate
        {
            get { return mCertificate; }
            set
            {
                mCertificate = value;
                if (mCertificate != null)
                {
                    // Shows the subject's simple name; false selects the subject rather than the
                    // issuer.
                    tbSubject.Text = mCertificate.GetNameInfo(X509NameType.SimpleName, false);
                }
                else
                {
                    // Setting null clears the displayed name.
                    tbSubject.Text = String.Empty;
                }
            }
        }

       /// <summary>
       /// UserControl hides Text from the designer by default; this attribute makes the caption
       /// settable in the Properties window.
       /// </summary>
       [Browsable(true)]
        public override string Text
        {
            get { return lblText.Text; }
            set { lblText.Text = value; }
        }
       
        private void btnSelect_Click(object sender, EventArgs e)
        {
            // OpenExistingOnly makes the open fail rather than create the store; the using block
            // disposes the store after the selection.
            using (IX509Store store = X509Store.Open(StoreName.My, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            {
                X509Certificate2Collection certCollection = store.FindAll(Mask, true);
                X509Certificate2Collection selectedCertificates = X509UI.SelectFromCollection(this, certCollection,
                    mLoc.certificates, mLoc.select_certificate, X509SelectionFlag.SingleSelection);
                // A cancelled dialog or an empty selection leaves the current certificate
                // unchanged; with single selection only the first entry is used.
                if (selectedCertificates.Count > 0)
                {
                    Certificate = selectedCertificates[0];
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Goes through the property so the text box is cleared too.
            Certificate = null;
        }
    }
}

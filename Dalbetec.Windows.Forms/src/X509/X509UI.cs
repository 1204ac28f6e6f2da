using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.X509
{
    /// <summary>
    /// Certificate dialogs: choosing certificates from a collection and showing one certificate.
    /// Both are ordinary Windows Forms dialogs, so they run wherever Windows Forms does.
    /// </summary>
    public static class X509UI
    {
        /// <summary>
        /// Lets the user choose from the certificates. Returns the chosen ones, or an empty
        /// collection when the dialog is cancelled.
        /// </summary>
        public static X509Certificate2Collection SelectFromCollection(IWin32Window owner, X509Certificate2Collection certificates,
            string title, string message, X509SelectionFlag selectionFlag)
        {
            using (CertificateSelectionDialog dlg = new CertificateSelectionDialog(certificates, selectionFlag))
            {
                dlg.Text = title;
                dlg.Message = message;
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    return dlg.SelectedCertificates;
                }
                return new X509Certificate2Collection();
            }
        }

        /// <summary>
        /// Shows the certificate's general data, all its fields and its certification path.
        /// </summary>
        public static void DisplayCertificate(IWin32Window owner, X509Certificate2 certificate)
        {
            using (CertificateDialog dlg = new CertificateDialog(certificate))
            {
                dlg.ShowDialog(owner);
            }
        }
    }
}

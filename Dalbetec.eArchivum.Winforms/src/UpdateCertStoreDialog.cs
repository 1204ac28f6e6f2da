/*
 * Shows a small fixed dialog while a CertificateStoreUpdater refreshes the trusted certificate
 * directory, and closes itself when the updater reports it has finished. Load attaches the
 * updater's progress and finished handlers, and UpdateCerts then starts the update with a URI read
 * from the registry-key wrapper. UpdateCerts therefore depends on Load having run for any progress
 * to appear or for the dialog to close. The bar starts as a marquee and switches to blocks once a
 * certificate file name or the finish arrives.
 */
using System;
using System.Windows.Forms;
using Dalbetec.Security.Cryptography;
using Dalbetec.eArchivum.Winforms.Settings;

using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    public partial class UpdateCertStoreDialog : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                // Starting from the base parameters keeps every window setting WinForms computed
                // and adds only the one class-style bit.
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x200;
                return cp;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(UpdateCertStoreDialog));

        private CertificateStoreUpdater mCertificateStoreUpdater = new CertificateStoreUpdater();
        private Label lMessage;
        private ProgressBar progressBar1;
    
        public UpdateCertStoreDialog()
        {
            InitializeComponent();
        }

        public void UpdateCerts()
        {
            using (var keys = new ArchivesServerRegistryKeys(false))
            {
                mCertificateStoreUpdater.Update(keys.CertUpdateUri,"expired_netlock_tsa_certs/expired_tsa_list.html", Program.TrustedCertDir.FullName);
            }
        }


        private void UpdateCertStoreDialog_Load(object sender, EventArgs e)
        {
            mCertificateStoreUpdater.FinishedEvent += new CertificateStoreUpdater.UpdateFinishedEventHandler(mCertificateStoreUpdater_FinishedEvent);
            mCertificateStoreUpdater.ProgressChangedEvent += new CertificateStoreUpdater.UpdateProgressChangedEventHandler(mCertificateStoreUpdater_ProgressChangedEvent);
        }

        /// <summary>
        /// Both handlers set control properties directly, so WinForms requires them to be raised on
        /// the thread that owns the form. An empty or null file name updates only the value and
        /// leaves the bar in marquee style. ProgressBar throws for values outside its default 0 to
        /// 100 range.
        /// </summary>
        void mCertificateStoreUpdater_ProgressChangedEvent(CertificateStoreUpdater sender, string certFilename, int percentage)
        {
            if (!string.IsNullOrEmpty(certFilename))
            {
                progressBar1.Style = ProgressBarStyle.Blocks;
                lMessage.Text = String.Format("Tanúsítvány letöltése: {0}", certFilename);
            }
            progressBar1.Value = percentage;
        }

        /// <summary>
        /// A failure is only logged, not shown; the bar is filled and the dialog closes whether or
        /// not ex is null.
        /// </summary>
        void mCertificateStoreUpdater_FinishedEvent(CertificateStoreUpdater sender, Exception ex)
        {
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = 100;
            if (ex != null)
            {
                log.Warn("Error while downloading certificates!", ex);
            }
            Close();
        }
    }
}

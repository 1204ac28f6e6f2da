/*
 * Shows the progress of a download run by an IDownloaderModel and answers the decryptor
 * certificate manager's requests for a certificate and PIN. Load subscribes to the model's
 * progress and completion events and to the manager's certificate request, and FormClosed removes
 * all three. A certificate request collects candidates from the current user's personal store. The
 * user then picks one and enters its PIN on the UI thread, reached through Invoke when the request
 * comes from another thread. Completion sets DialogResult from the result's error and cancel flags
 * and closes the form, while the cancel button only asks the model to stop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Security;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.ArchivesClient.CertificateManagement;
using Dalbetec.Security;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.Windows.Forms;

using Dalbetec.ArchivesClient.Mass;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
	public partial class DownloadDialog : Form
	{
        /// <summary>
        /// Carries the chosen certificate and its PIN as one object, so both come back through the
        /// single return value of Invoke. Either field can be null when the user picks nothing or
        /// does not confirm the PIN dialog.
        /// </summary>
        class SelectedCert
        {
            public X509Certificate2 mCert;
            public SecureString mPasswd;
        }

        /// <summary>
        /// Load and the event handlers dereference these, so a dialog that will be shown needs the
        /// two-argument constructor.
        /// </summary>
        private IDownloaderModel mModel;
        private IDecryptorCertManager mDecryptorCertManager;

        public DownloadDialog()
		{
			InitializeComponent();

		}

        public DownloadDialog(IDownloaderModel model, IDecryptorCertManager decryptorCertManager)
        {
            InitializeComponent();
            mModel = model;
            mDecryptorCertManager = decryptorCertManager;
        }

        static private readonly ILog log = LogManager.GetLogger(typeof(DownloadDialog));

        /// <summary>
        /// Megjelenítés a letöltés során a jelenleg töltendő fájl nevének.
        /// </summary>
        public bool ShowCurrentFileName { get; set; }

        /// <summary>
        /// Kezeli a modell certKérés eseményét, létrehozza a keresés eredményét paraméterként
        /// tartalmazó kiválasztandó objektumot és meghívja az ShowSelectCertDlg metódust
        /// </summary>
        /// <param name="selectFrom"></param>
        /// <param name="selected"></param>
        public void CertManager_CertRequestedEvent(IEnumerable<X509Certificate2> selectFrom, out X509Certificate2 selected, out SecureString passwd)
        {
            log.Debug("Open Current User's certificate store");
            X509Certificate2Collection found;
            // The store is opened only if it already exists. All lookups finish inside the using
            // block, and only the found collection is used after it.
            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(
                StoreName.My, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            {
                // With a candidate list, each candidate is looked up by thumbprint and kept only
                // when the store holds exactly one match; for example, three candidates of which
                // two are in the store give two entries. Without a list, every encryptor
                // certificate in the store is offered.
                if (selectFrom != null)
                {
                    found = new X509Certificate2Collection();
                    foreach (X509Certificate2 cert in selectFrom)
                    {
                        X509Certificate2Collection foundLocal = store.Certificates.Find(
                            X509FindType.FindByThumbprint, cert.Thumbprint, false);
                        if (foundLocal.Count == 1)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Found recipient certificate in cert store: {0}",
                                    foundLocal[0].Subject);
                            }
                            found.Add(foundLocal[0]);
                        }
                    }
                }
                else
                {
                    log.Debug("Querying decryptor certificates in certificate store.");
                    found = store.Certificates.FindEncryptorCertificates();
                }
            }
            // Both out values start as null so every return path assigns them; null tells the
            // caller that no certificate was chosen.
            selected = null;
            passwd = null;
            // With no candidates the user is never prompted.
            if (found.Count == 0)
            {
                log.Debug("No certificate found in certificate store for decrypt.");
                return;
            }
   
            SelectedCert sCert = null;
            // From another thread the dialog is shown through Invoke, which blocks until the user
            // finishes and returns the SelectedCert as object. On the UI thread it is called
            // directly. If the window handle does not exist yet, neither branch runs and nothing
            // is selected.
            if (this.InvokeRequired)
            {
                log.Debug("Invoke show select certificate dialog.");
                sCert = (SelectedCert)Invoke(new ShowSelectCertHandler(ShowSelectCertDlg), found);
            }
            else if (this.IsHandleCreated)
            {
                log.Debug("Call select certificate dialog.");
                sCert = ShowSelectCertDlg(found);
            }
            if (sCert != null)
            {
                selected = sCert.mCert;
                passwd = sCert.mPasswd;
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Certificate selected: {0}", selected.Subject);
                }
            }
        }

        /// <summary>
        /// Invoke takes a delegate, so this type wraps ShowSelectCertDlg together with its return
        /// type.
        /// </summary>
        private delegate SelectedCert ShowSelectCertHandler(X509Certificate2Collection selectFrom);

        #region Certificate

        /// <summary>
        /// Needs at least one certificate, which the caller ensures by returning early on an empty
        /// collection.
        /// </summary>
        private SelectedCert ShowSelectCertDlg(X509Certificate2Collection selectFrom)
        {
            SelectedCert result = new SelectedCert();
            // The selection dialog appears only for two or more certificates; with exactly one, it
            // is used without asking. If the user selects nothing, mCert stays null and no PIN is
            // requested.
            if (selectFrom.Count > 1)
            {
                log.Debug("More than one possible certificates, show dialog.");
                X509Certificate2Collection selectedCert =
                    X509UI.SelectFromCollection(this, selectFrom,
                                                "Titkosítás",
                                                "Kérem, válassza ki a titkosító tanúsítványát.",
                                                X509SelectionFlag.SingleSelection);
                if (selectedCert.Count > 0)
                {
                    result.mCert = selectedCert[0];
                }
            }
            else //ha csak 1 van, akkor azt használja.
            {
                log.Debug("Only one possible certificate, use it.");
                result.mCert = selectFrom[0];
            }
            if (result.mCert != null)
            {
                log.Debug("Certificate selected, asking PIN");
                using (PasswordDialog dlg = new PasswordDialog())
                {
                    dlg.Message = "Kérem adja meg a következő tanúsítványhoz tartozó pin kódot: " +
                        result.mCert.FriendlyName;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    // The PIN is stored only when the dialog ends with OK; otherwise mPasswd stays
                    // null while mCert is set.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        result.mPasswd = dlg.Password;
                        log.DebugFormat("PIN entered.");                        
                    }
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Subscribing here and unsubscribing in FormClosed means a closed dialog no longer
        /// receives model or certificate events.
        /// </summary>
        private void DownloadDialog_Load(object sender, EventArgs e)
        {
            mDecryptorCertManager.CertRequestedEvent += new CertRequestedHandler(CertManager_CertRequestedEvent);
            mModel.DownloadProgressChanged += new DownloadProgressChangedHandler(model_DownloadProgressChanged);
            mModel.DownloadCompleted += new DownloadCompletedHandler(model_DownloadCompleted);

            // Clears the designer placeholder text; the label stays empty unless
            // ShowCurrentFileName is set.
            lCurrent.Text = String.Empty;
        }

        private void DownloadDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            mDecryptorCertManager.CertRequestedEvent -= CertManager_CertRequestedEvent;
            mModel.DownloadProgressChanged -= model_DownloadProgressChanged;
            mModel.DownloadCompleted -= model_DownloadCompleted;
        }

        /// <summary>
        /// Both bars keep their default 0 to 100 range, and ProgressBar.Value rejects values
        /// outside it, so both percentages must stay in that range.
        /// </summary>
        void model_DownloadProgressChanged(IDownloaderModel sender, FileDownloadProgressReport progressReport)
        {
            progressBarTotal.Value = progressReport.ProgressPercentage;
            progressBarCurrent.Value = progressReport.CurrentFilePercentage;

            if (ShowCurrentFileName)
            {
                lCurrent.Text = progressReport.CurrentFile;
            }
        }

        void model_DownloadCompleted(IDownloaderModel sender, DownloadResult completedEventArgs)
        {
            try
            {
                // Error is checked before Cancelled and rethrown, so the catch clauses below
                // choose the message by exception type. A cancelled run shows a message and yields
                // Cancel, and any other outcome yields OK.
                if (completedEventArgs.Error != null)
                {
                    throw completedEventArgs.Error;
                }
                if (completedEventArgs.Cancelled)
                {
                    MessageBox.Show(this, "A művelet felhasználó által megszakítva.", "Akták letöltése",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
                // DialogResult is set before Close, so ShowDialog returns it to the caller.
                Close();
            }
            catch(CertificateNotFoundException ex)
            {
                log.Error("Error while decrypting files!", ex);
                MessageBox.Show(this, "Nem található titkosító tanúsítvány a titkosított akta visszafejtéséhez.", "Titkosítás",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                log.Error("Unable to download file.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl(ok) letöltése",
                    "Nem sikerült a fájlt letölteni az archívumból!", ex);
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams result = base.CreateParams;
                result.ClassStyle |= 0x0200; 
                return result;
            }
        }

        /// <summary>
        /// Only asks the model to stop; the form stays open until DownloadCompleted arrives and
        /// closes it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            mModel.Cancel();
        }
	}
}

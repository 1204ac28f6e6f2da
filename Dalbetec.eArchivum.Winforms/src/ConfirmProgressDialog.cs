/*
 * Runs an ArchivesConfirmer over a set of acknowledgements on a background AsyncWorker and shows
 * the outcome in place. The confirmer, with its HTTP archive client and checker, is built once in
 * the constructor; the ShowDialog overload stores the acknowledgements, and the Shown handler
 * hands them to the worker. Unlike the other progress dialogs, completion never closes the window:
 * it writes an error, cancellation or count message and turns the button into a close button. A
 * close request while the worker runs becomes a cancel request.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Common;
using Dalbetec.eArchivum.Winforms.Settings;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Processes acknowledgements (ArchivesConfirmer) in the background: each one is matched with
    /// its registered file by hash, validated, and the file's status set; a retry notice makes the
    /// archive server be checked for the file. At the end the counts are shown.
    /// </summary>
    public class ConfirmProgressDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfirmProgressDialog));

        private readonly AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> mWorker;
        private IAcknowledgementEnumerator mAcknowledgements;

        private Label lMessage;
        private ProgressBar progressBar1;
        private Button btnClose;

        public ConfirmProgressDialog(FileManager fileManager, XSign xSign)
        {
            InitializeComponent();
            // The confirmer, and with it the server settings, is created when the dialog is
            // constructed, not when it is shown.
            mWorker = new AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult>(CreateConfirmer(fileManager, xSign).Confirm);
            // Clamped because the ProgressBar accepts only values from 0 to 100.
            mWorker.ProgressChangedEvent += (sender, e) => progressBar1.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            mWorker.CompletedEvent += mWorker_CompletedEvent;
        }

        /// <summary>
        /// The confirmer over the register, with the archive server (from the settings) for the
        /// retry notices; XSign parses and validates the acknowledgements.
        /// </summary>
        internal static ArchivesConfirmer CreateConfirmer(FileManager fileManager, XSign xSign)
        {
            // The server URL, certificate and timeout are read while the registry keys are open;
            // only the client outlives the using block.
            IArchivesClient archivesClient;
            using (var keys = new ArchivesServerRegistryKeys(false))
            {
                archivesClient = new HttpArchivesClient(keys.ServerUrl, keys.GetCertificate()) { Timeout = keys.Timeout };
            }
            // The checker's temporary folder is the checktmp subfolder of the work directory;
            // CreateSubdirectory also succeeds when it already exists.
            var checker = new ArchivesChecker(archivesClient, fileManager, xSign, xSign, Program.WorkDirectory.CreateSubdirectory("checktmp"));
            return new ArchivesConfirmer(fileManager, checker, xSign);
        }

        /// <summary>
        /// Formats the confirmed, not-found and faulty counts, in that order.
        /// </summary>
        internal static string ResultText(ConfirmResult result)
        {
            return string.Format("Feldolgozott átvételi elismervények: {0} megerősítve, {1} akta nem található a nyilvántartásban, {2} hibás.",
                result.ConfirmCount, result.NotConfirmCount, result.ErrorCount);
        }

        public DialogResult ShowDialog(IWin32Window owner, IAcknowledgementEnumerator acknowledgements)
        {
            mAcknowledgements = acknowledgements;
            return ShowDialog(owner);
        }

        private void ConfirmProgressDialog_Shown(object sender, EventArgs e)
        {
            mWorker.WorkAsynch(mAcknowledgements);
        }

        private void mWorker_CompletedEvent(AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> sender, AsyncWorkResult<ConfirmResult> completedEventArgs)
        {
            // The bar is set to full and the button re-enabled in every outcome, including after a
            // cancel click had disabled it.
            progressBar1.Value = 100;
            btnClose.Text = "Bezárás";
            btnClose.Enabled = true;
            if (completedEventArgs.Error != null)
            {
                log.Error("Error while processing acknowledgements.", completedEventArgs.Error);
                lMessage.Text = "Hiba az átvételi elismervények feldolgozása közben!";
                // The status text is reused as the message of the exception dialog.
                ExceptionDialog.ShowExceptionDialog(this, Text, lMessage.Text, completedEventArgs.Error);
            }
            else if (completedEventArgs.Cancelled)
            {
                lMessage.Text = "A feldolgozás megszakadt.";
            }
            else
            {
                lMessage.Text = ResultText(completedEventArgs.Result);
            }
        }

        /// <summary>
        /// While the worker runs, the click only requests cancellation and waits for the completion
        /// handler; afterwards it closes the dialog with OK.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (mWorker.Busy)
            {
                lMessage.Text = "Megszakítás...";
                btnClose.Enabled = false;
                mWorker.Cancel();
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void ConfirmProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mWorker.Busy)
            {
                // The close is refused and handled as a click on the button, which requests
                // cancellation instead.
                e.Cancel = true;
                btnClose_Click(sender, e);
            }
        }

        private void InitializeComponent()
        {
            lMessage = new Label();
            progressBar1 = new ProgressBar();
            btnClose = new Button();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Name = "lMessage";
            lMessage.Size = new Size(420, 44);
            lMessage.Text = "Átvételi elismervények feldolgozása...";

            progressBar1.Location = new Point(12, 58);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(420, 18);

            btnClose.Location = new Point(357, 86);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.Text = "Mégse";
            btnClose.Click += btnClose_Click;

            ClientSize = new Size(444, 121);
            Controls.Add(lMessage);
            Controls.Add(progressBar1);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfirmProgressDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Átvételi elismervények feldolgozása";
            Shown += ConfirmProgressDialog_Shown;
            FormClosing += ConfirmProgressDialog_FormClosing;
            ResumeLayout(false);
        }
    }
}

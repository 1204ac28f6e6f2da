/*
 * Runs one send/receive pass as two chained background jobs. SendReceiveAsynch reads the archive
 * and POP3 settings, builds the upload and confirm workers, hands them to the progress control and
 * starts the upload with the sendable rows. The upload's completion handler opens the POP3
 * acknowledgement enumerator and starts the confirmer, whose completion handler disposes it and
 * writes the final message. The POP3 fields and mSendResult carry state between these steps.
 * Closing while either worker is busy is turned into a cancel request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.Common;
using Dalbetec.eArchivum.Winforms.Settings;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Send/receive: first the sendable files are validated and uploaded to the archive
    /// (ArchivesUploader), then the acknowledgements are read from the POP3 mailbox and processed
    /// (EMailAcknowledgementEnumerator, ArchivesConfirmer). Both run in the background;
    /// SendReceiveControl shows their progress. Missing settings throw ArchivesConfigurationException
    /// from SendReceiveAsynch, before anything starts.
    /// </summary>
    public class SendReceiveDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SendReceiveDialog));

        private readonly XSign mXSign;
        private readonly FileManager mFileManager;
        /// <summary>
        /// Both workers are created together in SendReceiveAsynch, so they are either both null or
        /// both set.
        /// </summary>
        private AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> mUploader;
        private AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> mConfirmer;
        /// <summary>
        /// Created in the upload completion handler and disposed, then nulled, in the confirmer
        /// completion handler.
        /// </summary>
        private IAcknowledgementEnumerator mAcknowledgements;
        /// <summary>
        /// The POP3 settings are copied out of the registry keys, which are disposed at the end of
        /// SendReceiveAsynch, because they are needed only later, when the upload finishes.
        /// </summary>
        private string mPop3Server;
        private int mPop3Port;
        private string mPop3UserName;
        private string mPop3Password;
        /// <summary>
        /// Set by the upload completion handler and put in front of every final message.
        /// </summary>
        private string mSendResult = string.Empty;

        private SendReceiveControl sendReceiveControl1;
        private Label lMessage;
        private Button btnClose;

        public SendReceiveDialog(XSign xSign, FileManager fileManager)
        {
            mXSign = xSign;
            mFileManager = fileManager;
            InitializeComponent();
        }

        public bool Busy
        {
            // False before SendReceiveAsynch has run, since both workers are still null.
            get { return (mUploader != null && mUploader.Busy) || (mConfirmer != null && mConfirmer.Busy); }
        }

        /// <summary>
        /// Reads the settings and starts the upload; the acknowledgements follow when it ends.
        /// </summary>
        public void SendReceiveAsynch()
        {
            IPreArchivesClient preArchivesClient;
            using (var keys = new ArchivesServerRegistryKeys(false))
            {
                if (string.IsNullOrEmpty(keys.UploadUrl))
                {
                    throw new ArchivesConfigurationException("Nincs megadva az archívum feltöltési címe.");
                }
                // Timeout is set to 0 when DisableTimeout is set, otherwise to the configured
                // value.
                preArchivesClient = new HttpPreArchivesClient(keys.UploadUrl, keys.GetCertificate()) { Timeout = keys.DisableTimeout ? 0 : keys.Timeout };
            }
            using (var keys = new Pop3ServerRegistryKeys(false, DataProtectionScope.CurrentUser))
            {
                mPop3Server = keys.Pop3Server;
                mPop3Port = keys.Pop3Port;
                mPop3UserName = keys.UserName;
                mPop3Password = keys.Password;
                // The acknowledgement directory is only checked for presence here, not stored.
                if (string.IsNullOrEmpty(keys.AcknowledgementDestinationDirectory))
                {
                    throw new ArchivesConfigurationException("Nincs megadva az átvételi elismervények mentési helye.");
                }
            }
            // This check runs after the keys are disposed, using the copied fields; the port and
            // the password are not checked.
            if (string.IsNullOrEmpty(mPop3Server) || string.IsNullOrEmpty(mPop3UserName))
            {
                throw new ArchivesConfigurationException("Nincs megadva az átvételi elismervények postafiókja (POP3 kiszolgáló és felhasználónév).");
            }

            // All configuration checks have passed before this point, so a
            // ArchivesConfigurationException leaves no worker created or started.
            var uploader = new ArchivesUploader(preArchivesClient, mXSign, mFileManager, FileManager.UsedHashAlgorithms);
            mUploader = new AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int>(uploader.UploadAll);
            mUploader.CompletedEvent += mUploader_CompletedEvent;
            mConfirmer = new AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult>(ConfirmProgressDialog.CreateConfirmer(mFileManager, mXSign).Confirm);
            mConfirmer.CompletedEvent += mConfirmer_CompletedEvent;
            // The progress control gets the same worker instances, so it can follow their
            // progress.
            sendReceiveControl1.ArchivesUploader = mUploader;
            sendReceiveControl1.ArchivesConfirmer = mConfirmer;
            sendReceiveControl1.ResetSendProgressBar();
            sendReceiveControl1.ResetConfirmProgressBar();

            // The query is turned into a list, so the logged count, the message and the worker's
            // input are the same set of rows.
            List<FileMeta> sendables = mFileManager.GetFiles(FileStatus.Sendable).Select(row => row.CreateFileMeta()).ToList();
            log.DebugFormat("Uploading {0} files.", sendables.Count);
            lMessage.Text = string.Format("Akták küldése ({0} db)...", sendables.Count);
            mUploader.WorkAsynch(sendables);
        }

        private void mUploader_CompletedEvent(AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> sender, AsyncWorkResult<int> completedEventArgs)
        {
            // An upload error is reported, but unless the run was also cancelled the
            // acknowledgement download still follows.
            if (completedEventArgs.Error != null)
            {
                log.Error("Error while uploading files.", completedEventArgs.Error);
                mSendResult = "Hiba az akták küldése közben.";
                ExceptionDialog.ShowExceptionDialog(this, Text, mSendResult, completedEventArgs.Error);
            }
            else
            {
                // Result is the count returned by UploadAll; for example 3 gives "3 akta
                // elküldve.".
                mSendResult = string.Format("{0} akta elküldve.", completedEventArgs.Result);
            }
            // A cancelled upload ends the run here, and the confirmer is never started.
            if (completedEventArgs.Cancelled)
            {
                Finish(mSendResult + " A küldés/fogadás megszakadt.");
                return;
            }

            lMessage.Text = mSendResult + " Átvételi elismervények letöltése...";
            try
            {
                // TLS is chosen only by the port number: 995 turns it on, any other port, such as
                // 110, leaves it off. If construction throws, the run is finished without starting
                // the confirmer.
                mAcknowledgements = new EMailAcknowledgementEnumerator(mPop3Server, mPop3Port, mPop3UserName, mPop3Password, mPop3Port == 995, mXSign, Program.AckTempDir);
            }
            catch (Exception ex)
            {
                log.Error("Error while connecting to the POP3 server.", ex);
                ExceptionDialog.ShowExceptionDialog(this, Text, "Hiba a postafiók elérése közben.", ex);
                Finish(mSendResult + " Az átvételi elismervények letöltése nem sikerült.");
                return;
            }
            mConfirmer.WorkAsynch(mAcknowledgements);
        }

        private void mConfirmer_CompletedEvent(AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> sender, AsyncWorkResult<ConfirmResult> completedEventArgs)
        {
            // The enumerator is disposed whatever the outcome; it cannot be null here, because the
            // confirmer starts only after it has been assigned.
            mAcknowledgements.Dispose();
            mAcknowledgements = null;
            if (completedEventArgs.Error != null)
            {
                log.Error("Error while processing acknowledgements.", completedEventArgs.Error);
                ExceptionDialog.ShowExceptionDialog(this, Text, "Hiba az átvételi elismervények feldolgozása közben.", completedEventArgs.Error);
                Finish(mSendResult + " Hiba az átvételi elismervények feldolgozása közben.");
            }
            else if (completedEventArgs.Cancelled)
            {
                Finish(mSendResult + " A küldés/fogadás megszakadt.");
            }
            else
            {
                Finish(mSendResult + " " + ConfirmProgressDialog.ResultText(completedEventArgs.Result));
            }
        }

        /// <summary>
        /// The button changes from "Mégse" to "Bezárás" and is enabled again; since Busy is now
        /// false, its next click closes the dialog.
        /// </summary>
        private void Finish(string message)
        {
            lMessage.Text = message;
            btnClose.Text = "Bezárás";
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Both workers are cancelled, since either one may be running. The button stays
            // disabled until a completion handler calls Finish.
            if (Busy)
            {
                lMessage.Text = "Megszakítás...";
                btnClose.Enabled = false;
                mUploader.Cancel();
                mConfirmer.Cancel();
            }
            else
            {
                // Setting DialogResult closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
        }

        private void SendReceiveDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing waits for the workers, which save each file's new status as they go.
            if (Busy)
            {
                // The close is refused and handled like the button: cancellation starts and the
                // dialog stays open until Finish.
                e.Cancel = true;
                btnClose_Click(sender, e);
            }
        }

        /// <summary>
        /// The button starts as "Mégse" and has no DialogResult, so every click goes through
        /// btnClose_Click.
        /// </summary>
        private void InitializeComponent()
        {
            sendReceiveControl1 = new SendReceiveControl();
            lMessage = new Label();
            btnClose = new Button();
            SuspendLayout();

            sendReceiveControl1.Location = new Point(12, 12);
            sendReceiveControl1.Name = "sendReceiveControl1";
            sendReceiveControl1.Size = new Size(420, 78);

            lMessage.Location = new Point(12, 96);
            lMessage.Name = "lMessage";
            lMessage.Size = new Size(420, 44);

            btnClose.Location = new Point(357, 146);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.Text = "Mégse";
            btnClose.Click += btnClose_Click;

            ClientSize = new Size(444, 181);
            Controls.Add(sendReceiveControl1);
            Controls.Add(lMessage);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SendReceiveDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Küldés/fogadás";
            FormClosing += SendReceiveDialog_FormClosing;
            ResumeLayout(false);
        }
    }
}

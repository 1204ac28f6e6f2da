/*
 * Waits for the synchronization model to download the archive's catalog and compare it with the
 * register, showing the model's progress. The dialog subscribes to the model's events when it is
 * constructed and unsubscribes when it is disposed. The completion event alone sets DialogResult;
 * cancel requests, from the button or from closing, only ask the model to stop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Common;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Synchronization
{
    /// <summary>
    /// Shows that the archive's catalog is being downloaded and compared with the register. It
    /// closes with OK when the comparison is done, and with Cancel when the user cancels or the
    /// download fails (the error is shown first).
    /// </summary>
    public class DownloadCatalogDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DownloadCatalogDialog));

        private readonly SynchronizationModel mModel;
        private Label lMessage;
        private ProgressBar progressBar1;
        private Button btnCancel;

        public DownloadCatalogDialog(SynchronizationModel model)
        {
            mModel = model;
            InitializeComponent();
            // These subscriptions are removed in Dispose, so the model's events no longer reach
            // the dialog after it is disposed.
            mModel.CatalogDownloaded += mModel_CatalogDownloaded;
            mModel.CatalogProgressChanged += mModel_CatalogProgressChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mModel.CatalogDownloaded -= mModel_CatalogDownloaded;
                mModel.CatalogProgressChanged -= mModel_CatalogProgressChanged;
            }
            base.Dispose(disposing);
        }

        private void mModel_CatalogProgressChanged(SynchronizationModel sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The first progress report switches the bar from marquee to blocks. The value is
            // clamped to 0–100, so for example 120 shows as 100 and -5 as 0.
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
        }

        private void mModel_CatalogDownloaded(SynchronizationModel sender, AsyncWorkResult<CollectDiffResult> completedEventArgs)
        {
            if (completedEventArgs.Error != null)
            {
                ExceptionDialog.ShowExceptionDialog(this, "Nyilvántartás szinkronizálása", "Hiba az archívum nyilvántartásának letöltése közben!", completedEventArgs.Error);
                // Setting DialogResult closes the modal dialog after the error has been shown.
                DialogResult = DialogResult.Cancel;
            }
            else if (completedEventArgs.Cancelled || sender.Differences == null)
            {
                log.Debug("Catalog download cancelled.");
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The dialog stays open until the worker stops and reports its end.
            lMessage.Text = "Megszakítás...";
            btnCancel.Enabled = false;
            mModel.Cancel();
        }

        private void DownloadCatalogDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window has no control box, but any close attempt while the model is busy is
            // refused and turned into a cancel request.
            if (mModel.Busy)
            {
                e.Cancel = true;
                btnCancel_Click(sender, e);
            }
        }

        private void InitializeComponent()
        {
            lMessage = new Label();
            progressBar1 = new ProgressBar();
            btnCancel = new Button();
            SuspendLayout();

            lMessage.AutoSize = true;
            lMessage.Location = new Point(12, 12);
            lMessage.Name = "lMessage";
            lMessage.Text = "Az archívum nyilvántartásának letöltése és összevetése a helyi nyilvántartással...";

            progressBar1.Location = new Point(12, 38);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(420, 18);
            progressBar1.Style = ProgressBarStyle.Marquee;

            btnCancel.Location = new Point(357, 68);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Mégse";
            btnCancel.Click += btnCancel_Click;

            ClientSize = new Size(444, 103);
            Controls.Add(lMessage);
            Controls.Add(progressBar1);
            Controls.Add(btnCancel);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "DownloadCatalogDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Nyilvántartás szinkronizálása";
            FormClosing += DownloadCatalogDialog_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

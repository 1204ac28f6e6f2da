/*
 * Shows a small progress dialog that starts downloading the installer as soon as the form loads
 * and reports the outcome through DialogResult. The file is written to a temporary file and moved
 * to the target path only when the download completes without error or cancellation, so the target
 * never holds a partial download. OK means the target path now holds the file; Abort means it does
 * not.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Net;

using Dalbetec.eSzigno.Client.Shared.Properties;
using Dalbetec.Localization;

namespace Dalbetec.eSzigno.Client.Shared.Updater
{
    /// <summary>
    /// Contains implementation for downloading the installer.
    /// </summary>
    public class InstallerDownload : Form
    {
        private Uri mInstallerUri;
        private string mTargetPath;
        private TempFile mTempFile;
        private WebDownloader mWebDownloader;

        private System.ComponentModel.IContainer components = null;
        private Label labelProcess;
        private ProgressBar progressBar;
        private Label labelProgress;

        /// <summary>
        /// Constructor for <see cref="InstallerDownload"/>.
        /// </summary>
        /// <param name="installerUri">URL to the installer file.</param>
        /// <param name="targetPath">Path where the installer should be saved.</param>
        public InstallerDownload(Uri installerUri, String targetPath)
        {
            InitializeComponent();
            mInstallerUri = installerUri;
            mTargetPath = targetPath;

            // If target path exist - delete it.
            if (File.Exists(mTargetPath))
            {
                // Cleared up front so the File.Move on completion does not fail on an existing
                // destination.
                File.Delete(mTargetPath);
            }

            mTempFile = new TempFile();
            mWebDownloader = new WebDownloader();
            this.Icon = Resources.eszigno3;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The downloader is disposed on every Dispose call, whatever the value of disposing.
            mWebDownloader.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Deals with <see cref="Form.Load"/> event to start downloading the installer.
        /// </summary>
        private void InstallerDownload_Load(object sender, EventArgs e)
        {
            // Handlers are attached before the download starts, so progress and completion events
            // from the first moment are received.
            mWebDownloader.DownloadProgressChanged += Client_DownloadProgressChanged;
            mWebDownloader.DownloadFileCompleted += Client_DownloadFileCompleted;
            mWebDownloader.DownloadFileAsync(mInstallerUri, mTempFile.Path);
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double bytesIn = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            // For example, 512 of 2048 bytes gives 25. When no total is reported the division has
            // no meaning, so the bar moves only for a positive total, while the byte label is
            // always updated.
            double percentage = bytesIn / totalBytes * 100;
            labelProgress.Text = e.BytesReceived.ToString() + " / " + e.TotalBytesToReceive.ToString();
            if (totalBytes > 0)
            {
                progressBar.Value = int.Parse(Math.Truncate(percentage).ToString());
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                // On failure or cancellation the temporary file is released and nothing reaches
                // the target path.
                mTempFile.Dispose();

                DialogResult = DialogResult.Abort;
                Close();
                return;
            }

            // The move happens before the temporary file is disposed, so the downloaded content
            // survives at the target path.
            File.Move(mTempFile.Path, mTargetPath);
            mTempFile.Dispose();

            labelProgress.Text = LocalizedString.Instance.downloaded;

            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerDownload));
            this.labelProcess = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelProgress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // LocalizeSupport: INFO - make sure that form properties are not localized, but also added to Resources.resx file
            // 
            // labelProcess
            // 
            resources.ApplyResources(this.labelProcess, "labelProcess");
            this.labelProcess.Name = "labelProcess";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.labelProgress.Name = "labelProgress";
            // 
            // InstallerDownload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProcess);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallerDownload";
            this.Load += new System.EventHandler(this.InstallerDownload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Displays the progress of two background workers on a pair of progress bars, one for sending and
 * one for the acknowledgement download. The owner assigns each worker through ArchivesUploader or
 * ArchivesConfirmer. The setters move the progress and completion handlers from the old worker to
 * the new one, and those handlers write the reported percentages into the matching bar. A
 * successful completion fills the bar to 100, and the owner clears the bars with the two reset
 * methods before another run. Each worker's handlers touch only their own bar.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.Common;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Shows send and receive progress for the two background workers assigned through its
    /// properties.
    /// </summary>
    public class SendReceiveControl : UserControl
    {
        /// <summary>
        /// The worker currently hooked to pbSend, or null when none is assigned. Only the
        /// ArchivesUploader setter changes it, so every assignment goes through the
        /// unhook-then-hook sequence.
        /// </summary>
        private AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> mUploader;
        /// <summary>
        /// Plays the same role as mUploader for pbReceive and is changed only through
        /// ArchivesConfirmer.
        /// </summary>
        private AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> mConfirmer;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSend;
        private System.Windows.Forms.Label lblReceive;
        private System.Windows.Forms.ProgressBar pbSend;
        private System.Windows.Forms.ProgressBar pbReceive;

        public AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> ArchivesUploader
        {
            get
            {
                return this.mUploader;
            }
            // Unhooks from the previous worker before hooking the new one, so a replaced worker no
            // longer updates these bars and assigning the same worker twice does not double the
            // handlers. Null detaches.
            set
            {
                if (mUploader != null)
                {
                    // Removing with a freshly built delegate works because delegate equality
                    // compares target and method, so this matches the instance added when the
                    // worker was assigned.
                    mUploader.ProgressChangedEvent -= new Dalbetec.Common.AsyncWorker<System.Collections.Generic.IEnumerable<Dalbetec.ArchivesClient.Mass.FileMeta>, System.ComponentModel.ProgressChangedEventArgs, int>.ProgressChangedHandler(mUploader_ProgressChangedEvent);
                    mUploader.CompletedEvent -= new Dalbetec.Common.AsyncWorker<System.Collections.Generic.IEnumerable<Dalbetec.ArchivesClient.Mass.FileMeta>, System.ComponentModel.ProgressChangedEventArgs, int>.CompletedHandler(mUploader_CompletedEvent);
                }

                mUploader = value;

                if (mUploader != null)
                {
                    mUploader.ProgressChangedEvent += new Dalbetec.Common.AsyncWorker<System.Collections.Generic.IEnumerable<Dalbetec.ArchivesClient.Mass.FileMeta>, System.ComponentModel.ProgressChangedEventArgs, int>.ProgressChangedHandler(mUploader_ProgressChangedEvent);
                    mUploader.CompletedEvent += new Dalbetec.Common.AsyncWorker<System.Collections.Generic.IEnumerable<Dalbetec.ArchivesClient.Mass.FileMeta>, System.ComponentModel.ProgressChangedEventArgs, int>.CompletedHandler(mUploader_CompletedEvent);
                }
            }
        }

        public AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> ArchivesConfirmer
        {
            get
            {
                return this.mConfirmer;
            }
            // Mirrors the ArchivesUploader setter for the confirmation worker and pbReceive.
            set
            {
                if (mConfirmer != null)
                {
                    mConfirmer.ProgressChangedEvent -= new Dalbetec.Common.AsyncWorker<Dalbetec.ArchivesClient.Confirmation.IAcknowledgementEnumerator, System.ComponentModel.ProgressChangedEventArgs, Dalbetec.ArchivesClient.Mass.ConfirmResult>.ProgressChangedHandler(mConfirmer_ProgressChangedEvent);
                    mConfirmer.CompletedEvent -= new Dalbetec.Common.AsyncWorker<Dalbetec.ArchivesClient.Confirmation.IAcknowledgementEnumerator, System.ComponentModel.ProgressChangedEventArgs, Dalbetec.ArchivesClient.Mass.ConfirmResult>.CompletedHandler(mConfirmer_CompletedEvent);
                }

                mConfirmer = value;

                if (mConfirmer != null)
                {
                    mConfirmer.ProgressChangedEvent += new Dalbetec.Common.AsyncWorker<Dalbetec.ArchivesClient.Confirmation.IAcknowledgementEnumerator, System.ComponentModel.ProgressChangedEventArgs, Dalbetec.ArchivesClient.Mass.ConfirmResult>.ProgressChangedHandler(mConfirmer_ProgressChangedEvent);
                    mConfirmer.CompletedEvent += new Dalbetec.Common.AsyncWorker<Dalbetec.ArchivesClient.Confirmation.IAcknowledgementEnumerator, System.ComponentModel.ProgressChangedEventArgs, Dalbetec.ArchivesClient.Mass.ConfirmResult>.CompletedHandler(mConfirmer_CompletedEvent);
                }
            }
        }

        void mUploader_ProgressChangedEvent(AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            // ProgressBar.Value throws outside Minimum..Maximum (0..100 by default), so the worker
            // has to report percentages within that range.
            pbSend.Value = progressChangedEventArgs.ProgressPercentage;
        }

        void mUploader_CompletedEvent(AsyncWorker<IEnumerable<FileMeta>, ProgressChangedEventArgs, int> sender, AsyncCompletedEventArgs completedEventArgs)
        {
            // The bar is forced to 100 only on success; after an error or a cancel it keeps its
            // last value until it is reset.
            if (completedEventArgs.Error == null && !completedEventArgs.Cancelled)
            {
                pbSend.Value = 100;
            }
        }

        void mConfirmer_ProgressChangedEvent(AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            // The same 0..100 range rule as for the send bar applies here.
            pbReceive.Value = progressChangedEventArgs.ProgressPercentage;
        }

        /// <summary>
        /// Unlike the upload handler, this one receives AsyncWorkResult&lt;ConfirmResult&gt;. Only
        /// its Error and Cancelled status is read, and the ConfirmResult value is not used here.
        /// </summary>
        void mConfirmer_CompletedEvent(AsyncWorker<IAcknowledgementEnumerator, ProgressChangedEventArgs, ConfirmResult> sender, AsyncWorkResult<ConfirmResult> completedEventArgs)
        {
            if (completedEventArgs.Error == null && !completedEventArgs.Cancelled)
            {
                pbReceive.Value = 100;
            }
        }

        /// <summary>
        /// The bars are not reset when a new run starts; the owner has to call these.
        /// </summary>
        public void ResetSendProgressBar()
        {
            // Zero lies inside the default 0..100 range, so this call does not throw. It can run
            // whether or not a worker has been assigned.
            pbSend.Value = 0;
        }

        public void ResetConfirmProgressBar()
        {
            pbReceive.Value = 0;
        }

        public SendReceiveControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it has been set. The labels and bars live in
            // Controls and are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the children are configured and then performed once at the
        /// end. With the sizes given, the labels end at the same x: lblSend at 74 plus width 86
        /// gives 160, and lblReceive at 3 plus 157 also gives 160. Both bars start at 166, just
        /// right of that. The bars are anchored Top, Left and Right, so they stretch when the
        /// control widens while the labels stay fixed.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSend = new System.Windows.Forms.Label();
            this.lblReceive = new System.Windows.Forms.Label();
            this.pbSend = new System.Windows.Forms.ProgressBar();
            this.pbReceive = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblSend
            // 
            this.lblSend.AutoSize = true;
            this.lblSend.Location = new System.Drawing.Point(74, 19);
            this.lblSend.Name = "lblSend";
            this.lblSend.Size = new System.Drawing.Size(86, 13);
            this.lblSend.TabIndex = 0;
            this.lblSend.Text = "Akták elküldése:";
            // 
            // lblReceive
            // 
            this.lblReceive.AutoSize = true;
            this.lblReceive.Location = new System.Drawing.Point(3, 45);
            this.lblReceive.Name = "lblReceive";
            this.lblReceive.Size = new System.Drawing.Size(157, 13);
            this.lblReceive.TabIndex = 1;
            this.lblReceive.Text = "Átvételi elismervények letöltése:";
            // 
            // pbSend
            // 
            this.pbSend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSend.Location = new System.Drawing.Point(166, 19);
            this.pbSend.Name = "pbSend";
            this.pbSend.Size = new System.Drawing.Size(145, 13);
            this.pbSend.TabIndex = 2;
            // 
            // pbReceive
            // 
            this.pbReceive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbReceive.Location = new System.Drawing.Point(166, 45);
            this.pbReceive.Name = "pbReceive";
            this.pbReceive.Size = new System.Drawing.Size(145, 13);
            this.pbReceive.TabIndex = 3;
            // 
            // SendReceiveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbReceive);
            this.Controls.Add(this.pbSend);
            this.Controls.Add(this.lblReceive);
            this.Controls.Add(this.lblSend);
            this.Name = "SendReceiveControl";
            this.Size = new System.Drawing.Size(314, 78);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

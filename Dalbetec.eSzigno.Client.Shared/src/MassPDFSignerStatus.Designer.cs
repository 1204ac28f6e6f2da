namespace Dalbetec.eSzigno.Client.Shared
{
    partial class MassPDFSignerStatus
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mXSignSession.StatusMessage -= new Dalbetec.XSign4Net.XSignEventHandler(StatusHandler);
                mWorker.CompletedEvent -= OnCompleted;
                mXSignSession.SetMainWindow(System.IntPtr.Zero);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MassPDFSignerStatus));
            this.lvPdfs = new System.Windows.Forms.ListView();
            this.lvErrors = new System.Windows.Forms.ListView();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.lbClickError = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lbSignStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvPdfs
            // 
            this.lvPdfs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPdfs.Location = new System.Drawing.Point(12, 38);
            this.lvPdfs.Name = "lvPdfs";
            this.lvPdfs.Size = new System.Drawing.Size(509, 206);
            this.lvPdfs.TabIndex = 0;
            this.lvPdfs.UseCompatibleStateImageBehavior = false;
            this.lvPdfs.View = System.Windows.Forms.View.Details;
            // 
            // lvErrors
            // 
            this.lvErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvErrors.Location = new System.Drawing.Point(12, 422);
            this.lvErrors.Name = "lvErrors";
            this.lvErrors.Size = new System.Drawing.Size(509, 112);
            this.lvErrors.TabIndex = 1;
            this.lvErrors.UseCompatibleStateImageBehavior = false;
            this.lvErrors.View = System.Windows.Forms.View.Details;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(365, 548);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(446, 548);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "Mégse";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // lbClickError
            // 
            this.lbClickError.AutoSize = true;
            this.lbClickError.Location = new System.Drawing.Point(14, 402);
            this.lbClickError.Name = "lbClickError";
            this.lbClickError.Size = new System.Drawing.Size(0, 13);
            this.lbClickError.TabIndex = 6;
            // 
            // tbStatus
            // 
            this.tbStatus.Location = new System.Drawing.Point(12, 270);
            this.tbStatus.Multiline = true;
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbStatus.Size = new System.Drawing.Size(509, 120);
            this.tbStatus.TabIndex = 7;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 9);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(509, 23);
            this.pbProgress.TabIndex = 8;
            // 
            // lbSignStatus
            // 
            this.lbSignStatus.AutoSize = true;
            this.lbSignStatus.Location = new System.Drawing.Point(14, 251);
            this.lbSignStatus.Name = "lbSignStatus";
            this.lbSignStatus.Size = new System.Drawing.Size(0, 13);
            this.lbSignStatus.TabIndex = 9;
            // 
            // MassPDFSignerStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 583);
            this.ControlBox = false;
            this.Controls.Add(this.lbSignStatus);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.tbStatus);
            this.Controls.Add(this.lbClickError);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lvErrors);
            this.Controls.Add(this.lvPdfs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(310, 500);
            this.Name = "MassPDFSignerStatus";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PDF";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView lvPdfs;
        private System.Windows.Forms.ListView lvErrors;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lbClickError;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Label lbSignStatus;
    }
}

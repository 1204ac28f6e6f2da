namespace Dalbetec.eSzigno.Client.Settings
{
    partial class ArchiveSettingsPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiveSettingsPanel));
            this.label1 = new System.Windows.Forms.Label();
            this.tbArchiveUrl = new System.Windows.Forms.TextBox();
            this.tsCertSelect = new CertificateSelectorPanel();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbArchiveUrl
            // 
            resources.ApplyResources(this.tbArchiveUrl, "tbArchiveUrl");
            this.tbArchiveUrl.Name = "tbArchiveUrl";
            // 
            // tsCertSelect
            // 
            resources.ApplyResources(this.tsCertSelect, "tsCertSelect");
            this.tsCertSelect.Certificate = null;
            this.tsCertSelect.Name = "tsCertSelect";
            // 
            // ArchiveSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsCertSelect);
            this.Controls.Add(this.tbArchiveUrl);
            this.Controls.Add(this.label1);
            this.Name = "ArchiveSettingsPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbArchiveUrl;
        private CertificateSelectorPanel tsCertSelect;
    }
}

namespace Dalbetec.eSzigno.Client.Settings
{
    partial class DefaultCertSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultCertSettingsPanel));
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.linkLabelChangePasswordToESzigno = new System.Windows.Forms.LinkLabel();
            this.decryptorCertSelect = new CertificateSelectorPanel();
            this.tsCertSelect = new CertificateSelectorPanel();
            this.signingCertSelect = new CertificateSelectorPanel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // tbUsername
            // 
            resources.ApplyResources(this.tbUsername, "tbUsername");
            this.tbUsername.Name = "tbUsername";
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            // 
            // linkLabelChangePasswordToESzigno
            // 
            resources.ApplyResources(this.linkLabelChangePasswordToESzigno, "linkLabelChangePasswordToESzigno");
            this.linkLabelChangePasswordToESzigno.Name = "linkLabelChangePasswordToESzigno";
            this.linkLabelChangePasswordToESzigno.TabStop = true;
            this.linkLabelChangePasswordToESzigno.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelChangePasswordToESzigno_LinkClicked);
            // 
            // decryptorCertSelect
            // 
            resources.ApplyResources(this.decryptorCertSelect, "decryptorCertSelect");
            this.decryptorCertSelect.Certificate = null;
            this.decryptorCertSelect.Name = "decryptorCertSelect";
            // 
            // tsCertSelect
            // 
            resources.ApplyResources(this.tsCertSelect, "tsCertSelect");
            this.tsCertSelect.Certificate = null;
            this.tsCertSelect.Name = "tsCertSelect";
            // 
            // signingCertSelect
            // 
            resources.ApplyResources(this.signingCertSelect, "signingCertSelect");
            this.signingCertSelect.Certificate = null;
            this.signingCertSelect.Name = "signingCertSelect";
            // 
            // DefaultCertSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelChangePasswordToESzigno);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(label3);
            this.Controls.Add(this.tbUsername);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.decryptorCertSelect);
            this.Controls.Add(this.tsCertSelect);
            this.Controls.Add(this.signingCertSelect);
            this.Name = "DefaultCertSettingsPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CertificateSelectorPanel signingCertSelect;
        private CertificateSelectorPanel tsCertSelect;
        private CertificateSelectorPanel decryptorCertSelect;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.LinkLabel linkLabelChangePasswordToESzigno;
    }
}

namespace Dalbetec.eSzigno.Client.Registration
{
    partial class RegistrationKeyPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationKeyPage));
            this.labelRegFile = new System.Windows.Forms.Label();
            this.labelRegKeyTitle = new System.Windows.Forms.Label();
            this.labelKey = new System.Windows.Forms.Label();
            this.tbRegKey = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelRegFile
            // 
            resources.ApplyResources(this.labelRegFile, "labelRegFile");
            this.labelRegFile.Name = "labelRegFile";
            // 
            // labelRegKeyTitle
            // 
            resources.ApplyResources(this.labelRegKeyTitle, "labelRegKeyTitle");
            this.labelRegKeyTitle.Name = "labelRegKeyTitle";
            // 
            // labelKey
            // 
            resources.ApplyResources(this.labelKey, "labelKey");
            this.labelKey.Name = "labelKey";
            // 
            // tbRegKey
            // 
            resources.ApplyResources(this.tbRegKey, "tbRegKey");
            this.tbRegKey.Name = "tbRegKey";
            this.tbRegKey.TextChanged += new System.EventHandler(this.tbRegKey_TextChanged);
            // 
            // RegistrationKeyPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbRegKey);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.labelRegKeyTitle);
            this.Controls.Add(this.labelRegFile);
            this.Name = "RegistrationKeyPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelRegFile;
        private System.Windows.Forms.Label labelRegKeyTitle;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox tbRegKey;
    }
}

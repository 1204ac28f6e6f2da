namespace Dalbetec.eSzigno.Client.Registration
{
    partial class RegistrationWelcomePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationWelcomePage));
            this.labelWelcomeDetails = new System.Windows.Forms.Label();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelWelcomeDetails
            // 
            resources.ApplyResources(this.labelWelcomeDetails, "labelWelcomeDetails");
            this.labelWelcomeDetails.BackColor = System.Drawing.SystemColors.Control;
            this.labelWelcomeDetails.Name = "labelWelcomeDetails";
            // 
            // labelWelcome
            // 
            resources.ApplyResources(this.labelWelcome, "labelWelcome");
            this.labelWelcome.Name = "labelWelcome";
            // 
            // RegistrationWelcomePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelWelcome);
            this.Controls.Add(this.labelWelcomeDetails);
            this.Name = "RegistrationWelcomePage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelWelcomeDetails;
        private System.Windows.Forms.Label labelWelcome;
    }
}

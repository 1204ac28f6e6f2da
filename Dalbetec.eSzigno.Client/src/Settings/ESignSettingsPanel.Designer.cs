namespace Dalbetec.eSzigno.Client.Settings
{
    partial class ESignSettingsPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ESignSettingsPanel));
            this.tbBaseURL = new System.Windows.Forms.TextBox();
            this.lBaseURL = new System.Windows.Forms.Label();
            this.ESignGB = new System.Windows.Forms.GroupBox();
            this.timeStampCheckBox = new System.Windows.Forms.CheckBox();
            this.lPassword = new System.Windows.Forms.Label();
            this.lLogin = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.lbTimeout = new System.Windows.Forms.Label();
            this.nudTimeout = new System.Windows.Forms.NumericUpDown();
            this.lbTimeout2 = new System.Windows.Forms.Label();
            this.ESignGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // tbBaseURL
            // 
            resources.ApplyResources(this.tbBaseURL, "tbBaseURL");
            this.tbBaseURL.Name = "tbBaseURL";
            // 
            // lBaseURL
            // 
            resources.ApplyResources(this.lBaseURL, "lBaseURL");
            this.lBaseURL.Name = "lBaseURL";
            // 
            // ESignGB
            // 
            this.ESignGB.Controls.Add(this.timeStampCheckBox);
            this.ESignGB.Controls.Add(this.lPassword);
            this.ESignGB.Controls.Add(this.lLogin);
            this.ESignGB.Controls.Add(this.tbPassword);
            this.ESignGB.Controls.Add(this.tbLogin);
            resources.ApplyResources(this.ESignGB, "ESignGB");
            this.ESignGB.Name = "ESignGB";
            this.ESignGB.TabStop = false;
            // 
            // timeStampCheckBox
            // 
            resources.ApplyResources(this.timeStampCheckBox, "timeStampCheckBox");
            this.timeStampCheckBox.Name = "timeStampCheckBox";
            this.timeStampCheckBox.UseVisualStyleBackColor = true;
            this.timeStampCheckBox.CheckedChanged += new System.EventHandler(this.timeStampCheckBox_CheckedChanged);
            // 
            // lPassword
            // 
            resources.ApplyResources(this.lPassword, "lPassword");
            this.lPassword.Name = "lPassword";
            // 
            // lLogin
            // 
            resources.ApplyResources(this.lLogin, "lLogin");
            this.lLogin.Name = "lLogin";
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            // 
            // tbLogin
            // 
            resources.ApplyResources(this.tbLogin, "tbLogin");
            this.tbLogin.Name = "tbLogin";
            // 
            // lbTimeout
            // 
            resources.ApplyResources(this.lbTimeout, "lbTimeout");
            this.lbTimeout.Name = "lbTimeout";
            // 
            // nudTimeout
            // 
            resources.ApplyResources(this.nudTimeout, "nudTimeout");
            this.nudTimeout.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.nudTimeout.Name = "nudTimeout";
            // 
            // lbTimeout2
            // 
            resources.ApplyResources(this.lbTimeout2, "lbTimeout2");
            this.lbTimeout2.Name = "lbTimeout2";
            // 
            // ESignSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbTimeout2);
            this.Controls.Add(this.nudTimeout);
            this.Controls.Add(this.lbTimeout);
            this.Controls.Add(this.ESignGB);
            this.Controls.Add(this.lBaseURL);
            this.Controls.Add(this.tbBaseURL);
            this.Name = "ESignSettingsPanel";
            this.ESignGB.ResumeLayout(false);
            this.ESignGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbBaseURL;
        private System.Windows.Forms.Label lBaseURL;
        private System.Windows.Forms.GroupBox ESignGB;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lLogin;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.CheckBox timeStampCheckBox;
        private System.Windows.Forms.Label lbTimeout;
        private System.Windows.Forms.NumericUpDown nudTimeout;
        private System.Windows.Forms.Label lbTimeout2;
    }
}

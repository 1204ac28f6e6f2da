namespace Dalbetec.eSzigno.Client.Settings
{
    partial class ConnectionSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionSettingsPanel));
            this.cbTimeOut = new System.Windows.Forms.CheckBox();
            this.nudHTTPTimeOut = new System.Windows.Forms.NumericUpDown();
            this.lTimeOutSeconds = new System.Windows.Forms.Label();
            this.gbProxy = new System.Windows.Forms.GroupBox();
            this.tbHTTPProxyPassword = new System.Windows.Forms.TextBox();
            this.lProxyPassword = new System.Windows.Forms.Label();
            this.tbHTTPProxyUser = new System.Windows.Forms.TextBox();
            this.lProxyUser = new System.Windows.Forms.Label();
            this.cbHTTPBypassProxyForLan = new System.Windows.Forms.CheckBox();
            this.tbHTTPProxyPort = new System.Windows.Forms.TextBox();
            this.lPort = new System.Windows.Forms.Label();
            this.tbHTTPProxy = new System.Windows.Forms.TextBox();
            this.lProxy = new System.Windows.Forms.Label();
            this.cbHTTPUseProxy = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudHTTPTimeOut)).BeginInit();
            this.gbProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbTimeOut
            // 
            resources.ApplyResources(this.cbTimeOut, "cbTimeOut");
            this.cbTimeOut.Name = "cbTimeOut";
            this.cbTimeOut.UseVisualStyleBackColor = true;
            this.cbTimeOut.CheckedChanged += new System.EventHandler(this.cbTimeOut_CheckedChanged);
            // 
            // nudHTTPTimeOut
            // 
            resources.ApplyResources(this.nudHTTPTimeOut, "nudHTTPTimeOut");
            this.nudHTTPTimeOut.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudHTTPTimeOut.Name = "nudHTTPTimeOut";
            this.nudHTTPTimeOut.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // lTimeOutSeconds
            // 
            resources.ApplyResources(this.lTimeOutSeconds, "lTimeOutSeconds");
            this.lTimeOutSeconds.Name = "lTimeOutSeconds";
            // 
            // gbProxy
            // 
            resources.ApplyResources(this.gbProxy, "gbProxy");
            this.gbProxy.Controls.Add(this.tbHTTPProxyPassword);
            this.gbProxy.Controls.Add(this.lProxyPassword);
            this.gbProxy.Controls.Add(this.tbHTTPProxyUser);
            this.gbProxy.Controls.Add(this.lProxyUser);
            this.gbProxy.Controls.Add(this.cbHTTPBypassProxyForLan);
            this.gbProxy.Controls.Add(this.tbHTTPProxyPort);
            this.gbProxy.Controls.Add(this.lPort);
            this.gbProxy.Controls.Add(this.tbHTTPProxy);
            this.gbProxy.Controls.Add(this.lProxy);
            this.gbProxy.Controls.Add(this.cbHTTPUseProxy);
            this.gbProxy.Name = "gbProxy";
            this.gbProxy.TabStop = false;
            // 
            // tbHTTPProxyPassword
            // 
            resources.ApplyResources(this.tbHTTPProxyPassword, "tbHTTPProxyPassword");
            this.tbHTTPProxyPassword.Name = "tbHTTPProxyPassword";
            // 
            // lProxyPassword
            // 
            resources.ApplyResources(this.lProxyPassword, "lProxyPassword");
            this.lProxyPassword.Name = "lProxyPassword";
            // 
            // tbHTTPProxyUser
            // 
            resources.ApplyResources(this.tbHTTPProxyUser, "tbHTTPProxyUser");
            this.tbHTTPProxyUser.Name = "tbHTTPProxyUser";
            // 
            // lProxyUser
            // 
            resources.ApplyResources(this.lProxyUser, "lProxyUser");
            this.lProxyUser.Name = "lProxyUser";
            // 
            // cbHTTPBypassProxyForLan
            // 
            resources.ApplyResources(this.cbHTTPBypassProxyForLan, "cbHTTPBypassProxyForLan");
            this.cbHTTPBypassProxyForLan.Name = "cbHTTPBypassProxyForLan";
            this.cbHTTPBypassProxyForLan.UseVisualStyleBackColor = true;
            // 
            // tbHTTPProxyPort
            // 
            resources.ApplyResources(this.tbHTTPProxyPort, "tbHTTPProxyPort");
            this.tbHTTPProxyPort.Name = "tbHTTPProxyPort";
            this.tbHTTPProxyPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbHTTPProxyPort_KeyPress);
            // 
            // lPort
            // 
            resources.ApplyResources(this.lPort, "lPort");
            this.lPort.Name = "lPort";
            // 
            // tbHTTPProxy
            // 
            resources.ApplyResources(this.tbHTTPProxy, "tbHTTPProxy");
            this.tbHTTPProxy.Name = "tbHTTPProxy";
            // 
            // lProxy
            // 
            resources.ApplyResources(this.lProxy, "lProxy");
            this.lProxy.Name = "lProxy";
            // 
            // cbHTTPUseProxy
            // 
            resources.ApplyResources(this.cbHTTPUseProxy, "cbHTTPUseProxy");
            this.cbHTTPUseProxy.Name = "cbHTTPUseProxy";
            this.cbHTTPUseProxy.UseVisualStyleBackColor = true;
            this.cbHTTPUseProxy.CheckedChanged += new System.EventHandler(this.cbHTTPUseProxy_CheckedChanged);
            // 
            // ConnectionSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbProxy);
            this.Controls.Add(this.lTimeOutSeconds);
            this.Controls.Add(this.nudHTTPTimeOut);
            this.Controls.Add(this.cbTimeOut);
            this.Name = "ConnectionSettingsPanel";
            ((System.ComponentModel.ISupportInitialize)(this.nudHTTPTimeOut)).EndInit();
            this.gbProxy.ResumeLayout(false);
            this.gbProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox cbTimeOut;
        private System.Windows.Forms.NumericUpDown nudHTTPTimeOut;
        private System.Windows.Forms.Label lTimeOutSeconds;
        private System.Windows.Forms.GroupBox gbProxy;
        private System.Windows.Forms.CheckBox cbHTTPUseProxy;
        private System.Windows.Forms.TextBox tbHTTPProxyPort;
        private System.Windows.Forms.Label lPort;
        private System.Windows.Forms.TextBox tbHTTPProxy;
        private System.Windows.Forms.Label lProxy;
        private System.Windows.Forms.CheckBox cbHTTPBypassProxyForLan;
        private System.Windows.Forms.TextBox tbHTTPProxyPassword;
        private System.Windows.Forms.Label lProxyPassword;
        private System.Windows.Forms.TextBox tbHTTPProxyUser;
        private System.Windows.Forms.Label lProxyUser;
    }
}

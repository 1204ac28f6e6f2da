namespace Dalbetec.eSzigno.Client.Shared
{
    partial class HtmlDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.CheckBox cbSaveJwt;
        private System.Windows.Forms.Label lblSavePathLabel;
        private System.Windows.Forms.Label lblSavePathValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.cbSaveJwt = new System.Windows.Forms.CheckBox();
            this.lblSavePathLabel = new System.Windows.Forms.Label();
            this.lblSavePathValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            // 
            // cbSaveJwt
            // 
            resources.ApplyResources(this.cbSaveJwt, "cbSaveJwt");
            this.cbSaveJwt.Name = "cbSaveJwt";
            this.cbSaveJwt.UseVisualStyleBackColor = true;
            this.cbSaveJwt.CheckedChanged += new System.EventHandler(this.cbSaveJwt_CheckedChanged);
            // 
            // lblSavePathLabel
            // 
            resources.ApplyResources(this.lblSavePathLabel, "lblSavePathLabel");
            this.lblSavePathLabel.Name = "lblSavePathLabel";
            // 
            // lblSavePathValue
            // 
            resources.ApplyResources(this.lblSavePathValue, "lblSavePathValue");
            this.lblSavePathValue.Name = "lblSavePathValue";
            // 
            // HtmlDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSavePathValue);
            this.Controls.Add(this.lblSavePathLabel);
            this.Controls.Add(this.cbSaveJwt);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "HtmlDialog";
            this.Resize += new System.EventHandler(this.HtmlDialog_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

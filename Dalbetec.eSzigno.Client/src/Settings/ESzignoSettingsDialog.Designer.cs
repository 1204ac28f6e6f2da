namespace Dalbetec.eSzigno.Client.Settings
{
    partial class ESzignoSettingsDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ESzignoSettingsDialog));
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilSettingsPanelIcons
            // 
            this.ilSettingsPanelIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSettingsPanelIcons.ImageStream")));
            this.ilSettingsPanelIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSettingsPanelIcons.Images.SetKeyName(0, "settings2_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(1, "settings_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(2, "certificate2_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(3, "file_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(4, "workstation_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(5, "sig1.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(6, "question_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(7, "file_web_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(8, "ts.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(9, "update_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(10, "pdf_eszigno_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(11, "splash_16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(12, "certificate_eszigno16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(13, "excahnge16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(14, "archivesetting16x16.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(15, "extention.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(16, "tooltips.png");
            // 
            // tvSettingPanels
            // 
            this.tvSettingPanels.LineColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.tvSettingPanels, "tvSettingPanels");
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            // 
            // ESzignoSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ESzignoSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ESzignoSettingsDialog_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}

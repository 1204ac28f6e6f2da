namespace Dalbetec.eArchivum.Winforms.Settings
{
    partial class AppSettingsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppSettingsDialog));
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilSettingsPanelIcons
            // 
            this.ilSettingsPanelIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSettingsPanelIcons.ImageStream")));
            this.ilSettingsPanelIcons.Images.SetKeyName(0, "Settings2_16x16.PNG");
            this.ilSettingsPanelIcons.Images.SetKeyName(1, "earth16x16.ico");
            this.ilSettingsPanelIcons.Images.SetKeyName(2, "AckDown16x16.PNG");
            this.ilSettingsPanelIcons.Images.SetKeyName(3, "csomag16x16.ico");
            this.ilSettingsPanelIcons.Images.SetKeyName(4, "down.png");
            this.ilSettingsPanelIcons.Images.SetKeyName(5, "scan_drive_16x16.ico");
            this.ilSettingsPanelIcons.Images.SetKeyName(6, "scan_target2_16x16.ico");
            this.ilSettingsPanelIcons.Images.SetKeyName(7, "scan_schedule_16x16.ico");
            this.ilSettingsPanelIcons.Images.SetKeyName(8, "Token16x16.png");
            // 
            // tvSettingPanels
            // 
            this.tvSettingPanels.LineColor = System.Drawing.Color.Black;
            this.tvSettingPanels.Size = new System.Drawing.Size(190, 310);
            // 
            // splitContainer
            // 
            this.splitContainer.Size = new System.Drawing.Size(585, 310);
            this.splitContainer.SplitterDistance = 190;
            // 
            // AppSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 371);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AppSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.AppSettingsDialog_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

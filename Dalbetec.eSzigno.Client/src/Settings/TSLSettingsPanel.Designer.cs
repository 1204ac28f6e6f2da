namespace Dalbetec.eSzigno.Client.Settings
{
    partial class TSLSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TSLSettingsPanel));
            this.lListOfListsURL = new System.Windows.Forms.Label();
            this.tbListOfListsURL = new System.Windows.Forms.TextBox();
            this.lCacheDir = new System.Windows.Forms.Label();
            this.tbCacheDir = new System.Windows.Forms.TextBox();
            this.lTSLMode = new System.Windows.Forms.Label();
            this.cbChooseOption = new System.Windows.Forms.ComboBox();
            this.btnSearchCacheDir = new System.Windows.Forms.Button();
            this.gbTSLSettings = new System.Windows.Forms.GroupBox();
            this.btnClearCache = new System.Windows.Forms.Button();
            this.gbTSLSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // lListOfListsURL
            // 
            resources.ApplyResources(this.lListOfListsURL, "lListOfListsURL");
            this.lListOfListsURL.Name = "lListOfListsURL";
            // 
            // tbListOfListsURL
            // 
            resources.ApplyResources(this.tbListOfListsURL, "tbListOfListsURL");
            this.tbListOfListsURL.Name = "tbListOfListsURL";
            // 
            // lCacheDir
            // 
            resources.ApplyResources(this.lCacheDir, "lCacheDir");
            this.lCacheDir.Name = "lCacheDir";
            // 
            // tbCacheDir
            // 
            resources.ApplyResources(this.tbCacheDir, "tbCacheDir");
            this.tbCacheDir.Name = "tbCacheDir";
            // 
            // lTSLMode
            // 
            resources.ApplyResources(this.lTSLMode, "lTSLMode");
            this.lTSLMode.Name = "lTSLMode";
            // 
            // cbChooseOption
            // 
            this.cbChooseOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChooseOption.FormattingEnabled = true;
            resources.ApplyResources(this.cbChooseOption, "cbChooseOption");
            this.cbChooseOption.Name = "cbChooseOption";
            this.cbChooseOption.SelectedIndexChanged += new System.EventHandler(this.cbChooseOption_SelectedIndexChanged);
            // 
            // btnSearchCacheDir
            // 
            resources.ApplyResources(this.btnSearchCacheDir, "btnSearchCacheDir");
            this.btnSearchCacheDir.Name = "btnSearchCacheDir";
            this.btnSearchCacheDir.UseVisualStyleBackColor = true;
            this.btnSearchCacheDir.Click += new System.EventHandler(this.btnSearchCacheDir_Click);
            // 
            // gbTSLSettings
            // 
            this.gbTSLSettings.Controls.Add(this.btnClearCache);
            this.gbTSLSettings.Controls.Add(this.btnSearchCacheDir);
            this.gbTSLSettings.Controls.Add(this.tbCacheDir);
            this.gbTSLSettings.Controls.Add(this.lCacheDir);
            resources.ApplyResources(this.gbTSLSettings, "gbTSLSettings");
            this.gbTSLSettings.Name = "gbTSLSettings";
            this.gbTSLSettings.TabStop = false;
            // 
            // btnClearCache
            // 
            resources.ApplyResources(this.btnClearCache, "btnClearCache");
            this.btnClearCache.Name = "btnClearCache";
            this.btnClearCache.UseVisualStyleBackColor = true;
            this.btnClearCache.Click += new System.EventHandler(this.btnClearCache_Click);
            // 
            // TSLSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.gbTSLSettings);
            this.Controls.Add(this.lListOfListsURL);
            this.Controls.Add(this.cbChooseOption);
            this.Controls.Add(this.tbListOfListsURL);
            this.Controls.Add(this.lTSLMode);
            this.Name = "TSLSettingsPanel";
            this.gbTSLSettings.ResumeLayout(false);
            this.gbTSLSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lListOfListsURL;
        private System.Windows.Forms.TextBox tbListOfListsURL;
        private System.Windows.Forms.Label lCacheDir;
        private System.Windows.Forms.TextBox tbCacheDir;
        private System.Windows.Forms.Label lTSLMode;
        private System.Windows.Forms.ComboBox cbChooseOption;
        private System.Windows.Forms.Button btnSearchCacheDir;
        private System.Windows.Forms.GroupBox gbTSLSettings;
        private System.Windows.Forms.Button btnClearCache;
    }
}

namespace Dalbetec.eSzigno.Client.Settings
{
    partial class AdvancedSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettingsPanel));
            this.cbAcknowledgementVersion = new System.Windows.Forms.ComboBox();
            this.labelAckVer = new System.Windows.Forms.Label();
            this.labelEncCertSearch = new System.Windows.Forms.Label();
            this.tbEncCertSearchUrl = new System.Windows.Forms.TextBox();
            this.cbStatisticsAccepted = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSearchLocalJson = new System.Windows.Forms.Button();
            this.tbAlgoCheckerLocalJson = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gbCustomAlgoCheckerSettings = new System.Windows.Forms.GroupBox();
            this.btnSearchCacheDir = new System.Windows.Forms.Button();
            this.tbAlgoCheckerCachePath = new System.Windows.Forms.TextBox();
            this.tbAlgoCheckerServiceUrl = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbUseAlgoChecker = new System.Windows.Forms.CheckBox();
            this.rbCustomAlgoCheckerSettings = new System.Windows.Forms.RadioButton();
            this.rbDefaultAlgoCheckertSettings = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.gbCustomAlgoCheckerSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbAcknowledgementVersion
            // 
            resources.ApplyResources(this.cbAcknowledgementVersion, "cbAcknowledgementVersion");
            this.cbAcknowledgementVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAcknowledgementVersion.Name = "cbAcknowledgementVersion";
            // 
            // labelAckVer
            // 
            resources.ApplyResources(this.labelAckVer, "labelAckVer");
            this.labelAckVer.Name = "labelAckVer";
            // 
            // labelEncCertSearch
            // 
            resources.ApplyResources(this.labelEncCertSearch, "labelEncCertSearch");
            this.labelEncCertSearch.Name = "labelEncCertSearch";
            // 
            // tbEncCertSearchUrl
            // 
            resources.ApplyResources(this.tbEncCertSearchUrl, "tbEncCertSearchUrl");
            this.tbEncCertSearchUrl.Name = "tbEncCertSearchUrl";
            // 
            // cbStatisticsAccepted
            // 
            resources.ApplyResources(this.cbStatisticsAccepted, "cbStatisticsAccepted");
            this.cbStatisticsAccepted.Name = "cbStatisticsAccepted";
            this.cbStatisticsAccepted.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btnSearchLocalJson);
            this.groupBox1.Controls.Add(this.tbAlgoCheckerLocalJson);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.gbCustomAlgoCheckerSettings);
            this.groupBox1.Controls.Add(this.rbCustomAlgoCheckerSettings);
            this.groupBox1.Controls.Add(this.rbDefaultAlgoCheckertSettings);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnSearchLocalJson
            // 
            resources.ApplyResources(this.btnSearchLocalJson, "btnSearchLocalJson");
            this.btnSearchLocalJson.Name = "btnSearchLocalJson";
            this.btnSearchLocalJson.UseVisualStyleBackColor = true;
            this.btnSearchLocalJson.Click += new System.EventHandler(this.btnSearchLocalJson_Click);
            // 
            // tbAlgoCheckerLocalJson
            // 
            resources.ApplyResources(this.tbAlgoCheckerLocalJson, "tbAlgoCheckerLocalJson");
            this.tbAlgoCheckerLocalJson.Name = "tbAlgoCheckerLocalJson";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // gbCustomAlgoCheckerSettings
            // 
            resources.ApplyResources(this.gbCustomAlgoCheckerSettings, "gbCustomAlgoCheckerSettings");
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.btnSearchCacheDir);
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.tbAlgoCheckerCachePath);
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.tbAlgoCheckerServiceUrl);
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.label1);
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.label2);
            this.gbCustomAlgoCheckerSettings.Controls.Add(this.cbUseAlgoChecker);
            this.gbCustomAlgoCheckerSettings.Name = "gbCustomAlgoCheckerSettings";
            this.gbCustomAlgoCheckerSettings.TabStop = false;
            this.gbCustomAlgoCheckerSettings.EnabledChanged += new System.EventHandler(this.gbCustomAlgoCheckerSettings_EnabledChanged);
            // 
            // btnSearchCacheDir
            // 
            resources.ApplyResources(this.btnSearchCacheDir, "btnSearchCacheDir");
            this.btnSearchCacheDir.Name = "btnSearchCacheDir";
            this.btnSearchCacheDir.UseVisualStyleBackColor = true;
            this.btnSearchCacheDir.Click += new System.EventHandler(this.btnSearchCacheDir_Click);
            // 
            // tbAlgoCheckerCachePath
            // 
            resources.ApplyResources(this.tbAlgoCheckerCachePath, "tbAlgoCheckerCachePath");
            this.tbAlgoCheckerCachePath.Name = "tbAlgoCheckerCachePath";
            this.tbAlgoCheckerCachePath.Enter += new System.EventHandler(this.tbAlgoCheckerCachePath_Enter);
            this.tbAlgoCheckerCachePath.Leave += new System.EventHandler(this.tbAlgoCheckerCachePath_Leave);
            // 
            // tbAlgoCheckerServiceUrl
            // 
            resources.ApplyResources(this.tbAlgoCheckerServiceUrl, "tbAlgoCheckerServiceUrl");
            this.tbAlgoCheckerServiceUrl.Name = "tbAlgoCheckerServiceUrl";
            this.tbAlgoCheckerServiceUrl.Enter += new System.EventHandler(this.tbAlgoCheckerServiceUrl_Enter);
            this.tbAlgoCheckerServiceUrl.Leave += new System.EventHandler(this.tbAlgoCheckerServiceUrl_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbUseAlgoChecker
            // 
            resources.ApplyResources(this.cbUseAlgoChecker, "cbUseAlgoChecker");
            this.cbUseAlgoChecker.Name = "cbUseAlgoChecker";
            this.cbUseAlgoChecker.UseVisualStyleBackColor = true;
            this.cbUseAlgoChecker.CheckedChanged += new System.EventHandler(this.cbUseAlgoChecker_CheckedChanged);
            // 
            // rbCustomAlgoCheckerSettings
            // 
            resources.ApplyResources(this.rbCustomAlgoCheckerSettings, "rbCustomAlgoCheckerSettings");
            this.rbCustomAlgoCheckerSettings.Name = "rbCustomAlgoCheckerSettings";
            this.rbCustomAlgoCheckerSettings.UseVisualStyleBackColor = true;
            // 
            // rbDefaultAlgoCheckertSettings
            // 
            resources.ApplyResources(this.rbDefaultAlgoCheckertSettings, "rbDefaultAlgoCheckertSettings");
            this.rbDefaultAlgoCheckertSettings.Checked = true;
            this.rbDefaultAlgoCheckertSettings.Name = "rbDefaultAlgoCheckertSettings";
            this.rbDefaultAlgoCheckertSettings.TabStop = true;
            this.rbDefaultAlgoCheckertSettings.UseVisualStyleBackColor = true;
            this.rbDefaultAlgoCheckertSettings.CheckedChanged += new System.EventHandler(this.rbDefaultAlgoCheckertSettings_CheckedChanged);
            // 
            // AdvancedSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbStatisticsAccepted);
            this.Controls.Add(this.tbEncCertSearchUrl);
            this.Controls.Add(this.labelEncCertSearch);
            this.Controls.Add(this.labelAckVer);
            this.Controls.Add(this.cbAcknowledgementVersion);
            this.Name = "AdvancedSettingsPanel";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbCustomAlgoCheckerSettings.ResumeLayout(false);
            this.gbCustomAlgoCheckerSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cbAcknowledgementVersion;
        private System.Windows.Forms.Label labelAckVer;
        private System.Windows.Forms.Label labelEncCertSearch;
        private System.Windows.Forms.TextBox tbEncCertSearchUrl;
        private System.Windows.Forms.CheckBox cbStatisticsAccepted;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbDefaultAlgoCheckertSettings;
        private System.Windows.Forms.RadioButton rbCustomAlgoCheckerSettings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbUseAlgoChecker;
        private System.Windows.Forms.TextBox tbAlgoCheckerCachePath;
        private System.Windows.Forms.TextBox tbAlgoCheckerServiceUrl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbCustomAlgoCheckerSettings;
        private System.Windows.Forms.TextBox tbAlgoCheckerLocalJson;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnSearchLocalJson;
        private System.Windows.Forms.Button btnSearchCacheDir;
    }
}

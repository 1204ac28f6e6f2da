namespace Dalbetec.eSzigno.Client.Settings {
    partial class GeneralSettingsPanel {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Tervező által létrehozott kód

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.Label lbLanguage;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsPanel));
            this.chbAutoSave = new System.Windows.Forms.CheckBox();
            this.nupAutoSave = new System.Windows.Forms.NumericUpDown();
            this.chbShowSigProp = new System.Windows.Forms.CheckBox();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.chbZipTransform = new System.Windows.Forms.CheckBox();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.chbLogging = new System.Windows.Forms.CheckBox();
            this.gbWorkDir = new System.Windows.Forms.GroupBox();
            this.tbXslt = new System.Windows.Forms.TextBox();
            this.btnXslt = new System.Windows.Forms.Button();
            this.lXslt = new System.Windows.Forms.Label();
            this.cbXslt = new System.Windows.Forms.CheckBox();
            this.lWorkDir = new System.Windows.Forms.Label();
            this.tbWorkDir = new System.Windows.Forms.TextBox();
            this.btnSelectWorkDir = new System.Windows.Forms.Button();
            this.cbWorkDir = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            lbLanguage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nupAutoSave)).BeginInit();
            this.gbWorkDir.SuspendLayout();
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
            // lbLanguage
            // 
            resources.ApplyResources(lbLanguage, "lbLanguage");
            lbLanguage.Name = "lbLanguage";
            // 
            // chbAutoSave
            // 
            resources.ApplyResources(this.chbAutoSave, "chbAutoSave");
            this.chbAutoSave.Name = "chbAutoSave";
            this.chbAutoSave.UseVisualStyleBackColor = true;
            this.chbAutoSave.CheckedChanged += new System.EventHandler(this.chbAutoSave_CheckedChanged);
            // 
            // nupAutoSave
            // 
            resources.ApplyResources(this.nupAutoSave, "nupAutoSave");
            this.nupAutoSave.Name = "nupAutoSave";
            // 
            // chbShowSigProp
            // 
            resources.ApplyResources(this.chbShowSigProp, "chbShowSigProp");
            this.chbShowSigProp.Name = "chbShowSigProp";
            this.chbShowSigProp.UseVisualStyleBackColor = true;
            // 
            // cbStandard
            // 
            resources.ApplyResources(this.cbStandard, "cbStandard");
            this.cbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.SelectedIndexChanged += new System.EventHandler(this.cbStandard_SelectedIndexChanged);
            // 
            // chbZipTransform
            // 
            resources.ApplyResources(this.chbZipTransform, "chbZipTransform");
            this.chbZipTransform.Name = "chbZipTransform";
            this.chbZipTransform.UseVisualStyleBackColor = true;
            // 
            // cbLanguage
            // 
            resources.ApplyResources(this.cbLanguage, "cbLanguage");
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            resources.GetString("cbLanguage.Items"),
            resources.GetString("cbLanguage.Items1"),
            resources.GetString("cbLanguage.Items2")});
            this.cbLanguage.Name = "cbLanguage";
            // 
            // chbLogging
            // 
            resources.ApplyResources(this.chbLogging, "chbLogging");
            this.chbLogging.Name = "chbLogging";
            this.chbLogging.UseVisualStyleBackColor = true;
            // 
            // gbWorkDir
            // 
            resources.ApplyResources(this.gbWorkDir, "gbWorkDir");
            this.gbWorkDir.Controls.Add(this.tbXslt);
            this.gbWorkDir.Controls.Add(this.btnXslt);
            this.gbWorkDir.Controls.Add(this.lXslt);
            this.gbWorkDir.Controls.Add(this.cbXslt);
            this.gbWorkDir.Controls.Add(this.lWorkDir);
            this.gbWorkDir.Controls.Add(this.tbWorkDir);
            this.gbWorkDir.Controls.Add(this.btnSelectWorkDir);
            this.gbWorkDir.Controls.Add(this.cbWorkDir);
            this.gbWorkDir.Name = "gbWorkDir";
            this.gbWorkDir.TabStop = false;
            // 
            // tbXslt
            // 
            resources.ApplyResources(this.tbXslt, "tbXslt");
            this.tbXslt.Name = "tbXslt";
            // 
            // btnXslt
            // 
            resources.ApplyResources(this.btnXslt, "btnXslt");
            this.btnXslt.Name = "btnXslt";
            this.btnXslt.UseVisualStyleBackColor = true;
            this.btnXslt.Click += new System.EventHandler(this.btnXslt_Click);
            // 
            // lXslt
            // 
            resources.ApplyResources(this.lXslt, "lXslt");
            this.lXslt.Name = "lXslt";
            // 
            // cbXslt
            // 
            resources.ApplyResources(this.cbXslt, "cbXslt");
            this.cbXslt.Name = "cbXslt";
            this.cbXslt.UseVisualStyleBackColor = true;
            this.cbXslt.CheckedChanged += new System.EventHandler(this.cbXslt_CheckedChanged);
            // 
            // lWorkDir
            // 
            resources.ApplyResources(this.lWorkDir, "lWorkDir");
            this.lWorkDir.Name = "lWorkDir";
            // 
            // tbWorkDir
            // 
            resources.ApplyResources(this.tbWorkDir, "tbWorkDir");
            this.tbWorkDir.Name = "tbWorkDir";
            // 
            // btnSelectWorkDir
            // 
            resources.ApplyResources(this.btnSelectWorkDir, "btnSelectWorkDir");
            this.btnSelectWorkDir.Name = "btnSelectWorkDir";
            this.btnSelectWorkDir.UseVisualStyleBackColor = true;
            this.btnSelectWorkDir.Click += new System.EventHandler(this.btnSelectWorkDir_Click);
            // 
            // cbWorkDir
            // 
            resources.ApplyResources(this.cbWorkDir, "cbWorkDir");
            this.cbWorkDir.Name = "cbWorkDir";
            this.cbWorkDir.UseVisualStyleBackColor = true;
            this.cbWorkDir.CheckedChanged += new System.EventHandler(this.cbWorkDir_CheckedChanged);
            // 
            // GeneralSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbWorkDir);
            this.Controls.Add(this.chbLogging);
            this.Controls.Add(this.cbLanguage);
            this.Controls.Add(lbLanguage);
            this.Controls.Add(this.chbZipTransform);
            this.Controls.Add(this.cbStandard);
            this.Controls.Add(label2);
            this.Controls.Add(this.chbShowSigProp);
            this.Controls.Add(label1);
            this.Controls.Add(this.nupAutoSave);
            this.Controls.Add(this.chbAutoSave);
            this.Name = "GeneralSettingsPanel";
            ((System.ComponentModel.ISupportInitialize)(this.nupAutoSave)).EndInit();
            this.gbWorkDir.ResumeLayout(false);
            this.gbWorkDir.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbAutoSave;
        private System.Windows.Forms.NumericUpDown nupAutoSave;
        private System.Windows.Forms.CheckBox chbShowSigProp;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.CheckBox chbZipTransform;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.CheckBox chbLogging;
        private System.Windows.Forms.GroupBox gbWorkDir;
        private System.Windows.Forms.TextBox tbWorkDir;
        private System.Windows.Forms.Button btnSelectWorkDir;
        private System.Windows.Forms.CheckBox cbWorkDir;
        private System.Windows.Forms.Label lWorkDir;
        private System.Windows.Forms.CheckBox cbXslt;
        private System.Windows.Forms.Label lXslt;
        private System.Windows.Forms.Button btnXslt;
        private System.Windows.Forms.TextBox tbXslt;

    }
}

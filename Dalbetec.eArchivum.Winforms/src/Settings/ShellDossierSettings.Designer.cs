namespace Dalbetec.eArchivum.Winforms.Settings
{
    partial class ShellDossierSettings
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
            this.rbCreateShellDossier = new System.Windows.Forms.RadioButton();
            this.rbAddFile = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Controls.Add(this.rbCreateShellDossier);
            groupBox1.Controls.Add(this.rbAddFile);
            groupBox1.Location = new System.Drawing.Point(3, 15);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(349, 129);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Hozzáadás az archiválandók listájához";
            // 
            // rbCreateShellDossier
            // 
            this.rbCreateShellDossier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rbCreateShellDossier.Location = new System.Drawing.Point(6, 62);
            this.rbCreateShellDossier.Name = "rbCreateShellDossier";
            this.rbCreateShellDossier.Size = new System.Drawing.Size(337, 62);
            this.rbCreateShellDossier.TabIndex = 1;
            this.rbCreateShellDossier.TabStop = true;
            this.rbCreateShellDossier.Text = "A kiválasztott fájlok és a kiválasztott könyvtárak tartalma kerüljön egy burok e-aktába, és csak az így létrejött burokakta kerüljön az archiválandók listájába.";
            this.rbCreateShellDossier.UseVisualStyleBackColor = true;
            // 
            // rbAddFile
            // 
            this.rbAddFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rbAddFile.Location = new System.Drawing.Point(6, 19);
            this.rbAddFile.Name = "rbAddFile";
            this.rbAddFile.Size = new System.Drawing.Size(337, 37);
            this.rbAddFile.TabIndex = 0;
            this.rbAddFile.TabStop = true;
            this.rbAddFile.Text = "A kiválasztott fájlok és a kiválasztott könyvtárak tartalma kerüljön be az archiválandók listájába";
            this.rbAddFile.UseVisualStyleBackColor = true;
            // 
            // ShellDossierSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Name = "ShellDossierSettings";
            this.Size = new System.Drawing.Size(355, 162);
            groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rbCreateShellDossier;
        private System.Windows.Forms.RadioButton rbAddFile;
    }
}

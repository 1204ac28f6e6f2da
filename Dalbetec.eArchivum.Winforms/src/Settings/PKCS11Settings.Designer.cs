namespace Dalbetec.eArchivum.Winforms.Settings
{
    partial class PKCS11Settings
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
            this.pkcS11SettingsControl1 = new Dalbetec.Windows.Forms.X509.PKCS11.PKCS11SettingsControl();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pkcS11SettingsControl1
            // 
            this.pkcS11SettingsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pkcS11SettingsControl1.Location = new System.Drawing.Point(10, 34);
            this.pkcS11SettingsControl1.Margin = new System.Windows.Forms.Padding(10);
            this.pkcS11SettingsControl1.Name = "pkcS11SettingsControl1";
            this.pkcS11SettingsControl1.Size = new System.Drawing.Size(356, 282);
            this.pkcS11SettingsControl1.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(85, 13);
            label1.TabIndex = 1;
            label1.Text = "PKCS#11 modul";
            // 
            // PKCS11Settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(label1);
            this.Controls.Add(this.pkcS11SettingsControl1);
            this.Name = "PKCS11Settings";
            this.Size = new System.Drawing.Size(376, 326);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Dalbetec.Windows.Forms.X509.PKCS11.PKCS11SettingsControl pkcS11SettingsControl1;
    }
}

namespace Dalbetec.eArchivum.Winforms.Settings
{
    partial class AckonwledgementSettings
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
            this.tbPop3URL = new System.Windows.Forms.TextBox();
            this.tbPop3User = new System.Windows.Forms.TextBox();
            this.tbPop3Password = new System.Windows.Forms.TextBox();
            this.llChangePass = new System.Windows.Forms.LinkLabel();
            this.tbAckDestDir = new System.Windows.Forms.TextBox();
            this.btnBrowseAckDestDir = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 24);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(87, 13);
            label1.TabIndex = 0;
            label1.Text = "POP3 kiszolgáló:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 87);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(84, 13);
            label2.TabIndex = 2;
            label2.Text = "Felhasználónév:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 113);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(39, 13);
            label3.TabIndex = 3;
            label3.Text = "Jelszó:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 169);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(213, 13);
            label4.TabIndex = 7;
            label4.Text = "Átvételi elismervényeket tároló könyvtár elérési útja:";
            // 
            // tbPop3URL
            // 
            this.tbPop3URL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPop3URL.Location = new System.Drawing.Point(3, 40);
            this.tbPop3URL.MaxLength = 2000;
            this.tbPop3URL.Name = "tbPop3URL";
            this.tbPop3URL.Size = new System.Drawing.Size(369, 20);
            this.tbPop3URL.TabIndex = 1;
            // 
            // tbPop3User
            // 
            this.tbPop3User.Location = new System.Drawing.Point(93, 84);
            this.tbPop3User.Name = "tbPop3User";
            this.tbPop3User.Size = new System.Drawing.Size(120, 20);
            this.tbPop3User.TabIndex = 4;
            // 
            // tbPop3Password
            // 
            this.tbPop3Password.Location = new System.Drawing.Point(93, 110);
            this.tbPop3Password.Name = "tbPop3Password";
            this.tbPop3Password.Size = new System.Drawing.Size(120, 20);
            this.tbPop3Password.TabIndex = 5;
            this.tbPop3Password.UseSystemPasswordChar = true;
            // 
            // llChangePass
            // 
            this.llChangePass.AutoSize = true;
            this.llChangePass.Location = new System.Drawing.Point(233, 113);
            this.llChangePass.Name = "llChangePass";
            this.llChangePass.Size = new System.Drawing.Size(116, 13);
            this.llChangePass.TabIndex = 6;
            this.llChangePass.TabStop = true;
            this.llChangePass.Text = "Jelszó megváltoztatása";
            this.llChangePass.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llChangePass_LinkClicked);
            // 
            // tbAckDestDir
            // 
            this.tbAckDestDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAckDestDir.Location = new System.Drawing.Point(3, 185);
            this.tbAckDestDir.MaxLength = 248;
            this.tbAckDestDir.Name = "tbAckDestDir";
            this.tbAckDestDir.Size = new System.Drawing.Size(325, 20);
            this.tbAckDestDir.TabIndex = 8;
            // 
            // btnBrowseAckDestDir
            // 
            this.btnBrowseAckDestDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseAckDestDir.Location = new System.Drawing.Point(334, 183);
            this.btnBrowseAckDestDir.Name = "btnBrowseAckDestDir";
            this.btnBrowseAckDestDir.Size = new System.Drawing.Size(38, 23);
            this.btnBrowseAckDestDir.TabIndex = 9;
            this.btnBrowseAckDestDir.Text = "...";
            this.btnBrowseAckDestDir.UseVisualStyleBackColor = true;
            this.btnBrowseAckDestDir.Click += new System.EventHandler(this.btnBrowseAckDestDir_Click);
            // 
            // AckonwledgementSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowseAckDestDir);
            this.Controls.Add(this.tbAckDestDir);
            this.Controls.Add(label4);
            this.Controls.Add(this.llChangePass);
            this.Controls.Add(this.tbPop3Password);
            this.Controls.Add(this.tbPop3User);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Controls.Add(this.tbPop3URL);
            this.Controls.Add(label1);
            this.Name = "AckonwledgementSettings";
            this.Size = new System.Drawing.Size(375, 235);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbPop3URL;
        private System.Windows.Forms.TextBox tbPop3User;
        private System.Windows.Forms.TextBox tbPop3Password;
        private System.Windows.Forms.LinkLabel llChangePass;
        private System.Windows.Forms.TextBox tbAckDestDir;
        private System.Windows.Forms.Button btnBrowseAckDestDir;
    }
}

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    partial class CegtorvenyessegTitleDialog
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
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ugySzam = new System.Windows.Forms.TextBox();
            this.evSzam = new System.Windows.Forms.TextBox();
            this.megyeSzam = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbDossierTitle = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(314, 126);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Tovább";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(233, 126);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.ugySzam);
            this.panel1.Controls.Add(this.evSzam);
            this.panel1.Controls.Add(this.megyeSzam);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(12, 71);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(377, 49);
            this.panel1.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(271, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(209, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "-";
            // 
            // ugySzam
            // 
            this.ugySzam.Location = new System.Drawing.Point(286, 13);
            this.ugySzam.MaxLength = 6;
            this.ugySzam.Name = "ugySzam";
            this.ugySzam.Size = new System.Drawing.Size(91, 20);
            this.ugySzam.TabIndex = 15;
            // 
            // evSzam
            // 
            this.evSzam.Location = new System.Drawing.Point(225, 13);
            this.evSzam.MaxLength = 2;
            this.evSzam.Name = "evSzam";
            this.evSzam.Size = new System.Drawing.Size(40, 20);
            this.evSzam.TabIndex = 14;
            // 
            // megyeSzam
            // 
            this.megyeSzam.Location = new System.Drawing.Point(163, 13);
            this.megyeSzam.MaxLength = 2;
            this.megyeSzam.Name = "megyeSzam";
            this.megyeSzam.Size = new System.Drawing.Size(40, 20);
            this.megyeSzam.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Cégtörvényességi ügyszám:";
            // 
            // lbDossierTitle
            // 
            this.lbDossierTitle.FormattingEnabled = true;
            this.lbDossierTitle.Location = new System.Drawing.Point(12, 22);
            this.lbDossierTitle.Name = "lbDossierTitle";
            this.lbDossierTitle.Size = new System.Drawing.Size(377, 43);
            this.lbDossierTitle.TabIndex = 13;
            this.lbDossierTitle.SelectedIndexChanged += new System.EventHandler(this.lbDossierTitle_SelectedIndexChanged);
            // 
            // CegtorvenyessegTitleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(401, 162);
            this.Controls.Add(this.lbDossierTitle);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegtorvenyessegTitleDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Akta nevének kiválasztása";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ugySzam;
        private System.Windows.Forms.TextBox evSzam;
        private System.Windows.Forms.TextBox megyeSzam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbDossierTitle;
    }
}

#region

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Dalbetec.eSzigno.Client.Ceginformacio
{
    public partial class CeginformacioTitleDialog
    {
        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///   Clean up any resources being used.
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
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cjszp1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cjszp2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cjszp3 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(118, 47);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(207, 47);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Cégjegyzékszám:";
            // 
            // cjszp1
            // 
            this.cjszp1.Location = new System.Drawing.Point(107, 16);
            this.cjszp1.MaxLength = 2;
            this.cjszp1.Name = "cjszp1";
            this.cjszp1.Size = new System.Drawing.Size(32, 20);
            this.cjszp1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(145, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "-";
            // 
            // cjszp2
            // 
            this.cjszp2.Location = new System.Drawing.Point(161, 16);
            this.cjszp2.MaxLength = 2;
            this.cjszp2.Name = "cjszp2";
            this.cjszp2.Size = new System.Drawing.Size(32, 20);
            this.cjszp2.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(199, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "-";
            // 
            // cjszp3
            // 
            this.cjszp3.Location = new System.Drawing.Point(212, 16);
            this.cjszp3.MaxLength = 6;
            this.cjszp3.Name = "cjszp3";
            this.cjszp3.Size = new System.Drawing.Size(70, 20);
            this.cjszp3.TabIndex = 7;
            // 
            // CeginformacioTitleDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(298, 81);
            this.Controls.Add(this.cjszp3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cjszp2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cjszp1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CeginformacioTitleDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cégjegyzékszám megadása";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private fields

        private Button btnOk;
        private Button btnCancel;
        private Label label1;
        private TextBox cjszp1;
        private Label label2;
        private TextBox cjszp2;
        private Label label3;
        private TextBox cjszp3;

        #endregion
    }
}

#region

using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Properties;

#endregion

namespace Dalbetec.eSzigno.Client.Ceginformacio
{
    public partial class CeginformacioDocumentDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (CeginformacioDocumentDialog));
            this.lbDocumentTitle = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbDocumentTitle
            // 
            resources.ApplyResources(this.lbDocumentTitle, "lbDocumentTitle");
            this.lbDocumentTitle.FormattingEnabled = true;
            this.lbDocumentTitle.Name = "lbDocumentTitle";
            this.lbDocumentTitle.SelectedIndexChanged += new System.EventHandler(this.lbDocumentTitle_SelectedIndexChanged);
            this.lbDocumentTitle.DoubleClick += new System.EventHandler(this.lbDocumentTitle_DoubleClick);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CeginformacioDocumentDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbDocumentTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CeginformacioDocumentDialog";
            this.ResumeLayout(false);
        }

        #endregion

        #region Private fields

        private ListBox lbDocumentTitle;
        private Button btnOk;
        private Button btnCancel;

        #endregion
    }
}

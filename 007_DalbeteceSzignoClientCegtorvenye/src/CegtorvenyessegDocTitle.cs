using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// Cégtörvényességi akta dokumentumának címválasztó ablaka: a CegtorvenyessegDocumentType
    /// értékei közül választ, a listában azok leírásával.
    /// </summary>
    public class CegtorvenyessegDocTitle : Form
    {
        private List<CegtorvenyessegDocumentType> mDocTitles;
        private ListBox lbDocTitle;
        private Button btnOk;
        private Button btnCancel;

        public CegtorvenyessegDocTitle()
        {
            InitializeComponent();
            // The list shows the descriptions in declaration order; the index maps back to the
            // enum value.
            mDocTitles = EnumHelper.GetEnumList<CegtorvenyessegDocumentType>();
            foreach (CegtorvenyessegDocumentType docTitle in mDocTitles)
            {
                lbDocTitle.Items.Add(EnumHelper.GetDescriptionAttribute(docTitle));
            }
            this.Icon = Resources.eszigno3;
        }

        /// <summary>
        /// The chosen title; OK stays disabled until one is chosen.
        /// </summary>
        public CegtorvenyessegDocumentType SelectedCegtorvDocTitle
        {
            get { return mDocTitles[lbDocTitle.SelectedIndex]; }
        }

        private void lbDocTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = lbDocTitle.SelectedIndex >= 0;
        }

        private void lbDocTitle_DoubleClick(object sender, EventArgs e)
        {
            if (lbDocTitle.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.lbDocTitle = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbDocTitle
            // 
            this.lbDocTitle.FormattingEnabled = true;
            this.lbDocTitle.HorizontalScrollbar = true;
            this.lbDocTitle.Location = new System.Drawing.Point(12, 12);
            this.lbDocTitle.Name = "lbDocTitle";
            this.lbDocTitle.Size = new System.Drawing.Size(410, 199);
            this.lbDocTitle.TabIndex = 0;
            this.lbDocTitle.SelectedIndexChanged += new System.EventHandler(this.lbDocTitle_SelectedIndexChanged);
            this.lbDocTitle.DoubleClick += new System.EventHandler(this.lbDocTitle_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(266, 222);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(347, 222);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CegtorvenyessegDocTitle
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 257);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbDocTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegtorvenyessegDocTitle";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dokumentum nevének megadása";
            this.ResumeLayout(false);
        }
    }
}

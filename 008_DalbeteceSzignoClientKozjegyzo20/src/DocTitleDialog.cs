using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client.Kozjegyzo2017
{
    /// <summary>
    /// Címválasztó ablak egy leírásokkal ellátott felsorolás értékei közül: az akta típusa
    /// (KozjegyzoType) vagy a típushoz tartozó dokumentum címe (pl. NemperesEljarasForm).
    /// </summary>
    public class DocTitleDialog<TEnum> : Form where TEnum : struct, Enum
    {
        /// <summary>
        /// Set by the view before showing: the dialog names a document title instead of a dossier
        /// type.
        /// </summary>
        public bool mRenaming;

        private List<TEnum> mValues;
        private ListBox lbTitle;
        private Button btnOk;
        private Button btnCancel;

        public DocTitleDialog()
        {
            InitializeComponent();
            // Declaration order; the list index maps back to the value.
            mValues = EnumHelper.GetEnumList<TEnum>();
            foreach (TEnum value in mValues)
            {
                lbTitle.Items.Add(EnumHelper.GetDescriptionAttribute(value));
            }
            this.Icon = Resources.eszigno3;
        }

        /// <summary>
        /// The chosen value; OK stays disabled until one is chosen.
        /// </summary>
        public TEnum SelectedKozjegyzoType
        {
            get { return mValues[lbTitle.SelectedIndex]; }
        }

        protected override void OnLoad(EventArgs e)
        {
            this.Text = mRenaming ? "Dokumentum nevének megadása" : "Közjegyzői akta típusának megadása";
            base.OnLoad(e);
        }

        private void lbTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = lbTitle.SelectedIndex >= 0;
        }

        private void lbTitle_DoubleClick(object sender, EventArgs e)
        {
            if (lbTitle.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.lbTitle = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.FormattingEnabled = true;
            this.lbTitle.HorizontalScrollbar = true;
            this.lbTitle.Location = new System.Drawing.Point(12, 12);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(560, 290);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.SelectedIndexChanged += new System.EventHandler(this.lbTitle_SelectedIndexChanged);
            this.lbTitle.DoubleClick += new System.EventHandler(this.lbTitle_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(416, 312);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(497, 312);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DocTitleDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 347);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DocTitleDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a modal list of every CegeljarasType by its description and gives back the one the user
 * picks. The constructor fills the list box in the same order as mTypes, so a list index maps
 * straight back to a type. OK starts disabled and is enabled by the selection handler. A double
 * click on an item closes the dialog with OK, just as the OK button does.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.Sdk.Commons;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// Az új e-cégeljárási akta (beadvány) típusának kiválasztása; a típus leírása lesz az akta
    /// címe.
    /// </summary>
    public class CegeljarasTitleDialog : Form
    {
        /// <summary>
        /// Holds the same order as the list box items, so index i of the list is mTypes[i].
        /// </summary>
        private List<CegeljarasType> mTypes;
        private Label lTitle;
        private ListBox lbCegeljarasType;
        private Button btnOk;
        private Button btnCancel;

        public CegeljarasTitleDialog()
        {
            InitializeComponent();
            // Declaration order; the list index maps back to the type.
            mTypes = EnumHelper.GetEnumList<CegeljarasType>();
            foreach (CegeljarasType type in mTypes)
            {
                lbCegeljarasType.Items.Add(EnumHelper.GetDescriptionAttribute(type));
            }
            this.Icon = Dalbetec.eSzigno.Client.Shared.Properties.Resources.eszigno3;
        }

        /// <summary>
        /// The chosen type; OK stays disabled until one is chosen.
        /// </summary>
        public CegeljarasType SelectedCegeljarasType
        {
            // With nothing selected the index is -1 and the List indexer throws, so read this only
            // after the dialog returned OK.
            get { return mTypes[lbCegeljarasType.SelectedIndex]; }
        }

        private void lbCegeljarasType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection sets the index back to -1, which disables OK again.
            btnOk.Enabled = lbCegeljarasType.SelectedIndex >= 0;
        }

        private void lbCegeljarasType_DoubleClick(object sender, EventArgs e)
        {
            // Closes with OK only while an item is selected; otherwise the double click is
            // ignored.
            if (lbCegeljarasType.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.lTitle = new System.Windows.Forms.Label();
            this.lbCegeljarasType = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.Location = new System.Drawing.Point(12, 9);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(190, 13);
            this.lTitle.TabIndex = 0;
            this.lTitle.Text = "Kérem válassza ki a beadvány típusát!";
            // 
            // lbCegeljarasType
            // 
            this.lbCegeljarasType.FormattingEnabled = true;
            this.lbCegeljarasType.Location = new System.Drawing.Point(12, 28);
            this.lbCegeljarasType.Name = "lbCegeljarasType";
            this.lbCegeljarasType.Size = new System.Drawing.Size(300, 95);
            this.lbCegeljarasType.TabIndex = 1;
            this.lbCegeljarasType.SelectedIndexChanged += new System.EventHandler(this.lbCegeljarasType_SelectedIndexChanged);
            this.lbCegeljarasType.DoubleClick += new System.EventHandler(this.lbCegeljarasType_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(156, 134);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 134);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CegeljarasTitleDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 169);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbCegeljarasType);
            this.Controls.Add(this.lTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegeljarasTitleDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "e-Cégeljárás";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Base for dialogs that let the user pick one value of an enum TEnum by its description. A
 * subclass passes the list and window sizes. The constructor lays out the controls from those
 * sizes, then fills lbTitle in the order of mValues so that a list index maps back to a value. The
 * subclass reads the choice through SelectedValue once the dialog has returned OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Title chooser of the schema plug-ins: lists the descriptions of an enum's values in
    /// declaration order; OK stays disabled until one is chosen, a double click chooses it.
    /// </summary>
    public class EnumTitleDialog<TEnum> : Form where TEnum : struct, Enum
    {
        /// <summary>
        /// Kept in step with lbTitle.Items: item i describes mValues[i].
        /// </summary>
        private List<TEnum> mValues;
        protected ListBox lbTitle;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// The list is listSize at the top left; OK and Cancel sit at the bottom right of a
        /// window of clientSize.
        /// </summary>
        protected EnumTitleDialog(Size listSize, Size clientSize)
        {
            InitializeComponent(listSize, clientSize);
            // The list index maps back to the value.
            mValues = EnumHelper.GetEnumList<TEnum>();
            foreach (TEnum value in mValues)
            {
                lbTitle.Items.Add(EnumHelper.GetDescriptionAttribute(value));
            }
            this.Icon = Resources.eszigno3;
        }

        protected TEnum SelectedValue
        {
            // Index -1, meaning no selection, makes the List indexer throw, so this is valid only
            // after OK.
            get { return mValues[lbTitle.SelectedIndex]; }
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

        /// <summary>
        /// Buttons are placed relative to clientSize, 12 pixels from the bottom and right edges and
        /// 6 apart. For example, a 324x169 window puts OK at (156, 134) and Cancel at (237, 134),
        /// and Cancel ends at x 312.
        /// </summary>
        private void InitializeComponent(Size listSize, Size clientSize)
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
            this.lbTitle.Size = listSize;
            this.lbTitle.TabIndex = 0;
            this.lbTitle.SelectedIndexChanged += new System.EventHandler(this.lbTitle_SelectedIndexChanged);
            this.lbTitle.DoubleClick += new System.EventHandler(this.lbTitle_DoubleClick);
            //
            // btnOk
            //
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(clientSize.Width - 168, clientSize.Height - 35);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(clientSize.Width - 87, clientSize.Height - 35);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // EnumTitleDialog
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = clientSize;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

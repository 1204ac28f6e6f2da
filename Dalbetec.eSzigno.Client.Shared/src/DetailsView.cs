using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Name and value list of the selected item of a view. With a validation delegate it shows a
    /// link that validates the signatures.
    /// </summary>
    public class DetailsView : UserControl
    {
        public delegate void ValidationDelegate();

        private readonly ListView mList;
        private readonly ValidationDelegate mValidation;

        public DetailsView() : this(null)
        {
        }

        public DetailsView(ValidationDelegate validation)
        {
            mValidation = validation;
            LocalizedString loc = LocalizedString.Instance;
            mList = new ListView
            {
                Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, ShowItemToolTips = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable, BorderStyle = BorderStyle.None
            };
            mList.Columns.Add(loc.metadata_name, 200);
            mList.Columns.Add(loc.metadata_value, 400);
            Controls.Add(mList);
            if (validation != null)
            {
                var link = new LinkLabel { Text = loc.validate_signatures, Dock = DockStyle.Bottom, Height = 22 };
                link.LinkClicked += (s, e) => mValidation();
                Controls.Add(link);
            }
        }

        public void ClearList()
        {
            mList.Items.Clear();
        }

        /// <summary>
        /// Appends a row. bold emphasises it (verdicts such as qualification), and a row that is
        /// not selectable is shown greyed; toolTip explains the value.
        /// </summary>
        public void AddListViewitem(string key, string value, bool bold = false, bool selectable = true, string toolTip = "")
        {
            var item = new ListViewItem(key ?? "");
            item.SubItems.Add(value ?? "");
            item.UseItemStyleForSubItems = true;
            if (bold)
            {
                item.Font = new Font(mList.Font, FontStyle.Bold);
            }
            if (!selectable)
            {
                item.ForeColor = SystemColors.GrayText;
            }
            if (!String.IsNullOrEmpty(toolTip))
            {
                item.ToolTipText = toolTip;
            }
            mList.Items.Add(item);
            mList.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
        }
    }
}

using System;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// A menu item that behaves like a radio button among the items of the same menu with the
    /// same GroupIndex: checking it unchecks the others, and clicking the checked item leaves it
    /// checked.
    /// </summary>
    public class ToolStripGroupedMenuItem : ToolStripMenuItem
    {
        public int GroupIndex { get; set; }

        protected override void OnClick(EventArgs e)
        {
            if (CheckOnClick && Checked)
            {
                // The base toggles Checked on click; the checked item of a group stays checked.
                CheckOnClick = false;
                try
                {
                    base.OnClick(e);
                }
                finally
                {
                    CheckOnClick = true;
                }
                return;
            }
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (Checked && Owner != null)
            {
                foreach (ToolStripItem item in Owner.Items)
                {
                    ToolStripGroupedMenuItem other = item as ToolStripGroupedMenuItem;
                    if (other != null && other != this && other.GroupIndex == GroupIndex)
                    {
                        other.Checked = false;
                    }
                }
            }
        }
    }
}

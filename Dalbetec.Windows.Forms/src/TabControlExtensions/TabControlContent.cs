using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    /// <summary>
    /// Panel that hosts the selected tab's content. It draws borders on the left, right and bottom
    /// only, because the tab strip above draws the top line.
    /// </summary>
    public class TabControlContent : Panel
    {
        public Pen BorderPen { get; set; }

        public TabControlContent()
        {
            BorderPen = new Pen(new SolidBrush(SystemColors.ButtonShadow));
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // One pixel of padding keeps child content from covering the border lines.
            Padding = new Padding(1);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw a thin border around the control to distinguish the bottom edge of the
            // tabs from the top edge of the control. Without the border, sometimes the background
            // color of the tabs and the content color are so similar it's hard to tell when
            // a tab is selected.
            e.Graphics.DrawLine(BorderPen,
                    ClientRectangle.Left, ClientRectangle.Top,
                    ClientRectangle.Left, ClientRectangle.Bottom - 1);
            // Right and Bottom are exclusive, so the last visible pixel column and row are Right -
            // 1 and Bottom - 1.
            e.Graphics.DrawLine(BorderPen,
                    ClientRectangle.Right - 1, ClientRectangle.Top,
                    ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
            e.Graphics.DrawLine(BorderPen,
                    ClientRectangle.Left, ClientRectangle.Bottom - 1,
                    ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
        }

        protected override void OnClientSizeChanged(System.EventArgs e)
        {
            base.OnClientSizeChanged(e);

            // We must invalidate the whole rectangle because the content may not be
            // clipped to our cliensize. If it is not clipped, then when we get smaller,
            // we must redraw the whole thing because the content does not shrink.
            Invalidate(ClientRectangle);
        }
    }
}

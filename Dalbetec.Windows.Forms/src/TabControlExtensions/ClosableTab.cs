/*
 * Holds one tab's text and image choice, plus the header rectangle, close-button rectangle,
 * truncation flag and close-button hover flag that TabStrip writes while painting and tracking the
 * mouse.
 */
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Common.Collections;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    public class ClosableTab
    {
        public string Text { get; set; }
        public bool TextTruncated { get; set; }
        public Rectangle Bounds { get; set; }
        public Rectangle CloseButtonBounds { get; set; }
        public bool CloseButtonMouseHover { get; set; }
        public int ImageIndex { get; set; }
        public string ImageKey { get; set; }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.Icons
{
    /// <summary>
    /// A FileIconCache that also keeps file icons with a status mark drawn over them. The marks
    /// are the OverlayImages, indexed by IconOverlay.
    /// </summary>
    public class OverLaidFileIconCache : FileIconCache
    {
        private ImageList mOverlayImages;

        public OverLaidFileIconCache()
        {
            mOverlayImages = new ImageList();
            mOverlayImages.ImageSize = new Size(16, 16);
        }

        public ImageList OverlayImages
        {
            get { return mOverlayImages; }
        }

        /// <summary>
        /// Adds the icon of the extension with the overlay drawn over it, under the key
        /// "extension|overlay", and returns that key.
        /// </summary>
        public string LoadIcon(string extension, IconOverlay overlay)
        {
            string key = extension + "|" + overlay;
            if (!Images.Images.ContainsKey(key))
            {
                Bitmap composed = new Bitmap(Images.ImageSize.Width, Images.ImageSize.Height);
                using (Image fileIcon = GetFileTypeIcon(extension))
                using (Graphics g = Graphics.FromImage(composed))
                {
                    Rectangle bounds = new Rectangle(Point.Empty, composed.Size);
                    g.DrawImage(fileIcon, bounds);
                    g.DrawImage(mOverlayImages.Images[(int)overlay], bounds);
                }
                Images.Images.Add(key, composed);
            }
            return key;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mOverlayImages.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalbetec.Common.Properties;

namespace Dalbetec.Windows.Forms.Icons
{
    /// <summary>
    /// An ImageList of file type icons keyed by extension (".pdf") or by any other key the
    /// callers use. LoadIcon adds the icon of a key once; the key is then the ImageKey of list
    /// items and tree nodes. On Windows the icon is the shell's icon of the file type, elsewhere
    /// the default file image.
    /// </summary>
    public class FileIconCache : Component
    {
        /// <summary>
        /// Marks drawn over a file icon by OverLaidFileIconCache. The value is the index of the
        /// mark in OverlayImages, in the order the program adds them (up, OK, warning, archived).
        /// </summary>
        public enum IconOverlay
        {
            NO_SIGN = 0,
            OK = 1,
            WARNING = 2,
            ERROR = 3
        }

        private ImageList mImages;
        private bool mSmallIcons = true;

        public FileIconCache()
        {
            mImages = new ImageList();
            mImages.ImageSize = new Size(16, 16);
        }

        public FileIconCache(IContainer container)
            : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// True for 16x16 icons (default), false for 32x32. Setting it empties the list.
        /// </summary>
        public bool SmallIcons
        {
            get { return mSmallIcons; }
            set
            {
                mSmallIcons = value;
                mImages.ImageSize = value ? new Size(16, 16) : new Size(32, 32);
            }
        }

        public ImageList Images
        {
            get { return mImages; }
        }

        /// <summary>
        /// Adds the icon of the extension under the extension as key, unless the key is already
        /// in the list, and returns the key.
        /// </summary>
        public string LoadIcon(string extension)
        {
            if (!mImages.Images.ContainsKey(extension))
            {
                mImages.Images.Add(extension, GetFileTypeIcon(extension));
            }
            return extension;
        }

        /// <summary>
        /// The image of the key, loaded first if it is not yet in the list.
        /// </summary>
        public Image GetIcon(string key)
        {
            return mImages.Images[LoadIcon(key)];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mImages.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The icon of a file with the extension (a key without a dot is taken as an extension).
        /// </summary>
        protected Image GetFileTypeIcon(string extension)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                string fileName = "file" + (extension.StartsWith(".") ? extension : "." + extension);
                SHFILEINFO info = new SHFILEINFO();
                uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (mSmallIcons ? SHGFI_SMALLICON : SHGFI_LARGEICON);
                SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags);
                if (info.hIcon != IntPtr.Zero)
                {
                    try
                    {
                        using (Icon icon = Icon.FromHandle(info.hIcon))
                        {
                            return icon.ToBitmap();
                        }
                    }
                    finally
                    {
                        DestroyIcon(info.hIcon);
                    }
                }
            }
            return mSmallIcons ? Resource.Default_File16x16 : Resource.Default_File32x32;
        }

        #region shell32

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        #endregion
    }
}

/*
 * Turns a local file into a list view row: the name as text, the extension as image key, then the
 * formatted size and the full path as subitems, with the FileInfo kept in Tag. Both icon caches
 * get the extension's icon before the key is used.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Dalbetec.IO;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eArchivum.Winforms.Views
{
    /// <summary>
    /// Creates list view items from local files.
    /// </summary>
    public class FileInfo2ListView : IListViewItemFactory<FileInfo>
    {
        private FileSizeConverter mFileSizeConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FileInfo2ListView(FileSizeConverter fileSizeConverter)
        {
            mFileSizeConverter = fileSizeConverter;
        }

        /// <summary>
        /// Creates a list view item for the given file.
        /// </summary>
        public ListViewItem CreateListViewItem(FileInfo file)
        {
            string extension = file.Extension;
            // A file with no extension, such as "README", uses "." as its key, so all such files
            // share one icon entry.
            if (String.IsNullOrEmpty(extension)) { extension = "."; }

            // Both caches are filled so the ImageKey set below names an icon in each of them.
            Program.FileIconCache16x16.LoadIcon(extension);
            Program.FileIconCache32x32.LoadIcon(extension);

            return new ListViewItem
            {
                Text = file.Name,
                ImageKey = extension,
                SubItems =
                {
                    String.Format("{0}",  mFileSizeConverter.ToString(file.Length)),
                    file.FullName,
                },
                Tag = file
            };
        }
    }
}

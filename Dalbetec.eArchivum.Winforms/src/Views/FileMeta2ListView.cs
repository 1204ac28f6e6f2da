using System;
using System.IO;
using System.Windows.Forms;

using Dalbetec.eArchivum.Winforms.Localization;
using Dalbetec.IO;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eArchivum.Winforms.Views
{
	/// <summary>
	/// Creates list view items from archived file metadata.
	/// </summary>
	public class FileMeta2ListView : IListViewItemFactory<DSFileMeta.FileMetaRow>
	{
		private FileSizeConverter mFileSizeConverter;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FileMeta2ListView(FileSizeConverter fileSizeConverter)
		{
			mFileSizeConverter = fileSizeConverter;
		}

		/// <summary>
		/// Creates a list view item for the given file metadata.
		/// </summary>
		public ListViewItem CreateListViewItem(DSFileMeta.FileMetaRow fileMeta)
		{
			// A name without an extension yields an empty string and is mapped to "." below.
			string extension = Path.GetExtension(fileMeta.FileName);
			if (String.IsNullOrEmpty(extension)) { extension = "."; }
			String iconKey = extension;

			// Known statuses get an overlaid icon, and ImageKey takes the key returned by the
			// 16x16 cache. The 32x32 cache is loaded with the same arguments. An overlay's value is
			// the index of its image in the order Program adds them: up, OK, warning, archived.
			switch (fileMeta.Status)
			{
				case Dalbetec.ArchivesClient.Mass.FileStatus.Confirmed:
					iconKey = Program.FileIconCache16x16.LoadIcon(extension, FileIconCache.IconOverlay.OK);
					Program.FileIconCache32x32.LoadIcon(extension, FileIconCache.IconOverlay.OK);
					break;
				case Dalbetec.ArchivesClient.Mass.FileStatus.Error:
					iconKey = Program.FileIconCache16x16.LoadIcon(extension, FileIconCache.IconOverlay.WARNING);
					Program.FileIconCache32x32.LoadIcon(extension, FileIconCache.IconOverlay.WARNING);
					break;
				case Dalbetec.ArchivesClient.Mass.FileStatus.Sent:
					iconKey = Program.FileIconCache16x16.LoadIcon(extension, FileIconCache.IconOverlay.NO_SIGN);
					Program.FileIconCache32x32.LoadIcon(extension, FileIconCache.IconOverlay.NO_SIGN);
					break;
				case Dalbetec.ArchivesClient.Mass.FileStatus.Archived:
					iconKey = Program.FileIconCache16x16.LoadIcon(extension, FileIconCache.IconOverlay.ERROR);
					Program.FileIconCache32x32.LoadIcon(extension, FileIconCache.IconOverlay.ERROR);
					break;
				// Unlisted statuses keep the plain extension key with no overlay.
				default:
					Program.FileIconCache16x16.LoadIcon(extension);
					Program.FileIconCache32x32.LoadIcon(extension);
					break;
			}

			ListViewItem item = new ListViewItem();
			item.Text = fileMeta.FileName;
			item.ImageKey = iconKey;
			// Size is known only for a local copy. "N/A" keeps the status in the third column
			// either way.
			if (fileMeta.IsLocallyAvailable())
			{
				item.SubItems.Add($"{mFileSizeConverter.ToString(fileMeta.FileInfo.Length)}");
			} else
			{
				item.SubItems.Add("N/A");
			}
			item.SubItems.Add(StringLocalizer.ToString(fileMeta.Status));
			item.Tag = fileMeta;

			return item;
		}
	}
}

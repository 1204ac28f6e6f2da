/*
 * Download handling choice: add, skip adding, or delete; Add is zero, the default value.
 */
namespace Dalbetec.eArchivum.Winforms.Settings
{
    public enum DownloadAction { Add = 0, DoNotAdd = 1, Delete = 2 }
}

/*
 * Callback shape for copy progress: the copier, the current file name and a percentage.
 */
namespace Dalbetec.IO
{
    public delegate void CopyProgressChangedEventHandler(FileCopier sender, string currentFile, int percentage);
}

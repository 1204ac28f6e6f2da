using System;
using System.IO;
using Dalbetec.Common;

namespace Dalbetec.OperatingSystem
{
    /// <summary>
    /// File name rules of the file system.
    /// </summary>
    public static class FileInfoEx
    {
        /// <summary>
        /// The longest file name (one path component) the file system takes.
        /// </summary>
        public const int MAX_FILENAME_LENGTH = 255;

        /// <summary>
        /// Numbers the file name before its extension ("a.txt" gives "a(2).txt", "a(2).txt" gives
        /// "a(3).txt"), keeping the folder and the name within MAX_FILENAME_LENGTH.
        /// </summary>
        public static string NumberedFileName(string path)
        {
            string directory = Path.GetDirectoryName(path);
            string extension = Path.GetExtension(path);
            string name = Path.GetFileNameWithoutExtension(path).Numbered(MAX_FILENAME_LENGTH - extension.Length);
            return string.IsNullOrEmpty(directory) ? name + extension : Path.Combine(directory, name + extension);
        }
    }
}

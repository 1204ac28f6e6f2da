using System;

namespace Dalbetec.Common.OperatingSystem.Win32
{
    /// <summary>
    /// A program's DefaultIcon registry value: "path,index".
    /// </summary>
    internal class ProgramIcon
    {
        public static readonly ProgramIcon None = new ProgramIcon(String.Empty, 0);

        public string Path { get; private set; }
        public int Index { get; private set; }

        public ProgramIcon(string path, int index)
        {
            this.Path = path;
            this.Index = index;
        }

        /// <summary>
        /// The text after the last comma is the icon index when it is a number; quotes around the
        /// path are dropped.
        /// </summary>
        public static ProgramIcon ParseDefaultIcon(string defaultIcon)
        {
            string path = defaultIcon;
            int index = 0;
            int comma = defaultIcon.LastIndexOf(',');
            if (comma != -1 && int.TryParse(defaultIcon.Substring(comma + 1).Trim(), out index))
                path = defaultIcon.Substring(0, comma);
            return new ProgramIcon(path.Trim().Trim('"'), index);
        }
    }
}

/*
 * Holds the recently opened files as one shared list. It is loaded from the current user's
 * registry on first use and written back in full after every change. Pushing or removing a path
 * updates the in-memory MRUList first and then rewrites the registry, so the stored order follows
 * the list.
 */
using System;
using System.Linq;
using Dalbetec.Common.Collections;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// The recently opened files, newest first, kept in the registry under RecentFiles as File0,
    /// File1, ... so they survive a restart.
    /// </summary>
    public class RecentFileList
    {
        public const string REG_KEY_RECENT_FILES = RegistryConfiguration.REGISTRY_KEY + @"\RecentFiles";
        public const int MAX_FILES = 10;

        private static readonly Lazy<RecentFileList> mInstance = new Lazy<RecentFileList>(() => new RecentFileList());

        public static RecentFileList Instance
        {
            get { return mInstance.Value; }
        }

        private RecentFileList()
        {
            var files = new string[0];
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_RECENT_FILES))
            {
                if (key != null)
                {
                    // Reads File0 to File9 in order and skips absent, empty or non-string values,
                    // so gaps close up: File0 and File2 alone load as two entries.
                    files = Enumerable.Range(0, MAX_FILES).Select(i => key.GetValue("File" + i) as string).Where(f => !String.IsNullOrEmpty(f)).ToArray();
                }
            }
            MRUList = new MRUList<string>(MAX_FILES, files, StringComparer.OrdinalIgnoreCase);
        }

        public MRUList<string> MRUList { get; private set; }

        /// <summary>
        /// Puts the file at the top of the list.
        /// </summary>
        public void PushMRU(string path)
        {
            MRUList.Peek(path);
            Save();
        }

        public void RemoveMRU(string path)
        {
            MRUList.Remove(path);
            Save();
        }

        private void Save()
        {
            // The whole key is removed before writing, so values beyond the new count do not
            // survive; after one of three files is removed, File2 is gone. The false flag lets a
            // missing key pass.
            Registry.CurrentUser.DeleteSubKeyTree(REG_KEY_RECENT_FILES, false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_KEY_RECENT_FILES))
            {
                int i = 0;
                foreach (string file in MRUList)
                {
                    key.SetValue("File" + i++, file);
                }
            }
        }
    }
}

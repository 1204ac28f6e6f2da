using System;
using System.Runtime.InteropServices;
using Dalbetec.OperatingSystem.Win32;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// One running instance of the program: the first instance holds a named mutex for its whole
    /// life; a later start finds the mutex and brings the running instance's main window to the
    /// front instead of opening a second one.
    /// </summary>
    public static class ApplicationEx
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ApplicationEx));

        private const int ERROR_ALREADY_EXISTS = 183;
        public const string MUTEX_NAME = Program.APPLICATION_SHORTNAME + "_single_instance";

        // Kept open (never closed) so the mutex exists as long as this process runs.
        private static IntPtr mMutex = IntPtr.Zero;
        private static bool mAlreadyRunning;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// True when another process already holds the program's mutex. The first call creates the
        /// mutex; later calls in the same process give the first answer again.
        /// </summary>
        public static bool IsAlreadyRunning()
        {
            if (mMutex == IntPtr.Zero)
            {
                mMutex = CreateMutex(IntPtr.Zero, false, MUTEX_NAME);
                int error = Marshal.GetLastWin32Error();
                if (mMutex == IntPtr.Zero)
                {
                    throw new System.ComponentModel.Win32Exception(error);
                }
                mAlreadyRunning = error == ERROR_ALREADY_EXISTS;
                log.DebugFormat("Single instance mutex {0}: already running={1}", MUTEX_NAME, mAlreadyRunning);
            }
            return mAlreadyRunning;
        }

        /// <summary>
        /// Finds the running instance's main window by its title (MainForm shows the assembly title
        /// and version), restores it when minimized and brings it to the front. Nothing happens when
        /// no such window is found.
        /// </summary>
        public static void SwitchToCurrentInstance()
        {
            string title = string.Format("{0} ({1})", AboutDialog.AssemblyTitle, AboutDialog.AssemblyVersion);
            IntPtr hWnd = FindWindow(null, title);
            if (hWnd == IntPtr.Zero)
            {
                log.DebugFormat("Main window of the running instance not found: {0}", title);
                return;
            }

            if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, ShowWindowConsts.SW_RESTORE);
            }
            SetForegroundWindow(hWnd);
        }
    }
}

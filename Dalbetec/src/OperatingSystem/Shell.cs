using System;
using System.Diagnostics;

namespace Dalbetec.OperatingSystem
{
    /// <summary>
    /// Opens a document, folder or address in the program the desktop has for it.
    /// </summary>
    public static class Shell
    {
        /// <summary>
        /// Hands the path or address to the shell; failures throw to the caller.
        /// </summary>
        public static void Open(string path)
        {
            // Mono does not hand a document, folder or address on to the desktop's opener: it is started itself.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
            else
                Process.Start(new ProcessStartInfo(path) { Verb = "Open" });
        }
    }
}

/*
 * Reads Windows file-version resources, returning null instead of throwing when the file is
 * missing or unreadable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
namespace Dalbetec.eSzigno.Client.Shared
{
	public static class ESzignoVersion
	{
		public static string GetDesktopVersion()
		{
			try
			{
				// Looks beside this assembly's own file, which may differ from the startup folder
				// used below.
				return FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "eszigno3.exe")).FileVersion;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static string GetFileVersion(string fileName)
		{
			try
			{
				return FileVersionInfo.GetVersionInfo(Path.Combine(Application.StartupPath, fileName)).FileVersion;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}

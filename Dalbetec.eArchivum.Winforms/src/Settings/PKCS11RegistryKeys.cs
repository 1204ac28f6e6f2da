/*
 * Stores a list of PKCS#11 driver library paths as one '|'-joined registry string, and falls back
 * to two built-in paths when the value is missing.
 */
using Dalbetec.Common.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	/// <summary>
	/// PKCS#11 driverek registry-beli kezelése.
	/// </summary>
	public class PKCS11RegistryKeys : RegistryConfiguration
	{
		public const string REG_KEY_DRIVER_PATHS = "PKCS11Drivers";

		public const string DEFAULT_DRIVER_PATHS = "/usr/lib/pkcs11/libgclib.so" + "|" + "/usr/lib/pkcs11/libbit4ipki.so";

		public PKCS11RegistryKeys(bool writeable) : base(writeable)
		{
		}

		public string[] GetDriverPaths()
		{
			// A missing value yields the two default paths. A stored empty string yields an array
			// holding one empty entry, not an empty array.
			return Convert.ToString(mRegistryKey.GetValue(REG_KEY_DRIVER_PATHS, DEFAULT_DRIVER_PATHS)).Split('|');
		}

		public void SetDriverPaths(IEnumerable<string> paths)
		{
			var sb = new StringBuilder();
			// The trailing separator is removed after the loop, and an empty sequence stores "".
			paths.Each(path =>
			{
				sb.Append(path);
				sb.Append('|');
			});
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			mRegistryKey.SetValue(REG_KEY_DRIVER_PATHS, sb.ToString(), Microsoft.Win32.RegistryValueKind.String);
		}
	}
}

/*
 * Reads and writes the drive-scan settings through mRegistryKey, which comes from
 * RegistryConfiguration. The directory list is kept as one string value joined by '|'. Frequency,
 * weekday and time of day are kept as DWORDs: frequency as a fixed code 0, 1 or 2, the weekday as
 * its DayOfWeek number, and the time as seconds since midnight. When a value is missing, reads
 * fall back to Never, Monday and 12:00.
 */
using Dalbetec.Common.Collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public class DriveScanRegistryKeys : RegistryConfiguration
	{
		public const string REG_KEY_DIRECTORIES = "DriveScanDirs";
		public const char PATH_SEPARATOR = '|';

		public const string REG_KEY_FREQUENCY = "DriveScanFrequency";
		public const string REG_KEY_DAY = "DriveScanDay";
		public const string REG_KEY_TIME = "DriveScanTime";

		public DriveScanRegistryKeys(bool writeable) : base(writeable)
		{
		}

		public string[] GetDirectories()
		{
			// A missing value becomes "" through Convert.ToString(null), and splitting that gives
			// one empty element, which is returned as an empty array. "C:\A|D:\" gives two
			// entries.
			string[] dirs = Convert.ToString(mRegistryKey.GetValue(REG_KEY_DIRECTORIES)).Split(PATH_SEPARATOR);
			if (dirs.Length == 1 && String.IsNullOrEmpty(dirs[0]))
				return new string[0];
			return dirs;
		}

		public void SetDirectories(IEnumerable<string> paths)
		{
			var sb = new StringBuilder();
			// Each path is followed by the separator and the trailing one is then removed, so
			// ["C:\A", "D:\"] becomes "C:\A|D:\". An empty sequence writes "", which
			// GetDirectories reads back as an empty array.
			paths.Each(path =>
			{
				sb.Append(path);
				sb.Append(PATH_SEPARATOR);
			});
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			mRegistryKey.SetValue(REG_KEY_DIRECTORIES, sb.ToString(), Microsoft.Win32.RegistryValueKind.String);
		}

		public ScheduleFrequency ScheduleFrequency
		{
			get
			{
				// The fallback for a missing value is Never's code, 0.
				return Int2DriveScanFrequency(Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_FREQUENCY,
					DriveScanFrequency2Int(ScheduleFrequency.Never))));
			}
			set
			{
				mRegistryKey.SetValue(REG_KEY_FREQUENCY, DriveScanFrequency2Int(value), Microsoft.Win32.RegistryValueKind.DWord);
			}
		}

		public DayOfWeek ScheduleDay
		{
			get
			{
				// The stored DWORD comes back as a boxed int and is unboxed straight to DayOfWeek,
				// where Sunday is 0 and Monday 1.
				return (DayOfWeek)mRegistryKey.GetValue(REG_KEY_DAY, (int)DayOfWeek.Monday);
			}
			set
			{
				mRegistryKey.SetValue(REG_KEY_DAY, (int)value, Microsoft.Win32.RegistryValueKind.DWord);
			}
		}

		public TimeSpan ScheduleTime
		{
			get
			{
				// The fallback is 43200 seconds (12:00); a stored 30600 becomes 08:30.
				return new TimeSpan(0, 0, (int)mRegistryKey.GetValue(REG_KEY_TIME, (int)new TimeSpan(12, 0, 0).TotalSeconds));
			}
			set
			{
				// Fractions of a second are truncated when the value is stored.
				mRegistryKey.SetValue(REG_KEY_TIME, (int)value.TotalSeconds, Microsoft.Win32.RegistryValueKind.DWord);
			}
		}

		/// <summary>
		/// Codes other than 0, 1 and 2 read as Never.
		/// </summary>
		private ScheduleFrequency Int2DriveScanFrequency(int i)
		{
			switch (i)
			{
				case 0:
					return ScheduleFrequency.Never;
				case 1:
					return ScheduleFrequency.Daily;
				case 2:
					return ScheduleFrequency.Weekly;
			}

			return ScheduleFrequency.Never;
		}

		/// <summary>
		/// The stored codes are fixed here rather than taken from the enum's values; an unlisted
		/// value stores 0.
		/// </summary>
		private int DriveScanFrequency2Int(ScheduleFrequency frequency)
		{
			switch (frequency)
			{
				case ScheduleFrequency.Never:
					return 0;
				case ScheduleFrequency.Daily:
					return 1;
				case ScheduleFrequency.Weekly:
					return 2;
			}
			return 0;
		}
	}
}

/*
 * Writes a byte buffer to a new, randomly named file in the application's temporary folder,
 * choosing its extension from the registry's MIME database. The file is released through Dispose
 * or the finalizer.
 */
using System;
using System.IO;
using Dalbetec.IO;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared
{
	public class TempFileFromMimeType
	{
		private TempFile mTempFile = null;
		private string extension = null;

		public TempFileFromMimeType(byte[] data, string mimeType)
		{
			if(string.IsNullOrEmpty(mimeType))
			{
				mimeType = "application/octet-stream";
			}

			TempFileManager tempFileManager = new TempFileManager(Folders.TempDirectory.FullName);
			extension = GetDefaultExtension(mimeType);
			mTempFile = new TempFile(tempFileManager.NewRandomFile("preview-", extension));
			if(data != null)
			{
				File.WriteAllBytes(Path, data);
			}
		}

		private string GetDefaultExtension(string mimeType)
		{
			// A type registered with an Extension value gets that value, while an unregistered
			// type yields an empty extension.
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mimeType, false);
			object obj = regKey == null ? null : regKey.GetValue("Extension", null);
			if (obj == null)
			{
				return string.Empty;
			}
			return obj.ToString();
		}

		public string Path
		{
			get
			{
				return mTempFile.Path;
			}
		}

		public string Extension
		{
			get { return extension; }
		}

		~TempFileFromMimeType()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}

			// Nulling the field makes repeated Dispose calls do nothing, and errors while
			// releasing are swallowed.
			if (mTempFile != null)
			{
				try
				{
					mTempFile.Dispose();
				}
				catch { }
				
				mTempFile = null;
			}
		}
	}
}

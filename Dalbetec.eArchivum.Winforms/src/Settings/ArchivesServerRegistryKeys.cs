/*
 * Gives typed access to the connection settings kept in the per-user registry key that
 * RegistryConfiguration opens: upload and server URLs, certificate update address, timeout switch
 * and length, buffer size, and the upload certificate. Every getter falls back to a built-in
 * default when the value is absent. The certificate is stored only as issuer and serial bytes and
 * is looked up again on read. Dispose closes the shared key, so instances are used in using
 * blocks.
 */
using System;

using log4net;
using Dalbetec.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    public class ArchivesServerRegistryKeys : RegistryConfiguration
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(ArchivesServerRegistryKeys));

		#region Constants

		public const string REG_KEY_UPLOAD_URL = "FenlevelArchivesUploadUrl";
		public const string REG_KEY_SERVER_URL = "FenlevelArchivesServerUrl";
		public const string REG_KEY_CERT_UPDATE_URL = "CertUpdateUrl";
		
		public const string REG_KEY_CERT_ISSUER = "UploadCertIssuer";
		public const string REG_KEY_CERT_SERIAL = "UploadCertSerial";

		public const string REG_KEY_DISABLE_TIMEOUT = "UploadDisableTimeout";
		public const string REG_KEY_TIMEOUT = "UploadTimeout";
		public const string REG_KEY_BUFFER_SIZE = "UploadBufferSize";
		#endregion

		/// <summary>
		/// Setters need writeable set to true, unless the base constructor had to create the key,
		/// which opens it writable anyway.
		/// </summary>
		public ArchivesServerRegistryKeys(bool writeable)
            : base(writeable)
        {
			log.DebugFormat("Opening registry writable={0}", writeable);
        }

        public string UploadUrl
        {
			// The defaults here must pass UploadSettings.CheckFenlevelURL, otherwise a fresh install
			// cannot save its settings unchanged.
			get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_UPLOAD_URL, "https://upload.archive-service.example/submit")); }
            set { mRegistryKey.SetValue(REG_KEY_UPLOAD_URL, value, RegistryValueKind.String); }
        }

        public string ServerUrl
        {
			get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_SERVER_URL, "https://archive.archive-service.example")); }
            set { mRegistryKey.SetValue(REG_KEY_SERVER_URL, value, RegistryValueKind.String); }
        }

		/// <summary>
		/// The Uri constructor throws if the stored string is not an absolute address. When nothing
		/// is stored, Program.CERT_UPDATE_URI is used.
		/// </summary>
		public Uri CertUpdateUri
		{
			// No settings page edits it; the certificate list is read from under this address.
			get { return new Uri(Convert.ToString(mRegistryKey.GetValue(REG_KEY_CERT_UPDATE_URL, Program.CERT_UPDATE_URI.ToString()))); }
		}

		public bool DisableTimeout
		{
			// The value is stored as a DWORD, and Convert.ToBoolean turns 0 into false and any
			// other number into true.
			get { return Convert.ToBoolean(mRegistryKey.GetValue(REG_KEY_DISABLE_TIMEOUT, false)); }
			set { mRegistryKey.SetValue(REG_KEY_DISABLE_TIMEOUT, value, RegistryValueKind.DWord); }
		}
		public int Timeout
		{
			// Defaults to 600 when absent. The settings page only edits values in the range 1 to
			// 1000000.
			get { return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_TIMEOUT, 600)); }
			set { mRegistryKey.SetValue(REG_KEY_TIMEOUT, value, RegistryValueKind.DWord); }
		}
		public int BufferSize
		{
			// Defaults to 256. UploadSettings neither shows nor writes this value.
			get { return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_BUFFER_SIZE, 256)); }
			set { mRegistryKey.SetValue(REG_KEY_BUFFER_SIZE, value, RegistryValueKind.DWord); }
		}

		/// <summary>
		/// Returns null when either stored value is missing; otherwise the result comes from a
		/// lookup in the user's personal store.
		/// </summary>
		public X509Certificate2 GetCertificate()
		{
			return LoadCertificateInfo(REG_KEY_CERT_ISSUER, REG_KEY_CERT_SERIAL);
		}

		/// <summary>
		/// Passing null deletes both values instead of writing empty ones.
		/// </summary>
		public void SetCertificate(X509Certificate2 cert)
		{
			SaveCertificateInfo(cert, REG_KEY_CERT_ISSUER, REG_KEY_CERT_SERIAL);
		}
	}
}

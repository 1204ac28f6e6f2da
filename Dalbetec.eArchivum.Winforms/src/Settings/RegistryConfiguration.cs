/*
 * Base class for the registry settings classes. Each instance opens the fixed per-user key once
 * and keeps it in mRegistryKey. Subclasses read and write through that key until Dispose closes
 * it. Certificates are persisted as the issuer's raw name bytes and the serial number bytes, and
 * are resolved again against the current user's personal store.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.Windows.Forms;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public class RegistryConfiguration : IDisposable
	{

		private readonly static ILog log = LogManager.GetLogger(typeof(RegistryConfiguration));

		#region Constants
	    public const string REGISTRY_KEY = @"SOFTWARE\Dalbetec\e-Archivum\1.0";
		#endregion

		protected RegistryKey mRegistryKey;

        public RegistryConfiguration(bool writable)
		{
            // OpenSubKey returns null when the key does not exist yet. CreateSubKey then makes it
            // and opens it writable, whatever was requested.
            mRegistryKey = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, writable);
			if (mRegistryKey == null)
			{
                mRegistryKey = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY);
			}
        }

		public byte[] GetByteValue(string regKey)
		{
            // The as cast gives null both when the value is absent and when it is stored with a
            // non-binary type.
            return mRegistryKey.GetValue(regKey) as byte[];
		}

        public void SetByteValue(string regKey, byte[] value)
        {
            mRegistryKey.SetValue(regKey, value, RegistryValueKind.Binary);
        }

		#region Certificate Properties

        protected X509Certificate2 LoadCertificateInfo(string regKeyIssuer, string regKeySerial)
        {
            byte[] issuer = GetByteValue(regKeyIssuer);
            byte[] serial = GetByteValue(regKeySerial);

            // One value without the other is treated the same as no certificate.
            if (issuer == null || serial == null)
                return null;

            // OpenExistingOnly prevents the personal store from being created when it does not
            // exist.
            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(StoreName.My, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, Dalbetec.Windows.Forms.PasswordProvider.Instance))
            {
                return store.Find(issuer, serial);
            }
        }

        protected void SaveCertificateInfo(X509Certificate2 cert, string regKeyIssuer, string regKeySerial)
        {
            if (cert == null)
            {
                // Passing false means a missing value is ignored instead of raising an exception.
                mRegistryKey.DeleteValue(regKeyIssuer, false);
                mRegistryKey.DeleteValue(regKeySerial, false);
            }
            else
            {
				SetByteValue(regKeyIssuer, cert.IssuerName.RawData);
                // The serial is saved in the byte order GetSerialNumber returns, and
                // LoadCertificateInfo passes those same bytes to store.Find.
                SetByteValue(regKeySerial, cert.GetSerialNumber());
            }
        }
        
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// After Close, any property accessor on this instance fails, because the RegistryKey
			// is disposed.
			mRegistryKey.Close();
		}

		#endregion
	}
}

/*
 * Opens a certificate store through a platform-specific implementation chosen from
 * Environment.OSVersion.Platform.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.OperatingSystem.UNIX.Security.Cryptography.X509;
using Dalbetec.OperatingSystem.Win32.Security.Cryptography.X509;
using Dalbetec.Security;

namespace Dalbetec.OperatingSystem.Security.Cryptography.X509
{
    public static class X509Store
    {
        /// <summary>
        /// Shared by every caller and passed to the store only on Unix, so it must be filled before
        /// Open is called. The Windows store ignores it, as it also ignores the password provider.
        /// </summary>
        public static List<string> PKCS11LibPaths = new List<string>();

        public static IX509Store Open(StoreName storeName, StoreLocation storeLocation, OpenFlags openFlags, IPasswordProvider passwordProvier)
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT:
                    {
                        return new Win32X509Store(storeName, storeLocation, openFlags);
                    }
                case PlatformID.Unix:
                    {
                        return new UNIXX509Store(storeName, storeLocation, openFlags, PKCS11LibPaths, passwordProvier);
                    }

                // Any platform other than Win32NT and Unix gets the Windows store.
                default:
                    {
                        return new Win32X509Store(storeName, storeLocation, openFlags);
                    }
            }

        }

    }
}

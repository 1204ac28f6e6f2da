using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.OperatingSystem.Win32.Security.Cryptography.X509;
using Dalbetec.Security;

namespace Dalbetec.OperatingSystem.UNIX.Security.Cryptography.X509
{
    /// <summary>
    /// Opens Mono's own file-based certificate store for the UNIX store. Mono keeps the private
    /// keys of that store unprotected, so the password provider is not asked, and it has no
    /// PKCS#11 module loader, so the PKCS#11 library paths add no certificates. Windows always has
    /// the standard stores; Mono makes a store's folder only when it is first opened for writing,
    /// so OpenExistingOnly is not passed on.
    /// </summary>
    internal static class MonoSecurityAsm
    {
        public static IX509Store CreateX509Store(StoreName storeName, StoreLocation storeLocation, OpenFlags openFlags,
            IEnumerable<string> pkcs11LibPaths, IPasswordProvider passwordProvider)
        {
            // The framework's X509Store is Mono's store on this platform.
            return new Win32X509Store(storeName, storeLocation, openFlags & ~OpenFlags.OpenExistingOnly);
        }
    }
}

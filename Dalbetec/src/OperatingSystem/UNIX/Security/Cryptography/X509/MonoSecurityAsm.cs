using System;
using System.Collections.Generic;
using System.Security.Cryptography;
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
            return new MonoX509Store(storeName, storeLocation, openFlags & ~OpenFlags.OpenExistingOnly);
        }

        /// <summary>
        /// Mono's store gives a certificate back with the key pair kept under the hex of its
        /// Mono.Security hash, but its Add writes the certificate alone: the key goes there too,
        /// as on Windows the key stays with the certificate it came with.
        /// </summary>
        private class MonoX509Store : Win32X509Store
        {
            public MonoX509Store(StoreName storeName, StoreLocation storeLocation, OpenFlags openFlags)
                : base(storeName, storeLocation, openFlags)
            {
            }

            public override void Add(X509Certificate2 certificate)
            {
                base.Add(certificate);
                RSA key = certificate.HasPrivateKey ? certificate.PrivateKey as RSA : null;
                if (key == null)
                {
                    return;
                }
                Type monoCertificateType = Type.GetType("Mono.Security.X509.X509Certificate, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
                byte[] hash = (byte[])monoCertificateType.GetProperty("Hash").GetValue(Activator.CreateInstance(monoCertificateType, certificate.RawData));
                using (RSACryptoServiceProvider stored = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = BitConverter.ToString(hash).Replace("-", "") }))
                {
                    stored.ImportParameters(key.ExportParameters(true));
                    stored.PersistKeyInCsp = true;
                }
            }
        }
    }
}

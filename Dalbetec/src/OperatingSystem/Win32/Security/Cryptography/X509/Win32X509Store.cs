/*
 * Wraps one framework X509Store behind IX509Store. The store is opened with the given flags in the
 * constructor and closed by Dispose. Find returns the first certificate whose Match accepts the
 * issuer and serial, or null, and FindAll gathers every certificate the predicate accepts into a
 * new collection. Add and Remove pass straight to the store, so they need it opened with write
 * access.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;

namespace Dalbetec.OperatingSystem.Win32.Security.Cryptography.X509
{
    /// <summary>
    /// The system certificate store opened through the framework's X509Store (crypt32 on Windows,
    /// Mono's own file store elsewhere).
    /// </summary>
    public class Win32X509Store : IX509Store
    {
        private System.Security.Cryptography.X509Certificates.X509Store mStore;

        public Win32X509Store(StoreName storeName, StoreLocation storeLocation, OpenFlags openFlags)
        {
            // If Open throws, the exception leaves the constructor and there is no instance to
            // dispose.
            this.mStore = new System.Security.Cryptography.X509Certificates.X509Store(storeName, storeLocation);
            this.mStore.Open(openFlags);
        }

        public X509Certificate2Collection Certificates
        {
            // Each read returns a new collection holding the store's certificates at that moment.
            get { return this.mStore.Certificates; }
        }

        public X509Certificate2 Find(byte[] issuer, byte[] serial)
        {
            foreach (X509Certificate2 certificate in this.mStore.Certificates)
            {
                if (certificate.Match(issuer, serial))
                    return certificate;
            }
            return null;
        }

        public X509Certificate2Collection FindAll(Predicate<X509Certificate2> predicate)
        {
            X509Certificate2Collection result = new X509Certificate2Collection();
            foreach (X509Certificate2 certificate in this.mStore.Certificates)
            {
                if (predicate(certificate))
                    result.Add(certificate);
            }
            return result;
        }

        /// <summary>
        /// Only Add is virtual, so a subclass can change how certificates are added but not how
        /// they are removed.
        /// </summary>
        public virtual void Add(X509Certificate2 certificate)
        {
            this.mStore.Add(certificate);
        }

        public void Remove(X509Certificate2 certificate)
        {
            this.mStore.Remove(certificate);
        }

        public void Dispose()
        {
            this.mStore.Close();
        }
    }
}

/*
 * Adapts an IX509Store built by MonoSecurityAsm.CreateX509Store. Every member forwards to that
 * single inner store, which is created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Security;

namespace Dalbetec.OperatingSystem.UNIX.Security.Cryptography.X509
{
    public class UNIXX509Store : IX509Store
    {
        private IX509Store mInstance;

        public UNIXX509Store(StoreName storeName, StoreLocation storeLocation, OpenFlags openFlags, IEnumerable<string> pkcs11LibPaths, IPasswordProvider passwordProvider)
        {
            // The inner store is created at once, so an exception from the factory comes out of
            // this constructor and no instance is made.
            this.mInstance = MonoSecurityAsm.CreateX509Store(storeName, storeLocation, openFlags, pkcs11LibPaths,
                passwordProvider);
        }

        #region IX509Store Members

        public X509Certificate2Collection Certificates
        {
            get { return this.mInstance.Certificates; }
        }

        public X509Certificate2 Find(byte[] issuer, byte[] serial)
        {
            return this.mInstance.Find(issuer, serial);
        }

        public void Add(X509Certificate2 certificate)
        {
            this.mInstance.Add(certificate);
        }

        public void Remove(X509Certificate2 certificate)
        {
            this.mInstance.Remove(certificate);
        }

        /// <summary>
        /// Releases the inner store, but the wrapper keeps its reference, so later calls still
        /// reach the disposed store.
        /// </summary>
        public void Dispose()
        {
            this.mInstance.Dispose();
        }

        /// <summary>
        /// The predicate is handed to the inner store unchanged, and that store decides how to
        /// apply it.
        /// </summary>
        public X509Certificate2Collection FindAll(Predicate<X509Certificate2> predicate)
        {
            return this.mInstance.FindAll(predicate);
        }

        #endregion
    }
}

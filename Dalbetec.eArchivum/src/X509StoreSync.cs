using System;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.IO;
using log4net;
using Dalbetec.Security;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;

namespace Dalbetec.eArchivum
{
    /// <summary>
    /// Ochestrator class for multiple certivicates into Windows certificate store(s).
    /// </summary>
    public class X509StoreSync
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(X509StoreSync));

        /// <summary>
        /// Messagebox-ot dob, hogyha a tarolo adott certifikatumat nem talalja, azaz hozza akarja adni.
        /// </summary>
        /// <param name="cert">Adott certifikatum.</param>
        /// <param name="storeName">Tarolo neve.</param>
        /// <param name="storeLocation">Tarolo tipusa.</param>
        /// <param name="cancel">Adott certifikatum hozzaadasa.</param>
        public delegate void AddingCertificateHandler(X509Certificate2 cert, StoreName storeName, StoreLocation storeLocation, ref bool cancel);

        public event AddingCertificateHandler AddingCertificate;

        /// <summary>
        /// Sync certificates to one given windows certificate store.
        /// If a certificate is not exists, than it is added to the
        /// store (if the client agrees with messagebox).
        /// </summary>
        /// <param name="storeName"></param>
        /// <param name="storeLocation"></param>
        /// <param name="certs"></param>
        public void Sync(StoreName storeName, StoreLocation storeLocation, IEnumerable<FileInfo> certs)
        {
            // The store is opened read-write once and disposed after all files have been
            // processed.
            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(storeName, storeLocation, OpenFlags.ReadWrite, null))
            {
                foreach (FileInfo certfile in certs)
                {
                    try
                    {
                        // A file that cannot be parsed, or a failed Add, is logged and skipped so
                        // the remaining files are still processed.
                        X509Certificate2 cert = new X509Certificate2(certfile.FullName);

                        // Presence is decided by thumbprint only; a certificate already in the
                        // store is never re-added and raises no event.
                        if (store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
                        {
                            bool cancel = false;
                            this.OnAddingCertificate(cert, storeName, storeLocation, ref cancel);
                            if (!cancel)
                            {
                                store.Add(cert);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warn(String.Format("Unable to parse certificate file {0}", certfile), e);
                    }
                }
            }
        }

        /// <summary>
        /// Sends notifications to the event subscribers.
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="storeName"></param>
        /// <param name="storeLocation"></param>
        /// <param name="cancel"></param>
        protected void OnAddingCertificate(X509Certificate2 cert, StoreName storeName, StoreLocation storeLocation, ref bool cancel)
        {
            // With no subscribers cancel stays false, so every missing certificate is added
            // without asking.
            if (AddingCertificate != null)
            {
                AddingCertificate(cert, storeName, storeLocation, ref cancel);
            }
        }
    }
}

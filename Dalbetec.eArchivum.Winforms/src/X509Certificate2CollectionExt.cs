/*
 * Extension methods that filter a certificate collection by its key usage extensions, to pick
 * authentication or encryption certificates. Each method builds and returns a new collection and
 * leaves the input collection unchanged. A certificate without a key usage extension is never
 * selected by either method. Debug output is built only when debug logging is enabled, so the OID
 * lists cost nothing otherwise.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    public static class X509Certificate2CollectionExt
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(X509Certificate2CollectionExt));
        /// <summary>
        /// These are the only key usage bits an authentication certificate may carry; any other
        /// bit, for example NonRepudiation, disqualifies it.
        /// </summary>
        private static readonly X509KeyUsageFlags mask = X509KeyUsageFlags.KeyAgreement | X509KeyUsageFlags.DigitalSignature;
        /// <summary>
        /// Compared as an exact string against the value of each enhanced key usage OID.
        /// </summary>
        private static readonly string clientAuth = "1.3.6.1.5.5.7.3.2";

        /// <summary>
        /// Flags are gathered over all extensions of a certificate, so extension order does not
        /// matter. A certificate is kept when it has DigitalSignature plus either the client-auth
        /// usage or KeyAgreement. DigitalSignature with the client-auth usage is kept, and so is
        /// DigitalSignature|KeyAgreement without it. DigitalSignature|NonRepudiation is dropped
        /// even with client-auth, as is KeyAgreement without DigitalSignature.
        /// </summary>
        public static X509Certificate2Collection FindAuthenticationCertificates(this X509Certificate2Collection collection)
        {
            X509Certificate2Collection certCollection = new X509Certificate2Collection();
            foreach (X509Certificate2 cert in collection)
            {
                bool digitalSignature = false;
                bool keyAgreement = false;
                bool clientCertificate = false;
                foreach (X509Extension extension in cert.Extensions)
                {
                    X509EnhancedKeyUsageExtension ext = extension as X509EnhancedKeyUsageExtension;
                    if (ext != null)
                    {
                        OidCollection eku = ext.EnhancedKeyUsages; //an enhanced key usage is a more detailed specification of the key usage extension.

                        if (log.IsDebugEnabled)
                        {
                            List<string> oids = new List<string>();
                            foreach (Oid o in eku)
                            {
                                oids.Add(o.FriendlyName + "(" + o.Value + ")");
                            }
                            log.DebugFormat("Certificate {0}, Ext key usages: {1}", cert.Subject, String.Join(" ", oids.ToArray()));
                        }

                        foreach (Oid oid in eku)
                        {
                            if (oid.Value == clientAuth)
                            {
                                //the certificate-user may use the public key
                                //for TLS WWW client authentication
                                clientCertificate = true;
                            }
                        }
                    }

                    X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                    if (keyUsage != null)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Certificate {0} key usages: {1}", cert.Subject, keyUsage.KeyUsages);
                        }
                        // Clearing the allowed bits leaves zero only when no other bit is set. An
                        // extension with no bits at all also passes this test but sets neither
                        // flag.
                        if ((keyUsage.KeyUsages & ~mask) == 0)
                        {
                            if ((keyUsage.KeyUsages & X509KeyUsageFlags.DigitalSignature) == X509KeyUsageFlags.DigitalSignature)
                            {
                                //the digital signature may be used
                                //for verifying digital signatures used in providing entity authentication and data-origin authentication with integrity
                                digitalSignature = true;
                            }
                            if ((keyUsage.KeyUsages & X509KeyUsageFlags.KeyAgreement) == X509KeyUsageFlags.KeyAgreement)
                            {
                                //the key may be used as public key in key agreement
                                keyAgreement = true;
                            }
                        }

                    }
                }
                if (digitalSignature && (clientCertificate || keyAgreement))
                {
                    certCollection.Add(cert);
                    log.DebugFormat("Certificate added {0}", cert.Subject);
                }
            }
            return certCollection;
        }

        /// <summary>
        /// A certificate is kept when any of its key usage extensions has DataEncipherment,
        /// KeyEncipherment or DecipherOnly; enhanced key usages are not consulted.
        /// </summary>
        public static X509Certificate2Collection FindEncryptorCertificates(this X509Certificate2Collection collection)
        {
            X509Certificate2Collection certCollection = new X509Certificate2Collection();
            foreach (X509Certificate2 cert in collection)
            {
                foreach (X509Extension extension in cert.Extensions)
                {
                    X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                    if (keyUsage != null)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Certificate {0} key usages: {1}", cert.Subject, keyUsage.KeyUsages);
                        }
                        if ((keyUsage.KeyUsages & X509KeyUsageFlags.DataEncipherment) == X509KeyUsageFlags.DataEncipherment ||
                            (keyUsage.KeyUsages & X509KeyUsageFlags.DecipherOnly) == X509KeyUsageFlags.DecipherOnly ||
                            (keyUsage.KeyUsages & X509KeyUsageFlags.KeyEncipherment) == X509KeyUsageFlags.KeyEncipherment)
                        {
                            certCollection.Add(cert);
                            log.DebugFormat("Certificate added {0}", cert.Subject);
                            // Stops scanning this certificate's extensions, so the certificate is
                            // added only once even if another key usage extension would match.
                            break;
                        }
                    }
                }
            }
            return certCollection;
        }
    }
}

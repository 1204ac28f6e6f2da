/*
 * Static helpers used by the XML acknowledgement parsers. ParseHashAlgorithmName maps a
 * digest-method URI to a HashAlgorithms value. CheckSignature builds the signer certificate's
 * chain without needing the root in the machine store. It accepts the signature only if the
 * chain's last element has a listed thumbprint and the signer subject's SERIALNUMBER equals
 * ARCHIVES_SIGNER_SERIAL. CheckSignature reports every failure as false rather than throwing.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using log4net;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Hasznos XML Security alapú műveletek.
    /// </summary>
    public static class XSignUtils
    {
        /// <summary>
        /// ParseHashAlgorithmName compares these by exact string equality, so any difference in
        /// case or whitespace is rejected.
        /// </summary>
        public const String SHA1_URL_NAME = "http://www.w3.org/2000/09/xmldsig#sha1";
        public const String SHA256_URL_NAME = "http://www.w3.org/2001/04/xmlenc#sha256";
        public const String ARCHIVES_SIGNER_SERIAL = "1.3.6.1.4.1.21528.2.3.2.76";
        /// <summary>
        /// Lower-case hex thumbprints. CheckSignature lower-cases the certificate thumbprint before
        /// looking it up here.
        /// </summary>
        public static readonly String[] DALBETEC_ROOT_FINGERPRINTS = { "89df74fe5cf40f4a80f9e3377d54da91e101318e", "a65cb4733d94a5c865a864647c2c01272c89b143", "2388c9d371cc9e963dff7d3ca7cefcd625ec190d" };
        private static readonly ILog log = LogManager.GetLogger(typeof(XSignUtils));

        #region Public methods

        /// <summary>
        /// Egy hash algoritmus URI-ját megadva visszatér annak algoritmus típusával (pl.: <see cref="HashAlgorithms.SHA1"/>, <see cref="HashAlgorithms.SHA256"/>)
        /// </summary>
        /// <param name="uri">Az URL</param>
        /// <returns><see cref="HashAlgorithms.SHA1"/> ha SHA-1, <see cref="HashAlgorithms.SHA256"/> ha SHA-256; egyébként kivételt dob.</returns>
        public static HashAlgorithms ParseHashAlgorithmName(String uri)
        {
            if (uri == SHA1_URL_NAME)
            {
                return HashAlgorithms.SHA1;
            }
            else if (uri == SHA256_URL_NAME)
            {
                return HashAlgorithms.SHA256;
            }
            else
            {
                // Throws rather than returning a default value, so a caller such as
                // ForeignDossierAckParser aborts on an unsupported digest.
                throw new UnknownHashAlgorithmException("Unkown hash algorithm: " + uri, uri);
            }
        }

        /// <summary>
        /// Ellenőrzi, hogy az aláírás az archívum aláíró tanúsítványától származik-e.
        /// </summary>
        /// <param name="signature">Az aláírás</param>
        /// <returns>Érvényes-e az aláírás.</returns>
        public static Boolean CheckSignature(ISignatureBase signature)
        {
            try
            {
                log.DebugFormat("Checking signature: {0}", signature.SignerDN);
                X509Certificate2 cert = signature.GetCertificate();
                log.DebugFormat("Building certificate chain for certificate: {0}", cert.Subject);

                X509Chain chain = new X509Chain();
                //a gyökértanúsítványt az ujjlenyomata alapján azonosítjuk, ezért nem kell a gép tanúsítványtárában lennie
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                // With an unknown root allowed, Build can still fail for other chain problems. The
                // chain statuses are logged only at debug level before the method returns false.
                if (!chain.Build(cert))
                {
                    if (log.IsDebugEnabled)
                    {
                        foreach (X509ChainStatus status in chain.ChainStatus)
                        {
                            log.DebugFormat("Chain status: {0} {1}", status.Status, status.StatusInformation);
                        }
                    }
                    return false;
                }
                var chainElements = chain.ChainElements;
                if (log.IsDebugEnabled)
                {
                    var chainEnumerator = chainElements.GetEnumerator();
                    while (chainEnumerator.MoveNext())
                    {
                        var element = chainEnumerator.Current;
                        log.DebugFormat("Chain elemet: {0}", element.Certificate.Subject);
                    }
                }
                //utolsó átment certificate:
                if (Array.IndexOf(DALBETEC_ROOT_FINGERPRINTS, chainElements[chainElements.Count - 1].Certificate.Thumbprint.ToLower()) > -1)
                {
                    //hányadik signing certificate
                    var x509Subject = cert.SubjectName.Name;
                    // 13 is the length of "SERIALNUMBER=". Example: for "CN=Signer,
                    // SERIALNUMBER=abc, O=X", start points at the S and end at the comma after
                    // abc, so the substring is "abc". When SERIALNUMBER is the last attribute
                    // there is no comma, and end becomes the string length.
                    var start = x509Subject.IndexOf("SERIALNUMBER=");
                    var end = x509Subject.IndexOf(",", start + 13);
                    if (start >= 0 && end < 0)
                    {
                        end = x509Subject.Length;
                    }
                    var serialNumber = x509Subject.Substring(start + 13, end - start - 13);
                    // Exact string comparison: a signer from a listed root with any other serial
                    // is logged and rejected.
                    if (serialNumber == ARCHIVES_SIGNER_SERIAL)
                    {
                        return true;
                    }
                    else
                    {
                        log.DebugFormat("Serial {0} is not the Fenlevel Archives signer certificate's serial", serialNumber);
                    }
                }
            }
            #region Hibakezelés
            catch (Exception ex)
            {
                // Any exception, including one raised by a null signature or certificate, is
                // logged, and the method falls through to return false.
                log.Error(String.Format("Error while checking signature!"), ex);
            }
            #endregion
            return false;
        }

        #endregion
    }
}

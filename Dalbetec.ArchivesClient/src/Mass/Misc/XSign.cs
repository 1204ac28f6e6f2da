/*
 * Wraps one XSignSession to validate e-dossiers, save the encrypted document held in a dossier
 * received from the archive, choose the decryption certificate, and parse and check
 * acknowledgements. The session is shared state: ValidateFile, ConvertToEncoding and
 * SetDecryptorCert change its output encoding, locale, trusted-certificate validity checking and
 * private decryption key, and leave them changed for later calls. SaveDoc sets up the decryptor
 * from the document's recipients, saves the document and compares its hash, re-encoding the file
 * in place until the hash matches. Certificates with their PINs are cached for the lifetime of the
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ET3;
using Dalbetec.XSign4Net.ES3;
using log4net;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using Dalbetec.ArchivesClient.CertificateManagement;
using System.Security;
using Dalbetec.Security.Cryptography;
using Dalbetec.ArchivesClient.Mass.Validation;
using Dalbetec.ArchivesClient.Metadata.Mireg;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.XSign4Net.XML;
using Acknowledgement = Dalbetec.ArchivesClient.AcknowledgementParsing.Acknowledgement;
using CertificateNotFoundException = Dalbetec.ArchivesClient.CertificateManagement.CertificateNotFoundException;

namespace Dalbetec.ArchivesClient.Mass.Misc
{
    public class XSign : IFileValidator, IDocumentExporter, Dalbetec.ArchivesClient.CertificateManagement.IDecryptorCertManager, IAcknowledgementParser, IAcknowledgementValidator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(XSign));

        /// <summary>
        /// Maximum character lengths that CheckMetaData enforces on the dossier title and on the
        /// parsed metadata fields.
        /// </summary>
        public const int KATDCTITLE = 256;
        public const int KATDCSUBJECT = 1024;
        public const int KATDCTYPE = 256;
        public const int KATDCLANGUAGE = 128;
        public const int KATDCCOVERAGE = 256;
        public const int KATDCCREATOR = 256;
        public const int KATDCCONTRIBUTOR = 256;
        public const int KATDCDESCRIPTION = 256;
        public const int KATDCFORMAT = 256;
        public const int KATDCPUBLISHER = 256;
        public const int KATDCRELATION = 512;
        public const int KATDCRIGHTS = 4000;
        public const int KATDCSOURCE = 4000;
        public const int KATDCIDENTIFIER = 256;

        private XSignSession mXSignSession;
        /// <summary>
        /// Fingerprint of the certificate last configured as decryptor, or null before the first
        /// one. It lets SetDecryptorCert skip reconfiguring the session for a recipient that is
        /// already set.
        /// </summary>
        private string mCurrentDecryptorFp;
        /// <summary>
        /// Certificates with their PINs, keyed by fingerprint. Entries are added when a certificate
        /// is obtained through CertRequestedEvent and are never removed.
        /// </summary>
        private Dictionary<string, CertInfo> mPINCache;
        /// <summary>
        /// Encodings that SaveDoc tries, in this order, when the saved file's hash does not match.
        /// </summary>
        private List<EFileEncoding> mPossibleEncodings;
        private IAcknowledgementParser mDefaultAcknowledgementParser;

        public XSign(XSignSession xSignSession, DirectoryInfo workDirectory)
        {
            mXSignSession = xSignSession;

			mCurrentDecryptorFp = null;
			mPINCache = new Dictionary<string, CertInfo>();
            mPossibleEncodings = new List<EFileEncoding>();
            mPossibleEncodings.Add(new EFileEncoding(OutputEncoding.XS_ENCODING_UTF8, Locale.XS_DEFAULT));
            mPossibleEncodings.Add(new EFileEncoding(OutputEncoding.XS_ENCODING_LOCAL, Locale.XS_DEFAULT));
            mPossibleEncodings.Add(new EFileEncoding(OutputEncoding.XS_ENCODING_LOCAL, Locale.XS_HUN));

            // Registers one parser per acknowledgement extension; these are the same three
            // extensions that AcknowledgementEnumerator accepts.
            CompositeAckParser defaultAck = new CompositeAckParser();
            defaultAck.Add(".et3", new XSignAckParser(xSignSession, workDirectory));
            defaultAck.Add(".html", new HtmlAckParser());
            defaultAck.Add(".es3", new Es3AckParser(xSignSession, workDirectory));

            mDefaultAcknowledgementParser = defaultAck;
        }

		public XSignSession XSignSession {
			get { return mXSignSession; }
		}

        private void SetupXSign4Decrypt(ES3Document doc)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Searching for decryptor cert for document {0}", doc.Title);
            }

            // Every recipient certificate of the document is a candidate. SetDecryptorCert uses
            // whichever one is already set, cached or chosen through the event.
            List<X509Certificate2> decryptorCandidates = new List<X509Certificate2>(doc.GetRecipientCertificates().Count);

            foreach (AttachedCertificate attCert in doc.GetRecipientCertificates())
            {
                X509Certificate2 cert = new X509Certificate2(attCert.CertificateInDER);
                log.DebugFormat("Found recipient {0}", cert.Subject);
                decryptorCandidates.Add(cert);
            }

            SetDecryptorCert(decryptorCandidates);
        }

        private void SetDecryptorCert(CertInfo certInfo)
        {
            log.DebugFormat("Setting decryptor certificate: FingerPrint={0}", certInfo.FingerPrint);

            // The private key is located through the PKCS#11 provider by the certificate's SHA-1
            // fingerprint. It stays set on the session until another certificate is configured.
            mXSignSession.SetPrivateEncryptorKeyPKCS11v2(certInfo.PKCS11Provider, KeyRefType.CertificateSHA1Fingerprint, certInfo.FingerPrint,
                certInfo.CertUserPIN, null);

            mCurrentDecryptorFp = certInfo.FingerPrint;
            
            log.DebugFormat("Decryptor certificate set. FingerPrint={0}", certInfo.FingerPrint);
        }


        /// <summary>
        /// Output encoding plus locale for writing an e-dossier. Equality treats every UTF-8 value
        /// as equal whatever the locale, while local encodings also need the same locale.
        /// </summary>
        private struct EFileEncoding
        {
            public OutputEncoding mOutputEncoding;
            public Locale mLocale;

            public EFileEncoding(OutputEncoding outputEncoding, Locale locale)
            {
                mOutputEncoding = outputEncoding;
                mLocale = locale;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is EFileEncoding))
                {
                    return false;
                }
                else
                {
                    return this == (EFileEncoding)obj;
                }
            }

            public override int GetHashCode()
            {
                return (int)mOutputEncoding ^ (int)mLocale;
            }

            public static bool operator ==(EFileEncoding first, EFileEncoding second)
            {
                // For example, (UTF8, XS_HUN) == (UTF8, XS_DEFAULT) is true, but (LOCAL, XS_HUN)
                // == (LOCAL, XS_DEFAULT) is false.
                return ((first.mOutputEncoding == second.mOutputEncoding) && (first.mOutputEncoding == OutputEncoding.XS_ENCODING_UTF8)) ||
                       ((first.mOutputEncoding == second.mOutputEncoding) && (first.mLocale == second.mLocale));
            }

            public static bool operator !=(EFileEncoding first, EFileEncoding second)
            {
                return !(first == second);
            }

            public override string ToString()
            {
                // The locale is left out for UTF-8 because equality ignores it there.
                if (mOutputEncoding == OutputEncoding.XS_ENCODING_UTF8)
                {
                    return mOutputEncoding.ToString();
                }
                else
                {
                    return String.Format("{0}-{1}", mOutputEncoding.ToString(), mLocale.ToString());
                }
            }
        }

        /// <summary>
        /// Megállapítja az e-akta kódolását
        /// </summary>
        /// <param name="eFilePath">Az e-akta útvonala</param>
        /// <returns>Az e-akta kódolása</returns>
        private EFileEncoding GetEncodingOf(string eFilePath)
        {
            // Reads only the first node. If it is the XML declaration, its lower-cased encoding
            // attribute picks the value, and unknown names fall back to local encoding with the
            // default locale. If the file does not start with a declaration, the reader is closed
            // and BadArchivedEFileException is thrown.
            using (FileStream fs = new FileStream(eFilePath, FileMode.Open))
            {
                XmlTextReader r = new XmlTextReader(fs);
                r.WhitespaceHandling = WhitespaceHandling.Significant;
                r.Read();
                if (r.NodeType == XmlNodeType.XmlDeclaration)
                {
                    switch (r.GetAttribute("encoding").ToLower())
                    {
                        case "utf-8":
                            return new EFileEncoding(OutputEncoding.XS_ENCODING_UTF8, Locale.XS_DEFAULT);
                        case "iso-8859-2":
                            return new EFileEncoding(OutputEncoding.XS_ENCODING_LOCAL, Locale.XS_DEFAULT);
                        case "iso-8859-1":
                            return new EFileEncoding(OutputEncoding.XS_ENCODING_LOCAL, Locale.XS_HUN);
                        default:
                            return new EFileEncoding(OutputEncoding.XS_ENCODING_LOCAL, Locale.XS_DEFAULT);
                    }
                }
                r.Close();
            }
            throw new BadArchivedEFileException("A kititkosított e-akta karakter kódolása ismeretlen!");
        }

        private void ConvertToEncoding(EFileEncoding encoding, string sourcePath, string destinationPath)
        {
            // Encoding and locale are set on the shared session before opening and stay set after
            // the call.
            mXSignSession.SetOutputEncoding(encoding.mOutputEncoding);
            mXSignSession.SetLocale(encoding.mLocale);
            using (ES3Dossier dossier = mXSignSession.OpenDossier(sourcePath))
            {
                log.WarnFormat("Encoding conversion! file={0}; title={1}; newEncoding={2};", sourcePath, dossier.Title, encoding.ToString());
                dossier.Save(destinationPath);
            }
        }

        #region IFileValidator implemetation

        public void ValidateFile(FileMeta file)
        {
            using (ES3Dossier dossier = mXSignSession.OpenDossier(file.FileInfo.FullName))
            {
                string result;
                try
                {
                    try
                    {
                        // Validation always starts with UTF-8 output and the default locale,
                        // overriding whatever ConvertToEncoding left on the session.
                        mXSignSession.SetOutputEncoding(OutputEncoding.XS_ENCODING_UTF8);
                        mXSignSession.SetLocale(Locale.XS_DEFAULT);
                        mXSignSession.SetCheckTrustedCertValidity(true);
                        
                        result = dossier.Validate(true, false, false, false);
                    }
                    catch (XSignException ex)
                    {
                        // On an XSignException the dossier is validated again with
                        // trusted-certificate validity checking turned off, and the flag is left
                        // off for later calls.
                        log.WarnFormat("First attempt of validation is failed: {0}", ex);
                        mXSignSession.SetCheckTrustedCertValidity(false);

                        result = dossier.Validate(true, false, false, false);
                    }
                }
                catch (Dalbetec.XSign4Net.ValidationException ex)
                {
                    // A validation failure still goes through the metadata checks. They either
                    // throw with the metadata errors added or return the report, which is then
                    // thrown.
                    throw new FileValidationException(CheckMetaData(file, dossier, ex.RawXml));
                }
                // On success the metadata checks may still throw FileValidationException; the
                // report they return is discarded.
                CheckMetaData(file, dossier, result);
            }
        }

        private string CheckMetaData(FileMeta file, ES3Dossier dossier, string validationXml)
        {

            DossierValidationResult validationResult = new DossierValidationResult(validationXml);

            bool metaDataIsOk = true;

            // A title that is too long marks the result as failed. Because the field checks below
            // are joined with && after metaDataIsOk, none of them run in that case.
            if (dossier.Title.Length > KATDCTITLE)
            {
                log.ErrorFormat("File title is too long. File={0} titleLength={1}. maxTitleLength={2}",
                    file.FileInfo.FullName, dossier.Title.Length, KATDCTITLE);

                validationResult.AddMetaDataError("dosszié címe",
                    String.Format("Az e-akta címe {0} karakter. Ez több mint a megengedet {1} !", dossier.Title.Length, KATDCTITLE));
                metaDataIsOk = false;
            }

            if (dossier.MetaData.Keys != null && dossier.MetaData.Keys.Contains("Metadata"))
            {
                DefaultDossierMetaData metaData = new DefaultDossierMetaData();
                metaData.Parse(dossier.MetaData["Metadata"].Value);

                // The && chain stops at the first field that is too long, so at most one field
                // error is added. For example, a 1100-character subject (limit 1024) fails, and
                // the fields after it are not checked.
                metaDataIsOk = metaDataIsOk &&
                    CheckMetaDataFieldLength(validationResult, "Téma", metaData.Subject, KATDCSUBJECT) &&
                    CheckMetaDataFieldLength(validationResult, "Típus", metaData.Type, KATDCTYPE) &&
                    CheckMetaDataFieldLength(validationResult, "Nyelv", metaData.Language, KATDCLANGUAGE) &&
                    CheckMetaDataFieldLength(validationResult, "Tér-idő vonatkozás", metaData.Coverage, KATDCCOVERAGE) &&
                    CheckMetaDataFieldLength(validationResult, "Létrehozó", metaData.Creator, KATDCCREATOR) &&
                    CheckMetaDataFieldLength(validationResult, "Közreműködő", metaData.Contributor, KATDCCONTRIBUTOR) &&
                    CheckMetaDataFieldLength(validationResult, "Tartalom", metaData.Description, KATDCDESCRIPTION) &&
                    CheckMetaDataFieldLength(validationResult, "Formátum", metaData.Format, KATDCFORMAT) &&
                    CheckMetaDataFieldLength(validationResult, "Kiadó", metaData.Publisher, KATDCPUBLISHER) &&
                    CheckMetaDataFieldLength(validationResult, "Kapcsolat", metaData.Relation, KATDCRELATION) &&
                    CheckMetaDataFieldLength(validationResult, "Jogok", metaData.Rights, KATDCRIGHTS) &&
                    CheckMetaDataFieldLength(validationResult, "Forrás", metaData.Source, KATDCSOURCE) &&
                    CheckMetaDataFieldLength(validationResult, "Azonosító", metaData.Identifier, KATDCIDENTIFIER);
            }

            if (metaDataIsOk)
            {
                return validationResult.ToString();
            }
            else
            {
                throw new FileValidationException(validationResult.ToString());
            }
        }

        private bool CheckMetaDataFieldLength(DossierValidationResult validationResult, string fieldName, string fieldValue, int maxLength)
        {
            // A missing field counts as valid.
            if (fieldValue == null)
            {
                return true;
            }
            else if (fieldValue.Length > maxLength)
            {
                log.ErrorFormat("Metadata field {0} is too long: {1} > {2}", fieldName, fieldValue.Length, maxLength);
                validationResult.AddMetaDataError(fieldName,
                    String.Format("A \"{0}\" metaadat mező hossza {1} karakter. Ez több mint a megengedett {2} !", fieldName, fieldValue.Length, maxLength));
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region IDocumentExporter implemetation

        public void SaveDoc(string dossierPath, string destinationPath, Hash checkHash)
        {
            EFileEncoding orginalCoding;

            using (ES3Dossier dossier = mXSignSession.OpenDossier(dossierPath))
            {
                // The dossier must hold exactly one document; any other count is rejected before
                // the decryptor is set up.
                IList<ES3Document> documents = dossier.GetDocuments();
                if (documents.Count != 1)
                {
                    throw new BadArchivedEFileException("A archívumtól kapott e-akta nem tartalmazza a titkosított dokumentumot.");
                }
                // The session's decryption key is configured from this document's recipients
                // before the document is saved.
                SetupXSign4Decrypt(documents[0]);
                documents[0].Save(destinationPath);
            }

            // The hash of the saved file is compared byte by byte with the expected one. A match
            // ends the export in the encoding the document already had.
            if (checkHash.HashValue.SequenceEqual(destinationPath.Hash(checkHash.HashAlgorithm)))
            {
                return; // ha a hashek egyeznek akkor kész vagyunk
            }

            // If GetEncodingOf finds no XML declaration, it throws here, before any conversion.
            orginalCoding = GetEncodingOf(destinationPath); // jelenlegi kódolás kiderítése
            foreach (EFileEncoding encoding in mPossibleEncodings)
            {
                // The detected encoding is skipped because the file already failed the check in
                // it; == here treats all UTF-8 values as one.
                if (encoding == orginalCoding) // a jelenlegire nem probalkozunk
                    continue;

                // Conversion overwrites the file in place, so each attempt starts from the
                // previous attempt's output rather than from the original. For example, with a
                // local/default original, UTF-8 is tried and then local/HUN.
                ConvertToEncoding(encoding, destinationPath, destinationPath);
                if (checkHash.HashValue.SequenceEqual(destinationPath.Hash(checkHash.HashAlgorithm)))
                {
                    return; // ha ezzel a kódolással megegyezik akkor ezzel fogjuk küldeni
                }
            }

            // Reached when no candidate encoding reproduces the expected hash; the file at
            // destinationPath is left in the last encoding tried.
            throw new BadArchivedEFileException("A letöltött és kititkosított e-akta karakter kódolása nem egyezik az eredeti feltöltött aktáéval!");
        }

        #endregion

        #region IDecryptorCertManager Members

        /// <summary>
        /// Raised when no certificate that is already set or cached matches. The handler receives
        /// the candidates and returns the chosen certificate and PIN through out parameters.
        /// </summary>
        public event Dalbetec.ArchivesClient.CertificateManagement.CertRequestedHandler CertRequestedEvent;

        public void SetDecryptorCert(X509Certificate2 cert)
        {
            SetDecryptorCert(new X509Certificate2[] { cert });
        }

        public void SetDecryptorCert(IEnumerable<X509Certificate2> anyOfThese)
        {
            // Works in three stages, in order: keep the decryptor already set if it is one of the
            // candidates, else use a cached certificate, else ask the CertRequestedEvent handler.
            // The candidates are enumerated once per stage.
            foreach (X509Certificate2 cert in anyOfThese)
            {
                if (mCurrentDecryptorFp == cert.Thumbprint)
                {
                    log.DebugFormat("This recipient was set earlier: {0}", cert.Subject);
                    return;
                }
            }

            log.Debug("None of the recipients are set, look up user PIN in certificate cache.");

            CertInfo certInfo = null;

            foreach (X509Certificate2 cert in anyOfThese)
            {
                // The first candidate found in the cache wins, in the order of the candidates.
                if (mPINCache.ContainsKey(cert.Thumbprint))
                {
                    certInfo = mPINCache[cert.Thumbprint];
                    log.DebugFormat("Recipient certificate found in cache: {0}", cert.Subject);
                    
                    break;
                }
            }

            if (certInfo != null)
            {
                SetDecryptorCert(certInfo);
                return;
            }

            log.Debug("None of the recipient certificates found in cache.");

            if (CertRequestedEvent != null)
            {
                log.Debug("Try to get user PIN from \"outside\".");
                X509Certificate2 selectedCert;
                SecureString pin;
                CertRequestedEvent(anyOfThese, out selectedCert, out pin);
                
                if (selectedCert != null && pin != null)
                {
                    log.DebugFormat("Certificate selected: {0}", selectedCert.Subject);

                    // An empty PIN is replaced with null, so CertInfo is built with a null PIN
                    // rather than an empty one.
                    if (pin.Length == 0)
                    {
                        log.DebugFormat("No user PIN entered for certificate: {0}", selectedCert.Subject);
                        pin = null;
                    }

                    certInfo = new CertInfo(selectedCert, pin);

                    // Add throws ArgumentException if this fingerprint is already cached.
                    mPINCache.Add(certInfo.FingerPrint, certInfo);
                    SetDecryptorCert(certInfo);
                    return;
                }
                else if (log.IsDebugEnabled)
                {
                    log.Debug("No certificate selected.");
                }
            }

            // Reached when no handler is attached, or the handler returned no certificate or no
            // PIN.
            throw new CertificateNotFoundException("No certificate found for decrypting document.", anyOfThese);
        }

        #endregion IDecryptorCertManager Members

        #region IAcknowledgementParser Members

        public Acknowledgement Parse(FileInfo file)
        {
            // Delegates to the extension-keyed composite built in the constructor.
            return mDefaultAcknowledgementParser.Parse(file);
        }
        #endregion

        #region IAcknowledgementValidator Members

        public void ValidateAcknowledgement(Acknowledgement acknowledgement, FileMeta fileMeta) {
            // Et3 dossier acknowledgements are opened as native dossiers and HTML ones as foreign
            // dossiers, and both are checked against the referenced file's full path. Any other
            // type returns without a check.
            if (acknowledgement.Type == AcknowledgementType.Et3Dossier) {
                using (ES3Dossier es3 = mXSignSession.OpenDossier(acknowledgement.File.FullName)) {
                    Dalbetec.XSign4Net.ET3.Acknowledgement ack = new Dalbetec.XSign4Net.ET3.Acknowledgement(es3);
                    ack.CheckAcknowledgement(fileMeta.FileInfo.FullName);
                }
            }
            else if(acknowledgement.Type == AcknowledgementType.Html) {
                using (ForeignDossier edf = mXSignSession.OpenForeignDossier(acknowledgement.File.FullName)) {
                    Dalbetec.XSign4Net.ET3.Acknowledgement ack = new Dalbetec.XSign4Net.ET3.Acknowledgement(edf);
                    ack.CheckAcknowledgement(fileMeta.FileInfo.FullName);
                }
            
            }
        }

        #endregion
    }
}

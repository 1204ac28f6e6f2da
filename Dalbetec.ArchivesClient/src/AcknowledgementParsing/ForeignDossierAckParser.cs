/*
 * Reads an acknowledgement from a foreign dossier through the caller's XSign session. It opens the
 * dossier and looks for a signature that XSignUtils.CheckSignature accepts. The digest of that
 * signature's first reference becomes an Acknowledgement of type Et3ForeingDossier. The using
 * block disposes the opened dossier on every path out. Parse reports failure only by exception and
 * never returns null.
 */
using log4net;
using Dalbetec.Common;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using System.IO;
using Dalbetec.XSign4Net.XAdES;
using Dalbetec.XSign4Net.XML;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    public class ForeignDossierAckParser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ForeignDossierAckParser));
        private XSignSession mXSign;

        #region Construction

        public ForeignDossierAckParser(XSignSession xSign)
        {
            mXSign = xSign;
        }

        #endregion

        #region IAcknowledgementParser Members

        public Acknowledgement Parse(FileInfo file)
        {
            log.DebugFormat("Opening foreign dossier {0}", file.FullName);
            //megkeresi a külföldi adatsorban az Ms Archives aláírást
            var fenlevelSignatureFound = false;
            using (ForeignDossier foreignDossier = mXSign.OpenForeignDossier(file.FullName))
            {
                #region Lekérdezzük a dossziéban található aláírásokat

                foreach (ISignatureBase signature in foreignDossier.GetSignatures())
                {
                    // Signatures that do not chain to a listed root, or that were not made by the
                    // archive signer certificate, are skipped. A dossier with only such signatures
                    // ends in FenlevelArchivesSignatureNotFoundException.
                    if (XSignUtils.CheckSignature(signature))
                    {
                        fenlevelSignatureFound = true;
                        // Search for signature references
                        log.Debug("Searching for signature references.");
                        // Only the first reference of the first accepted signature is used,
                        // because the return inside this loop ends the whole search. An accepted
                        // signature with no references lets the outer loop move on to the next
                        // signature.
                        foreach (SignatureReference signatureReference in ((XAdESSignature)(signature as ForeignSignature)).GetReferences())
                        {
                            //hash-kiszámítási algoritmus és hash érték
                            HashAlgorithms algId = XSignUtils.ParseHashAlgorithmName(signatureReference.DigestMethod);
                            byte[] hashValue = signatureReference.DigestValue;
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Found signature reference: alg={0} value={1}", algId.ToString(), ConvertEx.ByteArrayToHexString(hashValue));
                            }
                            return new Acknowledgement(file, algId, hashValue, true, false, AcknowledgementType.Et3ForeingDossier);
                        }
                        log.Debug("Finished signature reference searching.");
                    }
                }

                #endregion
            }

            // Reached only when no accepted signature had a reference. The flag separates "no
            // archive signature at all" from "archive signature without references".
            if (!fenlevelSignatureFound)
            {
                throw new FenlevelArchivesSignatureNotFoundException("Invalid acknowledgement: the datasheet is not signed by Dalbetec Archives.");
            }
            else
            {
                throw new BadAcknowledgementException("Invalid XAdES acknowledgement: the acknowledgement does not contains any signature or the signature does not contains any references!");
            }
        }

        #endregion
    }
}

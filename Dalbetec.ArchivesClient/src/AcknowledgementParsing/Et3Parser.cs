/*
 * Pulls the acknowledged file's hash out of an .et3 dossier. Parse walks the documents, skips any
 * that are neither XML nor HTML, and saves each candidate to a randomly named file in the work
 * directory. The finally block deletes that file again whether parsing returns, throws or finds
 * nothing. The first document that yields a hash wins. If no document yields one,
 * BadAcknowledgementException is thrown.
 */
using System;
using System.IO;
using System.Xml;
using log4net;
using Dalbetec.Common;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Reads an e-acknowledgement dossier (.et3). Its receipt document, exported into the work
    /// directory, names the acknowledged file's hash: an XML receipt carries it as a hex attribute
    /// named after the algorithm (sha256 or sha1) of its root element, an HTML data sheet as the
    /// digest META that HtmlAckParser reads. The acknowledgement itself is checked later against the
    /// file by XSign.ValidateAcknowledgement.
    /// </summary>
    public class Et3Parser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Et3Parser));
        /// <summary>
        /// Order matters: SHA256 is tried before SHA1, so a root element carrying both attributes
        /// yields the SHA256 hash.
        /// </summary>
        private static readonly HashAlgorithms[] RECEIPT_HASH_ALGORITHMS = { HashAlgorithms.SHA256, HashAlgorithms.SHA1 };
        private XSignSession mXSign;
        private DirectoryInfo mWorkDirectory;

        public Et3Parser(XSignSession xSign, DirectoryInfo workDirectory)
        {
            mXSign = xSign;
            mWorkDirectory = workDirectory;
        }

        public Acknowledgement Parse(FileInfo file)
        {
            log.DebugFormat("Opening acknowledgement dossier {0}", file.FullName);
            using (ES3Dossier dossier = mXSign.OpenDossier(file.FullName))
            {
                foreach (ES3Document document in dossier.GetDocuments())
                {
                    string mimeType = document.MIMEType;
                    // MIME types are compared exactly and case-sensitively, so a document typed
                    // e.g. "Text/XML" is skipped.
                    if (mimeType != "text/xml" && mimeType != "text/html")
                    {
                        continue;
                    }
                    // Create has no effect on an existing directory, so calling it for every
                    // document only costs the check.
                    mWorkDirectory.Create();
                    // The extension follows the MIME type, so HtmlAckParser gets a file with the
                    // information extension and XML receipts get ".xml".
                    FileInfo receipt = new FileInfo(Path.Combine(mWorkDirectory.FullName, Path.GetRandomFileName() + (mimeType == "text/html" ? ArchivesFiles.INFORMATION_EXTENSION : ".xml")));
                    document.Save(receipt.FullName);
                    try
                    {
                        if (mimeType == "text/html")
                        {
                            // An exception from the sheet parser leaves Parse, but the finally
                            // still deletes the receipt.
                            Acknowledgement sheet = new HtmlAckParser().Parse(receipt);
                            // Keeps the sheet's algorithm, hash and retry notice, but names the
                            // dossier as the file and marks the type Et3Dossier.
                            return new Acknowledgement(file, sheet.HashAlgorithm, sheet.ReferencedFileHash, true, sheet.RetryNotice, AcknowledgementType.Et3Dossier);
                        }
                        XmlDocument xml = new XmlDocument();
                        // A null resolver stops the loader from fetching external DTDs or entities
                        // that the receipt refers to.
                        xml.XmlResolver = null;
                        xml.Load(receipt.FullName);
                        foreach (HashAlgorithms algorithm in RECEIPT_HASH_ALGORITHMS)
                        {
                            // Attribute names are the enum names lower-cased, e.g. SHA256 gives
                            // "sha256". GetAttribute returns an empty string when the attribute is
                            // absent, and an XML receipt without either attribute falls through to
                            // the next document.
                            string hashHex = xml.DocumentElement.GetAttribute(algorithm.ToString().ToLower());
                            if (!String.IsNullOrEmpty(hashHex))
                            {
                                log.DebugFormat("Acknowledged file: {0} {1}={2}", xml.DocumentElement.GetAttribute("file"), algorithm, hashHex);
                                // The "file" attribute is only logged; the acknowledgement is
                                // built from the dossier file and the hex hash turned into bytes.
                                return new Acknowledgement(file, algorithm, ConvertEx.HexStringToByteArray(hashHex), true, false, AcknowledgementType.Et3Dossier);
                            }
                        }
                    }
                    finally
                    {
                        // Runs after a return or an exception alike, so exported receipts do not
                        // pile up in the work directory.
                        receipt.Delete();
                    }
                }
            }
            // Reached when no XML or HTML document yielded a hash, including an empty dossier.
            throw new BadAcknowledgementException(string.Format("The acknowledgement dossier {0} names no acknowledged file.", file.FullName));
        }
    }
}

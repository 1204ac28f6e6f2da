using System.IO;
using log4net;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.XAdES;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Reads an e-acknowledgement dossier (.et3): the signature of the acknowledgement refers to
    /// the acknowledged file by its digest. If the dossier carries no such reference, its HTML
    /// data sheet (exported into the work directory) gives the hash and the retry notice.
    /// The acknowledgement itself is checked later by XSign.ValidateAcknowledgement.
    /// </summary>
    public class Et3Parser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Et3Parser));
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
                foreach (ISignatureBase signature in dossier.GetSignatures())
                {
                    XAdESSignature xadesSignature = signature as XAdESSignature;
                    if (xadesSignature == null)
                    {
                        continue;
                    }
                    foreach (SignatureReference reference in xadesSignature.GetReferences())
                    {
                        if (reference.DigestValue == null || reference.DigestValue.Length == 0)
                        {
                            continue;
                        }
                        HashAlgorithms algorithm = XSignUtils.ParseHashAlgorithmName(reference.DigestMethod);
                        log.DebugFormat("Found acknowledged reference: alg={0}", algorithm);
                        return new Acknowledgement(file, algorithm, reference.DigestValue, true, false, AcknowledgementType.Et3Dossier);
                    }
                }

                foreach (ES3Document document in dossier.GetDocuments())
                {
                    if (document.MIMEType != "text/html")
                    {
                        continue;
                    }
                    FileInfo dataSheet = new FileInfo(Path.Combine(mWorkDirectory.FullName, Path.GetRandomFileName() + ArchivesFiles.INFORMATION_EXTENSION));
                    mWorkDirectory.Create();
                    document.Save(dataSheet.FullName);
                    try
                    {
                        Acknowledgement sheet = new HtmlAckParser().Parse(dataSheet);
                        return new Acknowledgement(file, sheet.HashAlgorithm, sheet.ReferencedFileHash, true, sheet.RetryNotice, AcknowledgementType.Et3Dossier);
                    }
                    finally
                    {
                        dataSheet.Delete();
                    }
                }
            }
            throw new BadAcknowledgementException(string.Format("The acknowledgement dossier {0} refers to no file.", file.FullName));
        }
    }
}

/*
 * Unpacks an .es3 dossier to reach the acknowledgement it carries. Parse opens the dossier through
 * the shared session, and an acknowledgement dossier goes straight to a new Et3Parser. Any other
 * dossier has the first document with one of the two acknowledgement extensions saved into the
 * work directory. That export is then handed to the inner CompositeAckParser built in the
 * constructor. The dossier is disposed before the exported file is parsed.
 */
using System;
using System.IO;
using log4net;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Reads an acknowledgement that came as an e-dossier (.es3). An acknowledgement dossier is
    /// read like an .et3; any other dossier must hold the acknowledgement (.et3 or .html) as a
    /// document, which is exported into the work directory and parsed from there.
    /// </summary>
    public class Es3AckParser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Es3AckParser));
        private XSignSession mXSign;
        private DirectoryInfo mWorkDirectory;
        /// <summary>
        /// Routes exported documents by extension: the acknowledgement extension to XSignAckParser
        /// and the information extension to HtmlAckParser.
        /// </summary>
        private CompositeAckParser mInnerParser;

        public Es3AckParser(XSignSession xSign, DirectoryInfo workDirectory)
        {
            mXSign = xSign;
            mWorkDirectory = workDirectory;
            mInnerParser = new CompositeAckParser();
            mInnerParser.Add(ArchivesFiles.ACKNOWLEDGEMENT_EXTENSION, new XSignAckParser(xSign, workDirectory));
            mInnerParser.Add(ArchivesFiles.INFORMATION_EXTENSION, new HtmlAckParser());
        }

        public Acknowledgement Parse(FileInfo file)
        {
            string innerPath = null;
            using (ES3Dossier dossier = mXSign.OpenDossier(file.FullName))
            {
                if (dossier.IsAcknowledgement)
                {
                    log.DebugFormat("The dossier is an acknowledgement: {0}", file.FullName);
                    // Et3Parser reopens the file by its path, so the dossier is opened a second
                    // time while this one is still held by the using block.
                    return new Et3Parser(mXSign, mWorkDirectory).Parse(file);
                }
                foreach (ES3Document document in dossier.GetDocuments())
                {
                    string extension = document.Extension;
                    // Document extensions may come without the dot; adding it lets them compare
                    // with the dotted constants, e.g. "html" becomes ".html". A null or empty
                    // extension is left as is and matches neither constant.
                    if (!String.IsNullOrEmpty(extension) && !extension.StartsWith("."))
                    {
                        extension = "." + extension;
                    }
                    if (String.Equals(extension, ArchivesFiles.ACKNOWLEDGEMENT_EXTENSION, StringComparison.OrdinalIgnoreCase)
                        || String.Equals(extension, ArchivesFiles.INFORMATION_EXTENSION, StringComparison.OrdinalIgnoreCase))
                    {
                        mWorkDirectory.Create();
                        // The random part keeps repeated exports of same-named dossiers from
                        // overwriting each other. GetRandomFileName contains a dot of its own, but
                        // the appended extension stays last, so FileInfo.Extension still returns
                        // it.
                        innerPath = Path.Combine(mWorkDirectory.FullName, Path.GetFileNameWithoutExtension(file.Name) + "_" + Path.GetRandomFileName() + extension.ToLower());
                        log.DebugFormat("Exporting acknowledgement {0} from {1}", innerPath, file.FullName);
                        document.Save(innerPath);
                        // Only the first matching document is exported; later matches are ignored.
                        break;
                    }
                }
            }
            // Reached when no document had a matching extension, including a dossier with no
            // documents at all.
            if (innerPath == null)
            {
                throw new BadAcknowledgementException(string.Format("The dossier {0} holds no acknowledgement.", file.FullName));
            }
            // Parsing happens after the dossier is disposed, so the inner parser works on a
            // standalone file.
            return mInnerParser.Parse(new FileInfo(innerPath));
        }
    }
}

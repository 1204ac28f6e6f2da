/*
 * Chooses between the two XML acknowledgement formats. The file is first opened as an ES3 dossier,
 * and if that succeeds the Et3Parser handles it. If the session throws NotADossierException, the
 * file goes to ForeignDossierAckParser instead. Both helpers share the caller's XSignSession.
 */
using System.IO;
using log4net;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    public class XSignAckParser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(XSignAckParser));
        private XSignSession mXSign;
        private Et3Parser mEt3Parser;
        private ForeignDossierAckParser mXAdESParser;

        #region Construction

        public XSignAckParser(XSignSession xSign, DirectoryInfo workDirectory)
        {
            mXSign = xSign;
            mEt3Parser = new Et3Parser(xSign, workDirectory);
            mXAdESParser = new ForeignDossierAckParser(xSign);
        }

        #endregion

        #region IAcknowledgementParser Members

        public Acknowledgement Parse(FileInfo file)
        {
            try
            {
                log.DebugFormat("Trying to open as a dossier: {0}", file.FullName);
                // The dossier is opened only as a format probe and disposed at once. Et3Parser
                // receives the file, not the open dossier.
                using (ES3Dossier dossier = mXSign.OpenDossier(file.FullName)) { }
                log.DebugFormat("This is a dossier: {0}", file.FullName);
                return mEt3Parser.Parse(file);
            }
            catch (NotADossierException)
            {
                log.DebugFormat("Not a dossier. Trying to open as a foreign dossier: {0}", file.FullName);
                Acknowledgement ack = mXAdESParser.Parse(file);
                if (ack != null)
                {
                    log.DebugFormat("It is a foreign dossier: {0}", file.FullName);
                }
                else
                {
                    log.DebugFormat("Unknown file: {0}", file.FullName);
                }
                return ack;
            }
        }

        #endregion
    }
}

/*
 * Files each acknowledgement into a subfolder named after the local date (yyyy_MM_dd) below a
 * configurable destination directory. The folder is created when missing, and the move itself is
 * left to the base persister.
 */
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using log4net;
using System;
using System.IO;

namespace Dalbetec.eArchivum
{
    public class SeparateDirPersister : AcknowledgementPersister
    {
        private string mDestinationDirectoryPath;
        private static readonly ILog log = LogManager.GetLogger(typeof(SeparateDirPersister));

        public SeparateDirPersister(string destinationDirectoryPath, IFileNameGenerator fileNameProvider)
            : base(fileNameProvider)
        {
            mDestinationDirectoryPath = destinationDirectoryPath;
        }

        public string DestinationDirectoryPath
        {
            get { return mDestinationDirectoryPath; }
            // The path can change at any time; each MoveAcknowledgement call reads the current
            // value.
            set { mDestinationDirectoryPath = value; }
        }

        public override void MoveAcknowledgement(Acknowledgement acknowledgement, FileMeta referencedFile)
        {
            // Path.Combine throws ArgumentNullException when the destination path is null. The
            // date comes from DateTime.Now, so moves after midnight land in the next day's folder.
            String destinationDirectoryPath = Path.Combine(mDestinationDirectoryPath, DateTime.Now.ToString("yyyy_MM_dd"));
            log.DebugFormat("Destination directory path: {0}", destinationDirectoryPath);
            if (!Directory.Exists(destinationDirectoryPath))
            {
                log.DebugFormat("Directory do not exist: {0}", destinationDirectoryPath);
                Directory.CreateDirectory(destinationDirectoryPath);
                log.DebugFormat("Directory created: {0}", destinationDirectoryPath);
            }
            base.MoveAcknowledgement(destinationDirectoryPath, acknowledgement, referencedFile);
        }
    }
}

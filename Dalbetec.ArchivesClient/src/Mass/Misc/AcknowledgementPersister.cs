/*
 * Moves an acknowledgement file into a destination directory under a name derived from the
 * acknowledgement and the file it refers to, and stores the resulting full path on the referenced
 * FileMeta. Subclasses implement the public MoveAcknowledgement, choosing the destination, and
 * delegate to the protected overload. The name itself comes from the injected IFileNameGenerator.
 */
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using System.IO;
using Dalbetec.OperatingSystem;
using log4net;

namespace Dalbetec.ArchivesClient.Mass.Misc {
    public abstract class AcknowledgementPersister : IAcknowledgementPersister {
        private static readonly ILog log = LogManager.GetLogger(typeof(AcknowledgementPersister));

        protected IFileNameGenerator mFileNameGenerator;

        public AcknowledgementPersister(IFileNameGenerator fileNameGenerator) {
            mFileNameGenerator = fileNameGenerator;
        }

        public abstract void MoveAcknowledgement(Acknowledgement acknowledgement, FileMeta referencedFile);

        protected void MoveAcknowledgement(string destinationPath, Acknowledgement acknowledgement, FileMeta referencedFile) {
            string acknowledgementName;
            // When the referenced file exists, the generator builds the name from both the
            // acknowledgement and that file.
            if (referencedFile.FileInfo.Exists) {
                acknowledgementName = mFileNameGenerator.GenerateFileName(acknowledgement, referencedFile);
            }
            else { // ha a referencia nem létezik, akkor a nyugta saját nevéből képzett név
                acknowledgementName = mFileNameGenerator.GenerateFileName(acknowledgement.File.Name);
            }
            
            log.DebugFormat("Generated acknowledgement file name: {0}", acknowledgementName);

            // AcknowledgementPath is assigned before the collision check and the move, and is
            // updated on every numbered name tried. It therefore holds the last candidate path
            // even if File.Move throws.
            referencedFile.AcknowledgementPath = Path.GetFullPath(Path.Combine(destinationPath, acknowledgementName));

            log.DebugFormat("Acknowledgement file path: {0}", referencedFile.AcknowledgementPath);

            while (File.Exists(referencedFile.AcknowledgementPath)) {
                log.DebugFormat("File already exists {0}", referencedFile.AcknowledgementPath);
                acknowledgementName = FileInfoEx.NumberedFileName(acknowledgementName);
                referencedFile.AcknowledgementPath = Path.GetFullPath(Path.Combine(destinationPath, acknowledgementName));
            }

            log.DebugFormat("Moving file {0} => {1}", acknowledgement.File.FullName, referencedFile.AcknowledgementPath);

            File.Move(acknowledgement.File.FullName, referencedFile.AcknowledgementPath);

            log.DebugFormat("File moved {0} => {1}", acknowledgement.File.FullName, referencedFile.AcknowledgementPath);
        }
    }
}

/*
 * Runs the main send/receive flow of the client against the services that ProgramRun's host
 * serves. One test adds a signed e-file and a plain text file, then sends and receives. It expects
 * the e-file confirmed, the text file in error, and the archive's certificate written to the
 * trusted certificate folder. The other uploads the e-file to the archive first and empties the
 * mailbox, so the client's own upload draws a retry notice. It still expects a confirmed row with
 * its acknowledgement on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Winforms;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>The core flow of the started e-archive client against the services stand-in.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class CoreFlowTests
    {
        [Fact]
        public void AddedFileIsSentAndArchivedBySendReceive()
        {
            using (var run = new ProgramRun())
            {
                string efile = run.SignedEFile("szerzodes.es3", "archiválandó szerződés");
                string plain = run.File("jegyzet.txt", "nem e-akta");
                // The certificate list that send/receive fetches first names the archive's certificate.
                string listed = Path.Combine(ProgramRun.WorkDirectory, "trusted_certs", "archive.cer");
                // The certificate is deleted first, so the byte comparison at the end proves that
                // send/receive wrote it.
                File.Delete(listed);
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", new[] { efile, plain }, true); return true; },
                    (main, dialog) => { ProgramRun.Later(main, "tsbSendReceive_Click"); return true; },
                    (main, dialog) => dialog is SendReceiveDialog && ProgramRun.CloseWhenDone(dialog, "Bezárás"),
                    (main, dialog) => !(dialog is SendReceiveDialog));
                Assert.Equal(FileStatus.Confirmed, run.Register.GetFile(efile).Status);
                Assert.Equal(FileStatus.Error, run.Register.GetFile(plain).Status);
                Assert.Equal(run.Host.Keys.ArchiveCertificate.RawData, File.ReadAllBytes(listed));
            }
        }

        [Fact]
        public void FileTheArchiveAlreadyHoldsIsConfirmedByTheServerCheckOfItsRetryNotice()
        {
            using (var run = new ProgramRun())
            {
                string efile = run.SignedEFile("szerzodes.es3", "már archivált szerződés");
                // Archived before, its acknowledgement taken from the mailbox elsewhere: the upload gets a retry notice.
                run.Host.Archive.Upload("szerzodes.es3", File.ReadAllBytes(efile));
                // With every mailbox message removed there is no acknowledgement to fetch, so the
                // confirmation has to come from the server check that follows the retry notice.
                run.Host.Mailbox.Delete(run.Host.Mailbox.Messages());
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", new[] { efile }, true); return true; },
                    (main, dialog) => { ProgramRun.Later(main, "tsbSendReceive_Click"); return true; },
                    (main, dialog) => dialog is SendReceiveDialog && ProgramRun.CloseWhenDone(dialog, "Bezárás"),
                    (main, dialog) => !(dialog is SendReceiveDialog));
                DSFileMeta.FileMetaRow row = run.Register.GetFile(efile);
                Assert.Equal(FileStatus.Confirmed, row.Status);
                Assert.True(File.Exists(row.AcknowledgementPath));
            }
        }
    }
}

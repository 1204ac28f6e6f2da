using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Winforms.Downloading;
using Dalbetec.eArchivum.Winforms.Synchronization;
using Dalbetec.Windows.Forms;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>Synchronizing the register with the archive, then downloading from it.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class SynchronizeDownloadTests
    {
        [Fact]
        public void SynchronizeAddsTheServersFileAndDownloadSavesItWithItsAcknowledgement()
        {
            using (var run = new ProgramRun())
            {
                string efile = run.SignedEFile("szerzodes.es3", "archivált szerződés");
                // Sent from elsewhere: the archive holds it, this register does not.
                new HttpPreArchivesClient(run.Host.Options.BaseUrl + "submit", null).PostFile(new FileInfo(efile), null);
                string saved = Path.Combine(run.Dir, "letoltes", "szerzodes.es3");
                Directory.CreateDirectory(Path.GetDirectoryName(saved));
                // The download ends by opening its folder: the run's recording opener, not the desktop's.
                run.FakeOpener();
                run.Run(
                    (main, dialog) => { ProgramRun.Later(main, "tsmiSynchronize_Click"); return true; },
                    ProgramRun.Answering<DateIntervalDialog>(DialogResult.OK, (main, dialog) => dialog is SynchronizeDialog && ProgramRun.Click(dialog, "btnAdd")),
                    (main, dialog) => dialog is SynchronizeDialog && ProgramRun.All(dialog).Any(c => c.Text.Contains("1 akta felvéve")) && ProgramRun.Click(dialog, "btnClose"),
                    (main, dialog) => dialog == null && ProgramRun.Select(main, "szerzodes.es3"),
                    (main, dialog) => { ProgramRun.Later(main, "tsmiDownloadFile_Click"); return true; },
                    (main, dialog) => ProgramRun.AnswerFileDialog(dialog, saved),
                    ProgramRun.Answering<PasswordDialog>(DialogResult.OK, (main, dialog) => ProgramRun.IsMessageBox(dialog) && ProgramRun.MessageText(dialog).Contains("1 aktából 1 sikeresen")));
                // Archived and now on the local disk too.
                Assert.Equal(FileStatus.Confirmed, run.Register.GetFiles().Single().Status);
                Assert.Equal(File.ReadAllBytes(efile), File.ReadAllBytes(saved));
                Assert.True(File.Exists(saved + ".et3"));
            }
        }
    }
}

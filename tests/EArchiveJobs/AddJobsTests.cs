/*
 * Drives the running client through the ways a file enters the register besides the plain add
 * command: a shell dossier built and saved from its dialog, an acknowledgement imported for an
 * e-file sent elsewhere, a folder dropped on the tree, pasted files, and a drive scan started by
 * hand or by a due schedule. Each test creates its files inside a ProgramRun and plays steps
 * against the main form and whatever dialog is open. It then reads the resulting status back from
 * the register. The drive-scan tests write registry settings, and the schedule test sets the
 * frequency back to Never afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Winforms;
using Dalbetec.eArchivum.Winforms.Settings;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>Ways into the register besides adding files: shell dossier, imported acknowledgement, drive scan.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class AddJobsTests
    {
        [Fact]
        public void NewShellDossierIsSavedAndAddedAndAnImportedAcknowledgementConfirmsItsFile()
        {
            using (var run = new ProgramRun())
            {
                string document = run.File("jegyzokonyv.txt", "jegyzőkönyv");
                string shell = Path.Combine(run.Dir, "burok.es3");
                // Sent from elsewhere; its acknowledgement is saved as a file.
                string efile = run.SignedEFile("szerzodes.es3", "szerződés");
                // The e-file is posted straight to the submit endpoint, so the archive holds it
                // before the client knows of it. The catalog from yesterday to tomorrow then lists
                // it, and its acknowledgement is downloaded to an .et3 beside it.
                new HttpPreArchivesClient(run.Host.Options.BaseUrl + "submit", null).PostFile(new FileInfo(efile), null);
                var client = new HttpArchivesClient(run.Host.Options.BaseUrl, null) { Timeout = 30 };
                var entries = client.GetCatalog(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
                Assert.True(entries.MoveNext());
                string ack = Path.Combine(run.Dir, "szerzodes.et3");
                using (Stream stream = client.GetAcknowledgement(entries.Current.Es3Azon))
                using (FileStream output = File.Create(ack))
                    stream.CopyTo(output);

                // The steps in order: open the shell dossier dialog, fill and save it, pick the
                // shell's path in the save dialog, add the sent e-file once no dialog is open,
                // import the acknowledgement, and close the confirm progress dialog when it is
                // done.
                run.Run(
                    (main, dialog) => { ProgramRun.Later(main, "tsbAddShellDossier_Click"); return true; },
                    (main, dialog) =>
                    {
                        // This returns false until the shell dossier dialog is the open one, so
                        // the step waits for it.
                        if (!(dialog is ShellDossierDialog)) return false;
                        ((ShellDossierDialog)dialog).AddFiles(new[] { document }, false);
                        ProgramRun.Field<TextBox>(dialog, "tbTitle").Text = "Jegyzőkönyv";
                        return ProgramRun.Click(dialog, "btnSave");
                    },
                    (main, dialog) => ProgramRun.AnswerFileDialog(dialog, shell),
                    (main, dialog) => { if (dialog != null) return false; ProgramRun.Call(main, "AddFiles", new[] { efile }, true); return true; },
                    (main, dialog) => { ProgramRun.Later(main, "tsmiImportAck_Click"); return true; },
                    (main, dialog) => ProgramRun.AnswerFileDialog(dialog, ack),
                    (main, dialog) => dialog is ConfirmProgressDialog && ProgramRun.CloseWhenDone(dialog, "Bezárás"));
                // The newly saved shell is only sendable, while the e-file whose acknowledgement
                // was imported is confirmed without any send/receive.
                Assert.Equal(FileStatus.Sendable, run.Register.GetFile(shell).Status);
                Assert.Equal(FileStatus.Confirmed, run.Register.GetFile(efile).Status);
            }
        }

        [Fact]
        public void FolderDroppedOnTheTreeAndFilesPastedAreAdded()
        {
            using (var run = new ProgramRun())
            {
                string dropped = run.File(Path.Combine("mappa", "a.es3"), "a");
                string pasted = run.File("b.es3", "b");
                run.Run(
                    (main, dialog) =>
                    {
                        // The drop carries the folder rather than the file, so a.es3 can only be
                        // registered by walking the dropped folder.
                        var data = new DataObject(DataFormats.FileDrop, new[] { Path.GetDirectoryName(dropped) });
                        ProgramRun.Call(main, "treeViewFolders_DragDrop", main, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                        Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { pasted });
                        ProgramRun.Later(main, "tsmiPaste_Click");
                        return true;
                    },
                    (main, dialog) => dialog == null && ProgramRun.Shown(main).Count == 2);
                Assert.Equal(FileStatus.Sendable, run.Register.GetFile(dropped).Status);
                Assert.Equal(FileStatus.Sendable, run.Register.GetFile(pasted).Status);
            }
        }

        [Fact]
        public void DriveScanFindsTheArchivableFilesOfItsFolderAndAddsThemFromTheResult()
        {
            using (var run = new ProgramRun())
            {
                // A .txt that is not an e-file lies beside a signed .es3, so the check on the
                // found list proves the scan keeps only the archivable one.
                run.File(Path.Combine("gyujtes", "jegyzet.txt"), "nem e-akta");
                string efile = run.SignedEFile(Path.Combine("gyujtes", "szerzodes.es3"), "szerződés");
                // The scan folder is written to the registry before run.Run starts the steps.
                using (var keys = new DriveScanRegistryKeys(true))
                    keys.SetDirectories(new[] { Path.Combine(run.Dir, "gyujtes") });
                string[] found = null;
                run.Run(
                    (main, dialog) => { ProgramRun.Later(main, "tsmiDriveScan_Click"); return true; },
                    (main, dialog) => ProgramRun.SelectFolder(main, "Gyűjtés eredménye"),
                    (main, dialog) =>
                    {
                        var view = ProgramRun.Field<Control>(main, "mFileInfoView");
                        // Each result row's Tag holds the FileInfo it was built from. The step
                        // waits until the result lists have any row, then selects every row and
                        // adds them.
                        var items = ProgramRun.All(view).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).ToList();
                        if (items.Count == 0) return false;
                        found = items.Select(i => ((FileInfo)i.Tag).FullName).ToArray();
                        items.ForEach(i => i.Selected = true);
                        ProgramRun.Later(main, "tsmiAddFromResult_Click");
                        return true;
                    });
                Assert.Equal(new[] { efile }, found);
                Assert.Equal(FileStatus.Sendable, run.Register.GetFile(efile).Status);
            }
        }

        [Fact]
        public void DueDriveScanScheduleStartsAScan()
        {
            using (var run = new ProgramRun())
            {
                Directory.CreateDirectory(Path.Combine(run.Dir, "utemezett"));
                string efile = run.SignedEFile(Path.Combine("utemezett", "szerzodes.es3"), "szerződés");
                // The scheduled scan counts as having run once this result file appears in the
                // work directory.
                string result = Path.Combine(ProgramRun.WorkDirectory, "scanresult.txt");
                try
                {
                    run.Run(
                        (main, dialog) =>
                        {
                            // As the schedule page saves it, then applies it.
                            using (var keys = new DriveScanRegistryKeys(true))
                            {
                                keys.SetDirectories(new[] { Path.GetDirectoryName(efile) });
                                keys.ScheduleFrequency = ScheduleFrequency.Daily;
                                // The scan is set to daily, two seconds from now, so it falls due
                                // during the test. SetDriveScanSchedule then applies the saved
                                // values.
                                keys.ScheduleTime = DateTime.Now.TimeOfDay.Add(TimeSpan.FromSeconds(2));
                            }
                            ProgramRun.Call(main, "SetDriveScanSchedule");
                            return true;
                        },
                        (main, dialog) => File.Exists(result));
                }
                finally
                {
                    // Resetting the frequency in finally keeps a daily scan from staying scheduled
                    // when a step fails.
                    using (var keys = new DriveScanRegistryKeys(true))
                        keys.ScheduleFrequency = ScheduleFrequency.Never;
                }
                Assert.Contains(efile, File.ReadAllText(result));
            }
        }
    }
}

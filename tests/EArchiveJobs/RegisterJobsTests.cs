using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum.Winforms;
using Dalbetec.eArchivum.Winforms.Views;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>What the user does with the register's rows after a send/receive.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class RegisterJobsTests
    {
        [Fact]
        public void RefusedFileShowsItsValidationResultAndIsMarkedForResend_DeletedFileIsRestored()
        {
            using (var run = new ProgramRun())
            {
                string efile = run.SignedEFile("szerzodes.es3", "szerződés");
                string plain = run.File("jegyzet.txt", "nem e-akta");
                string validationDialog = null, detailsDialog = null;
                FileStatus refused = FileStatus.Undefined, deleted = FileStatus.Undefined;
                // Mono's message box: its first button is Yes.
                Func<MainForm, Form, bool> yes = (main, dialog) => { if (!ProgramRun.IsMessageBox(dialog)) return false; ProgramRun.Answer(dialog, null); return true; };
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", new[] { efile, plain }, true); return true; },
                    (main, dialog) => { ProgramRun.Later(main, "tsbSendReceive_Click"); return true; },
                    (main, dialog) => dialog is SendReceiveDialog && ProgramRun.CloseWhenDone(dialog, "Bezárás"),
                    (main, dialog) => dialog == null && ProgramRun.SelectFolder(main, "Összes") && ProgramRun.Select(main, plain),
                    // View acknowledgement / error message
                    (main, dialog) => { refused = ProgramRun.Shown(main).Single(r => r.Path == plain).Status; ProgramRun.Later(main, "tsmiOpenAck_Click"); return true; },
                    (main, dialog) => { if (dialog == null) return false; validationDialog = dialog.GetType().Name; dialog.Close(); return true; },
                    // Mark for resend
                    (main, dialog) => dialog == null && ProgramRun.Select(main, plain),
                    (main, dialog) => { ProgramRun.Later(main, "tsbtnMarkToSend_Click"); return true; },
                    yes,
                    // Properties
                    (main, dialog) => dialog == null && ProgramRun.Select(main, efile),
                    (main, dialog) => { ProgramRun.Later(main, "tsmiFileDetails_Click"); return true; },
                    (main, dialog) => { if (dialog == null) return false; detailsDialog = dialog.GetType().Name + ":" + string.Join(" ", ProgramRun.All(dialog).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.SubItems[1].Text)); dialog.Close(); return true; },
                    // Delete, then restore from the deleted folder
                    (main, dialog) => dialog == null && ProgramRun.Select(main, efile),
                    (main, dialog) => { ProgramRun.Later(main, "ctsmiDelete_Click"); return true; },
                    yes,
                    (main, dialog) => dialog == null && ProgramRun.SelectFolder(main, "Törölt") && ProgramRun.Select(main, efile),
                    (main, dialog) => { deleted = ProgramRun.Shown(main).Single().Status; ProgramRun.Later(main, "tsmiRecover_Click"); return true; });
                Assert.Equal(FileStatus.Error, refused);
                Assert.Equal("ValidationResultDialog", validationDialog);
                Assert.Equal(FileStatus.Sendable, run.Register.GetFile(plain).Status);
                Assert.StartsWith("FileDetailsDialog:", detailsDialog);
                Assert.Contains("szerzodes.es3", detailsDialog);
                Assert.Equal(FileStatus.Confirmed, deleted);
                Assert.False(run.Register.GetFile(efile).Deleted);
            }
        }

        [Fact]
        public void ListIsRefreshedWhileAnItemOfItHasTheFocus()
        {
            using (var run = new ProgramRun())
            {
                string[] files = { run.File("a.es3", "a"), run.File("b.es3", "b"), run.File("c.es3", "c") };
                Func<MainForm, Form, bool> yes = (main, dialog) => { if (!ProgramRun.IsMessageBox(dialog)) return false; ProgramRun.Answer(dialog, null); return true; };
                // The row selected and its list focused, as a click on it leaves them.
                Func<string, Func<MainForm, Form, bool>> click = path => (main, dialog) =>
                    dialog == null && ProgramRun.Select(main, path) && ProgramRun.All(ProgramRun.Field<FilesView>(main, "mFileMetaView")).OfType<ListView>().Single().Focus();
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", files, true); ProgramRun.Call(main, "RefreshView"); return true; },
                    (main, dialog) => ProgramRun.SelectFolder(main, "Összes"),
                    click(files[0]),
                    (main, dialog) => { ProgramRun.Later(main, "ctsmiDelete_Click"); return true; },
                    yes,
                    click(files[1]),
                    (main, dialog) => { ProgramRun.Later(main, "tsbtnMarkToSend_Click"); return true; },
                    yes,
                    click(files[1]),
                    (main, dialog) => { ProgramRun.Field<ToolStripItem>(main, "tsmiFilesPPage100").PerformClick(); return true; },
                    click(files[2]),
                    (main, dialog) =>
                    {
                        Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { files[2] });
                        ProgramRun.Later(main, "tsmiPaste_Click");
                        return true;
                    },
                    // The add dialog lists the file as already registered.
                    (main, dialog) => dialog is AddFile2SendableDialog && ProgramRun.CloseWhenDone(dialog, "Bezárás"),
                    (main, dialog) => dialog == null && ProgramRun.Shown(main).Count == 2);
                Assert.Null(run.Register.GetFile(files[0]));
            }
        }

        [Fact]
        public void MarkForResendIsOfferedOnlyWhenEverySelectedFileCanBeResent()
        {
            using (var run = new ProgramRun())
            {
                string[] files = { run.File("a.es3", "a"), run.File("b.es3", "b"), run.File("c.es3", "c") };
                bool offered = true;
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", files, true); ProgramRun.Call(main, "RefreshView"); return true; },
                    (main, dialog) => ProgramRun.SelectFolder(main, "Összes"),
                    // Two sent files, then one still to send, in the list's order.
                    (main, dialog) =>
                    {
                        var rows = ProgramRun.Shown(main);
                        rows[0].Status = rows[1].Status = FileStatus.Sent;
                        rows[2].Status = FileStatus.Sendable;
                        return ProgramRun.Select(main, files);
                    },
                    (main, dialog) => { offered = ProgramRun.Field<ToolStripItem>(main, "tsbtnMarkToSend").Enabled; return true; });
                Assert.False(offered);
            }
        }

        [Fact]
        public void FileOfTheRegisterOpensInTheDesktopsOpener()
        {
            using (var run = new ProgramRun())
            {
                string opened = run.FakeOpener();
                string plain = run.File("jegyzet.txt", "jegyzet");
                string other = run.File("masik.txt", "másik");
                run.Run(
                    (main, dialog) => { ProgramRun.Call(main, "AddFiles", new[] { plain, other }, true); ProgramRun.Call(main, "RefreshView"); return true; },
                    (main, dialog) => ProgramRun.SelectFolder(main, "Összes") && ProgramRun.Select(main, plain),
                    (main, dialog) => { ProgramRun.Later(main, "mFileMetaView_ItemDoubleClick"); return true; },
                    (main, dialog) => File.Exists(opened),
                    // The list's last row, its file gone: the open's refresh leaves the row out.
                    (main, dialog) => { string last = ProgramRun.Shown(main).Last().Path; File.Delete(last); return ProgramRun.Select(main, last); },
                    (main, dialog) => { ProgramRun.Later(main, "mFileMetaView_ItemDoubleClick"); return true; },
                    (main, dialog) => dialog is MissingFilesDialog && ProgramRun.Click(dialog, "btnClose"),
                    // Offered from the archive instead: not taken.
                    (main, dialog) =>
                    {
                        Button no = ProgramRun.IsMessageBox(dialog) ? ProgramRun.All(dialog).OfType<Button>().FirstOrDefault(b => b.Text == "No") : null;
                        if (no == null) return false;
                        dialog.BeginInvoke((Action)no.PerformClick);
                        return true;
                    },
                    (main, dialog) => dialog == null && ProgramRun.Shown(main).Count == 1);
                Assert.Equal(new[] { plain }, File.ReadAllLines(opened));
            }
        }
    }
}

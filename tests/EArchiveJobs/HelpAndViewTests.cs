/*
 * Works the help menu and the view settings of the running client by clicking its menu items. The
 * first test opens the about box and the debug window, toggles detailed logging, switches to the
 * details view and picks 50 files per page, then checks each effect. The second saves the logs to
 * a chosen folder and opens the manual and the prices page through a recording opener. The logging
 * flag is kept in the registry, so the first test reads it before the run and writes the old value
 * back afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eArchivum.Winforms;
using Dalbetec.eArchivum.Winforms.Settings;
using Dalbetec.eArchivum.Winforms.Views;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>The help menu (about, debug viewer, detailed logging) and the views and files-per-page choices.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class HelpAndViewTests
    {
        /// <summary>
        /// Builds a step that clicks the named menu item through BeginInvoke. The click then runs
        /// later on the UI thread, and the step returns even when the click opens a modal dialog.
        /// </summary>
        static Func<MainForm, Form, bool> Click(string item)
        {
            return (main, dialog) => { ToolStripItem menu = ProgramRun.Field<ToolStripItem>(main, item); main.BeginInvoke((Action)menu.PerformClick); return true; };
        }

        [Fact]
        public void HelpMenuOpensItsWindowsAndSwitchesDetailedLogging_ViewsAndFilesPerPageApply()
        {
            using (var run = new ProgramRun())
            {
                bool logging;
                // The current flag is kept so the toggle can be checked against it and undone.
                using (var keys = new DebugRegistryKey(true))
                    logging = keys.Debug;
                string about = null, debugWindow = null, notice = null;
                View view = View.LargeIcon;
                int perPage = 0;
                run.Run(
                    Click("tsmiAbout"),
                    (main, dialog) => { if (!(dialog is AboutDialog)) return false; about = ProgramRun.MessageText(dialog); dialog.Close(); return true; },
                    (main, dialog) => dialog == null,
                    Click("tsmiShowDebug"),
                    (main, dialog) => { if (dialog == null) return false; debugWindow = dialog.GetType().Name; dialog.Close(); return true; },
                    (main, dialog) => dialog == null,
                    Click("tsmiDetailedLogging"),
                    (main, dialog) => { if (!ProgramRun.IsMessageBox(dialog)) return false; notice = ProgramRun.MessageText(dialog); ProgramRun.Answer(dialog, null); return true; },
                    (main, dialog) => dialog == null,
                    Click("tsgmiDetails"),
                    (main, dialog) =>
                    {
                        var items = ProgramRun.Field<ToolStripDropDownButton>(main, "tsddbtnFilesPerPage").DropDownItems.Cast<ToolStripItem>();
                        // The files-per-page button holds one item per choice, and the choice is
                        // matched by the text "50".
                        items.First(i => i.Text == "50").PerformClick();
                        return true;
                    },
                    (main, dialog) =>
                    {
                        var files = ProgramRun.Field<FilesView>(main, "mFileMetaView");
                        view = ProgramRun.All(files).OfType<ListView>().First().View;
                        perPage = files.FilesPerPage;
                        return true;
                    });
                Assert.Contains(AboutDialog.AssemblyVersion.ToString(), about);
                Assert.Equal("DebugWindow", debugWindow);
                Assert.Contains("legközelebbi elindításától", notice);
                using (var keys = new DebugRegistryKey(true))
                {
                    // Clicking detailed logging flips the registry flag. It is set back here so
                    // the old value stays in place afterwards.
                    Assert.Equal(!logging, keys.Debug);
                    keys.Debug = logging;
                }
                Assert.Equal(View.Details, view);
                Assert.Equal(50, perPage);
            }
        }

        [Fact]
        public void HelpMenuSavesTheLogsWhereTheUserPicksAndOpensTheManualAndThePricesPage()
        {
            using (var run = new ProgramRun())
            {
                string opened = run.FakeOpener();
                string target = Path.Combine(run.Dir, "naplok");
                Directory.CreateDirectory(target);
                Directory.CreateDirectory(Path.Combine(ProgramRun.WorkDirectory, "Log"));
                // A rotated debug log is placed in the work directory's Log folder, so the saved
                // copy can be checked by its content.
                string log = Path.Combine(ProgramRun.WorkDirectory, "Log", "eArchivum_debug.log.1");
                File.WriteAllText(log, "korábbi napló");
                string notice = null, manual = null;
                run.Run(
                    Click("tsmiSaveLogs"),
                    (main, dialog) =>
                    {
                        // Mono's folder dialog: the folder is chosen on the dialog, then OK.
                        if (dialog != null && dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) is FolderBrowserDialog picker)
                        {
                            picker.SelectedPath = target;
                            dialog.BeginInvoke((Action)((Button)dialog.AcceptButton).PerformClick);
                            return false;
                        }
                        if (!ProgramRun.IsMessageBox(dialog)) return false;
                        notice = ProgramRun.MessageText(dialog);
                        ProgramRun.Answer(dialog, null);
                        return true;
                    },
                    (main, dialog) => dialog == null,
                    Click("tsmiManual"),
                    // The manual named to the opener, from the program's folder (the current one).
                    (main, dialog) => { if (!File.Exists(opened)) return false; manual = File.ReadAllText(File.ReadAllLines(opened)[0]); return true; },
                    Click("tsmiPrices"),
                    (main, dialog) => File.ReadAllLines(opened).Length == 2);
                File.Delete(log);
                Assert.Contains("kész", notice);
                Assert.Equal("korábbi napló", File.ReadAllText(Path.Combine(target, "eArchivum_debug.log.1")));
                Assert.Equal(new[] { "eArchivum_help.pdf", MainForm.ARCHIVES_PRICES_PAGE }, File.ReadAllLines(opened));
                Assert.StartsWith("%PDF", manual);
            }
        }
    }
}

/*
 * Opens the settings dialog of the running client, lists its pages and the text values they
 * loaded, changes the maximum file name length and saves. The first save is refused with a message
 * naming the archive's upload address, because the service addresses point at the test host. After
 * they are replaced with the archive's own addresses the second save goes through. The registry is
 * then read back for the saved values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eArchivum.Winforms.Settings;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>The settings pages load their registry values and save them on OK.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsPagesLoadAndSaveTheirRegistryValues()
        {
            using (var run = new ProgramRun())
            {
                // A known value is written first so the change to 120 can be seen in the registry
                // afterwards.
                using (var keys = new GeneralRegistryKeys(true))
                    keys.MaxFilenameLength = 100;
                string[] pages = null, loaded = null;
                string refusal = null;
                run.Run(
                    (main, dialog) => { ProgramRun.Later(main, "tsmiSettings_Click"); return true; },
                    (main, dialog) =>
                    {
                        if (!(dialog is AppSettingsDialog)) return false;
                        // The dialog keeps its pages as the values of a private dictionary,
                        // mSettingsPanels, and every control of every page is searched.
                        var panels = ProgramRun.Field<System.Collections.IDictionary>(dialog, "mSettingsPanels").Values.Cast<Control>().ToList();
                        pages = panels.Select(c => c.GetType().Name).OrderBy(n => n).ToArray();
                        // The text box values across all pages are later checked for the test
                        // host's upload address and the acknowledgement folder.
                        loaded = panels.SelectMany(ProgramRun.All).OfType<TextBox>().Select(t => t.Text).ToArray();
                        panels.SelectMany(ProgramRun.All).OfType<NumericUpDown>().First(n => n.Name == "nupMaxFilenameLength").Value = 120;
                        ProgramRun.Answer(dialog, DialogResult.OK);
                        return true;
                    },
                    // The archive's addresses only: the stand-in's are refused.
                    (main, dialog) => { if (!ProgramRun.IsMessageBox(dialog)) return false; refusal = ProgramRun.MessageText(dialog); ProgramRun.Answer(dialog, null); return true; },
                    (main, dialog) =>
                    {
                        if (!(dialog is AppSettingsDialog)) return false;
                        var panels = ProgramRun.Field<System.Collections.IDictionary>(dialog, "mSettingsPanels").Values.Cast<Control>();
                        // Every text box holding a test host address is changed to the archive's:
                        // the submit address becomes the upload address, and any other becomes the
                        // main one.
                        foreach (TextBox box in panels.SelectMany(ProgramRun.All).OfType<TextBox>().Where(t => t.Text.StartsWith(run.Host.Options.BaseUrl.TrimEnd('/'))))
                            box.Text = box.Text.EndsWith("submit") ? "https://upload.archive-service.example/submit" : "https://archive.archive-service.example";
                        ProgramRun.Answer(dialog, DialogResult.OK);
                        return true;
                    },
                    (main, dialog) => dialog == null);
                Assert.Contains("https://upload.archive-service.example/submit", refusal);
                // The page type names as they stand, sorted by name.
                Assert.Equal(new[] { "AckonwledgementSettings", "DownloadSettings", "DriveScanScheduleSettings", "DriveScanSettings", "GeneralSettings", "PKCS11Settings", "ShellDossierSettings", "UploadSettings" }, pages);
                Assert.Contains(run.Host.Options.BaseUrl + "submit", loaded);
                Assert.Contains(run.AckDirectory, loaded);
                using (var keys = new GeneralRegistryKeys(false))
                    Assert.Equal(120, keys.MaxFilenameLength);
                using (var keys = new ArchivesServerRegistryKeys(false))
                    Assert.Equal("https://upload.archive-service.example/submit", keys.UploadUrl);
            }
        }
    }
}

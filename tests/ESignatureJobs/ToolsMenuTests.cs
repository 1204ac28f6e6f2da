using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Settings;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>Jobs of the started e-signature client's Tools menu.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class ToolsMenuTests
    {
        [Fact]
        public void SettingsPagesLoadAndSaveAndTheLanguageSwitches()
        {
            int pages = 0, step = 0;
            string language = null, shown = null;
            using (var run = new ProgramRun())
            {
                try
                {
                    run.Run((main, dialog) =>
                    {
                        var settings = dialog as ESzignoSettingsDialog;
                        if (step < 2 && ProgramRun.IsMessageBox(dialog)) throw new System.Exception("message: " + ProgramRun.MessageText(dialog));
                        if (dialog == null && step == 0) { step++; ProgramRun.Menu(main, "tsmiSettings"); }
                        else if (settings != null && step == 1)
                        {
                            step++;
                            // Every page shows; the general page switches the language.
                            foreach (var panel in settings.SettingPanels)
                            {
                                settings.SetSelectedSettingPanel(panel);
                                pages++;
                            }
                            ComboBox cb = ProgramRun.All(settings.SettingPanels.OfType<GeneralSettingsPanel>().First().ThisControl).OfType<ComboBox>().First(c => c.Name == "cbLanguage");
                            cb.SelectedItem = "English";
                            ProgramRun.Click(settings, "btnOK");
                        }
                        else if (dialog != null && step == 2)
                        {
                            // What the program says after saving (a restart notice) is noted and closed.
                            shown = dialog.GetType().Name;
                            dialog.Close();
                        }
                        else if (dialog == null && step == 2)
                        {
                            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProgramRun.KEY))
                            {
                                language = (string)key.GetValue("Language");
                            }
                            return true;
                        }
                        return false;
                    });
                }
                finally
                {
                    run.Dispose();
                    Program.SetGlobalCultureInfo();
                }
            }
            Assert.True(pages >= 12, "pages: " + pages);
            Assert.Equal("ENG", language);
            Assert.True(shown == null || shown.Contains("MessageBox"), shown);
        }
    }
}

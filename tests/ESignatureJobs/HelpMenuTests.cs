using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.WizardForWinForms;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>
    /// Jobs of the started e-signature client's Help menu and of its start: licence text, about,
    /// registration wizard, client and schema update.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class HelpMenuTests
    {
        [Fact]
        public void LicenceShowsTheShippedTextAndAboutTheVersion()
        {
            string licence = null, about = null;
            int step = 0;
            using (var run = new ProgramRun())
            {
                run.Run((main, dialog) =>
                {
                    if (dialog is LicenceDialog)
                    {
                        licence = ProgramRun.All(dialog).OfType<RichTextBox>().Single().Text;
                        dialog.Close();
                    }
                    else if (dialog is AboutDialog)
                    {
                        about = string.Join("|", ProgramRun.All(dialog).Select(c => c.Text));
                        dialog.Close();
                    }
                    else if (dialog == null && step == 0) { step++; ProgramRun.Menu(main, "tsmiLicence"); }
                    else if (dialog == null && step == 1 && licence != null) { step++; ProgramRun.Menu(main, "tsmiAbout"); }
                    return about != null;
                });
            }
            Assert.Contains("e-Szignó", licence);
            Assert.Contains(AboutDialog.AssemblyVersion.ToString(), about);
        }

        [Fact]
        public void RegistrationKeyIsRefusedAndTheWizardSaysSo()
        {
            string message = null;
            int step = 0;
            bool buttonsShown = false;
            using (var run = new ProgramRun())
            {
                run.Run((main, dialog) =>
                {
                    if (ProgramRun.IsMessageBox(dialog))
                    {
                        message = ProgramRun.MessageText(dialog);
                        dialog.Close();
                        return false;
                    }
                    var wizard = dialog as WizardHost;
                    if (wizard == null && dialog == null && step == 0) { step++; ProgramRun.Menu(main, "tsmiRegistration"); }
                    else if (wizard != null && message == null && step == 1) { step++; buttonsShown = ProgramRun.All(wizard).OfType<Button>().All(b => b.Right <= b.Parent.ClientSize.Width); ProgramRun.Click(wizard, "btnNext"); }
                    else if (wizard != null && message == null && step == 2)
                    {
                        step++;
                        ProgramRun.All(wizard).OfType<TextBox>().First(t => t.Name == "tbRegKey").Text = "0123-4567-89ab-cdef";
                        ProgramRun.Click(wizard, wizard.LastButton.Name);
                    }
                    else if (wizard != null && message != null) { wizard.Close(); return true; }
                    return false;
                });
            }
            Assert.Contains(Dalbetec.eSzigno.Client.LocalizedString.Instance.unable_reg, message);
            Assert.True(buttonsShown);
        }

        [Fact]
        public void StartOffersTheNewerClientAndUnpacksTheNewSchemas()
        {
            bool offered = false;
            using (var run = new ProgramRun())
            {
                File.WriteAllText(Path.Combine(run.Updates("client"), "eszigno-99.0.0.0.msi"), "telepítő");
                using (ZipArchive zip = ZipFile.Open(Path.Combine(run.Updates("schema"), "cegnyomtatvany-9.zip"), ZipArchiveMode.Create))
                using (var w = new StreamWriter(zip.CreateEntry("xsd/ceg.xsd").Open())) w.Write("<schema/>");
                string installer = Path.Combine(Folders.WorkDirectory.FullName, "_eszigno_setup_net.msi");
                string schema = Path.Combine(Folders.WorkDirectory.FullName, "schemas", "cegnyomtatvany", "xsd", "ceg.xsd");
                File.Delete(installer);
                if (File.Exists(schema)) File.Delete(schema);

                run.Run((main, dialog) =>
                {
                    if (dialog is YesNoDialog)
                    {
                        offered = true;
                        ProgramRun.Answer(dialog, DialogResult.Yes);
                        return false;
                    }
                    if (dialog != null && !(dialog is YesNoDialog) && File.Exists(installer))
                    {
                        dialog.Close();
                    }
                    return offered && File.Exists(installer) && File.Exists(schema);
                });
                Assert.Equal("telepítő", File.ReadAllText(installer));
                Assert.Equal("<schema/>", File.ReadAllText(schema));
                File.Delete(installer);
            }
        }
    }
}

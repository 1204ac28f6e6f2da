/*
 * Tests three jobs of the Tools menu in the started program: the settings pages and the language
 * switch, certificate import, listing and deletion, and signing a chosen file. Data locates the
 * test files next to the test assembly, and InStore and Remove look up and delete certificates in
 * current-user X509 stores by thumbprint. Remove also deletes the key container kept for a
 * certificate with a private key. Each test undoes what it changed, store entries or the global
 * culture, in a finally block.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>Jobs of the started e-signature client's Tools menu.</summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class ToolsMenuTests
    {
        /// <summary>
        /// Every settings page is shown in turn, English is chosen and saved, and the registry must
        /// then hold "ENG".
        /// </summary>
        [Fact]
        public void SettingsPagesLoadAndSaveAndTheLanguageSwitches()
        {
            // pages counts the panels shown; step orders the script.
            int pages = 0, step = 0;
            string language = null, shown = null;
            using (var run = new ProgramRun())
            {
                try
                {
                    run.Run((main, dialog) =>
                    {
                        var settings = dialog as ESzignoSettingsDialog;
                        // A message box before saving fails the test with its text.
                        if (step < 2 && ProgramRun.IsMessageBox(dialog)) throw new System.Exception("message: " + ProgramRun.MessageText(dialog));
                        if (dialog == null && step == 0) { step++; ProgramRun.Menu(main, "tsmiSettings"); }
                        else if (settings != null && step == 1)
                        {
                            step++;
                            // Every page shows; the general page switches the language.
                            foreach (var panel in settings.SettingPanels)
                            {
                                // Each panel is made the selected page, so every page is loaded
                                // once.
                                settings.SetSelectedSettingPanel(panel);
                                pages++;
                            }
                            // The language box is searched on the General page's control; First
                            // throws if it is missing.
                            ComboBox cb = ProgramRun.All(settings.SettingPanels.OfType<GeneralSettingsPanel>().First().ThisControl).OfType<ComboBox>().First(c => c.Name == "cbLanguage");
                            cb.SelectedItem = "English";
                            ProgramRun.Click(settings, "btnOK");
                        }
                        else if (dialog != null && step == 2)
                        {
                            // What the program says after saving (a restart notice) is noted and closed.
                            shown = dialog.GetType().Name;
                            // Closing it lets a later callback see no dialog and read the
                            // registry.
                            dialog.Close();
                        }
                        else if (dialog == null && step == 2)
                        {
                            // The saved language is read from ProgramRun.KEY while the program is
                            // still running.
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
                    // The program's global culture is set again after the run, because this test
                    // saved English as the language.
                    run.Dispose();
                    Program.SetGlobalCultureInfo();
                }
            }
            // At least 12 pages must have been shown.
            Assert.True(pages >= 12, "pages: " + pages);
            Assert.Equal("ENG", language);
            // Whatever followed the save, if anything, must be a message box.
            Assert.True(shown == null || shown.Contains("MessageBox"), shown);
        }

        /// <summary>
        /// Test data lives in ESignatureJobs/data two directories above the assembly's directory.
        /// </summary>
        static string Data(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(ToolsMenuTests).Assembly.Location), "..", "..", "ESignatureJobs", "data", name);
        }

        /// <summary>
        /// Opened read-only; validOnly false makes untrusted test certificates count too.
        /// </summary>
        static bool InStore(StoreName name, string thumbprint)
        {
            var store = new X509Store(name, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try { return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Count > 0; }
            finally { store.Close(); }
        }

        /// <summary>
        /// Removes every certificate with the thumbprint; no match removes nothing.
        /// </summary>
        static void Remove(StoreName name, string thumbprint)
        {
            var store = new X509Store(name, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            foreach (X509Certificate2 c in store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
            {
                // The key kept for the certificate (under the hex of its Mono.Security hash) goes with it.
                if (c.HasPrivateKey)
                {
                    // The Mono.Security type is loaded by name, and true makes a missing assembly
                    // throw instead of returning null.
                    System.Type mono = System.Type.GetType("Mono.Security.X509.X509Certificate, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
                    // The container name is the hash bytes as hex without dashes: BitConverter
                    // turns bytes 0A 1B into "0A-1B" and Replace makes it "0A1B".
                    string container = System.BitConverter.ToString((byte[])mono.GetProperty("Hash").GetValue(System.Activator.CreateInstance(mono, c.RawData))).Replace("-", "");
                    // Opening the container with PersistKeyInCsp false deletes the key from it
                    // when the provider is disposed.
                    using (var key = new System.Security.Cryptography.RSACryptoServiceProvider(new System.Security.Cryptography.CspParameters { KeyContainerName = container })) key.PersistKeyInCsp = false;
                }
                store.Remove(c);
            }
            store.Close();
        }

        /// <summary>
        /// A PFX is imported into the personal tab and a CER into the address-book tab; the CER is
        /// then deleted, and the store must match the list at each step.
        /// </summary>
        [Fact]
        public void CertificateManagementImportsAPfxAndACerListsAndDeletesThem()
        {
            // Thumbprints are read from the files before the run, so cleanup works even if the run
            // throws.
            string signer = new X509Certificate2(Data("signer.pfx"), "jelszo").Thumbprint;
            string partner = new X509Certificate2(Data("partner.cer")).Thumbprint;
            // Flags recorded inside the callbacks and asserted after cleanup.
            bool partnerListed = false, partnerGone = false, signerInStore = false, partnerInStore = false;
            int step = 0;
            try
            {
                using (var run = new ProgramRun())
                {
                    run.Run((main, dialog) =>
                    {
                        // Any message box means an import or delete failed.
                        if (ProgramRun.IsMessageBox(dialog)) throw new System.Exception("message: " + ProgramRun.MessageText(dialog));
                        if (ProgramRun.IsFileDialog(dialog))
                        {
                            // Steps up to 2 pick the PFX and later steps the CER.
                            ProgramRun.AnswerFileDialog(dialog, Path.GetFullPath(Data(step <= 2 ? "signer.pfx" : "partner.cer")));
                            return false;
                        }
                        if (dialog is InputDialog)
                        {
                            // The PFX password is typed into the input dialog.
                            ProgramRun.All(dialog).OfType<TextBox>().First().Text = "jelszo";
                            ProgramRun.Answer(dialog, DialogResult.OK);
                            return false;
                        }
                        var certs = dialog as CertificateManagementDialog;
                        // Step 0 opens certificate management; dialogs other than it wait for
                        // later callbacks.
                        if (dialog == null && step == 0) { step++; ProgramRun.Menu(main, "tsmiCertificates"); return false; }
                        if (certs == null) return false;
                        DataGridView grid = ProgramRun.All(certs).OfType<DataGridView>().First();
                        TabControl tabs = ProgramRun.All(certs).OfType<TabControl>().First();
                        // The hash column's values are compared with the thumbprints; steps stay
                        // put until the grid shows the change.
                        string[] listed = grid.Rows.Cast<DataGridViewRow>().Select(r => System.Convert.ToString(r.Cells["hash"].Value)).ToArray();
                        switch (step)
                        {
                            // First import goes to the personal tab, which is selected when the
                            // dialog opens.
                            case 1: step++; ProgramRun.Click(certs, "btnImport"); break;
                            case 2:
                                // The personal tab lists keyed certificates only: the imported PFX
                                // is there with its key.
                                if (!listed.Contains(signer) || !InStore(StoreName.My, signer)) break;
                                signerInStore = true;
                                step++;
                                // The address-book encryption tab is selected before the second
                                // import so the CER lands there.
                                tabs.SelectedTab = tabs.TabPages["tabPageAddressBookEnc"];
                                ProgramRun.Click(certs, "btnImport");
                                break;
                            case 3:
                                if (!listed.Contains(partner)) break;
                                partnerListed = true;
                                partnerInStore = InStore(StoreName.AddressBook, partner);
                                step++;
                                // Only the partner's row is selected before Delete.
                                grid.ClearSelection();
                                grid.Rows.Cast<DataGridViewRow>().First(r => System.Convert.ToString(r.Cells["hash"].Value) == partner).Selected = true;
                                ProgramRun.Click(certs, "btnDelete");
                                break;
                            case 4:
                                if (listed.Contains(partner)) break;
                                partnerGone = !InStore(StoreName.AddressBook, partner);
                                // The dialog is closed after the partner left both grid and store.
                                certs.Close();
                                return true;
                        }
                        return false;
                    });
                }
            }
            finally
            {
                // Both certificates are removed even when the run fails.
                Remove(StoreName.My, signer);
                Remove(StoreName.AddressBook, partner);
            }
            // Each assert names which step did not happen.
            Assert.True(signerInStore, "the PFX was not imported with its key into the personal store");
            Assert.True(partnerListed && partnerInStore, "the CER was not imported into the address book");
            Assert.True(partnerGone, "the deleted certificate stayed in the store");
        }

        /// <summary>
        /// A text file is added in the sign-files dialog and signed with a certificate of the
        /// personal store; no message may appear and the signed dossier must open in one tab.
        /// </summary>
        [Fact]
        public void SignFilesSignsTheChosenFileAndOpensTheSignedDossier()
        {
            int step = 0, tabs = 0;
            var messages = new System.Collections.Generic.List<string>();
            // partner.cer is added to the personal store for the run and removed in finally.
            var signer = new X509Certificate2(Data("partner.cer"));
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(signer);
            store.Close();
            try
            {
            using (var run = new ProgramRun())
            {
                string file = run.File("egy.txt", "aláírandó");
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ProgramRun.KEY))
                {
                    // The dialog's work directory setting points at run.Dir before the program
                    // starts.
                    key.SetValue(SignFilesDialog.SIGN_FILES_WORK_DIR, run.Dir);
                }
                run.Run((main, dialog) =>
                {
                    // Messages and exception dialogs are collected and closed; any one ends the
                    // run at its end and fails Assert.Empty.
                    if (ProgramRun.IsMessageBox(dialog) || dialog is ExceptionDialog)
                    {
                        messages.Add(ProgramRun.MessageText(dialog));
                        dialog.Close();
                        return false;
                    }
                    // Every file dialog is answered with the text file.
                    if (ProgramRun.IsFileDialog(dialog)) { ProgramRun.AnswerFileDialog(dialog, file); return false; }
                    var sign = dialog as SignFilesDialog;
                    if (dialog == null && step == 0)
                    {
                        // The signer, as the tests of the engine name it: a certificate of the
                        // user's store.
                        step++;
                        // The signer is set on the session, with null for its other two arguments.
                        main.DocumentViewContainer.XSignSession.SetSigningCertificate(signer, null, null);
                        ProgramRun.Menu(main, "tsmiSignFiles");
                    }
                    else if (sign != null && step == 1)
                    {
                        // A click on the add row's icon opens the file picker.
                        step++;
                        DataGridView grid = ProgramRun.All(sign).OfType<DataGridView>().First();
                        // A left click in the trash column of the grid's last row, the row for
                        // adding a file.
                        var click = new DataGridViewCellMouseEventArgs(grid.Columns["trash"].Index, grid.Rows.Count - 1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                        // BeginInvoke raises the click after this callback returns, so the file
                        // picker it opens comes to a later callback to be answered.
                        sign.BeginInvoke((System.Action)(() => typeof(DataGridView).GetMethod("OnCellMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { click })));
                    }
                    else if (sign != null && step == 2 && ProgramRun.All(sign).OfType<Button>().First(b => b.Name == "btnOk").Enabled)
                    {
                        step++;
                        // OK is clicked only once it is enabled, which needs the file to be
                        // listed.
                        ProgramRun.Click(sign, "btnOk");
                    }
                    else if (dialog == null && step == 3 && main.DocumentViewContainer.Tabs.Count > 0)
                    {
                        // Ends with the tab count once the dialog is gone; exactly one tab is
                        // expected, the signed dossier.
                        tabs = main.DocumentViewContainer.Tabs.Count;
                        return true;
                    }
                    // Ends the run early once a message was shown and closed.
                    return messages.Count > 0 && dialog == null;
                });
            }
            }
            finally
            {
                // The added certificate is removed even when the run fails.
                Remove(StoreName.My, signer.Thumbprint);
            }
            // No message or exception dialog appeared.
            Assert.Empty(messages);
            Assert.Equal(1, tabs);
        }
    }
}

/*
 * Runs the dossier view's send menu items against the services host, whose addresses the program
 * reads from its settings. SignedDossier builds and signs a dossier with the host's mobile key and
 * saves it into run.Dir. Run opens that file, clicks a menu item, hands each dialog to the test's
 * answer function and collects the texts of message boxes and exception dialogs. The tests then
 * look into the host's archive or received directory, or parse the saved dossier, and some wait
 * for the path from run.FakeOpener to appear once the program opens the service's answer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Shared;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>
    /// The e-dossier view's send jobs from the started program's menus to the services stand-in,
    /// which the settings the program reads point at: to the archive, online, and encryption for a
    /// certificate found by the certificate search.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class SendTests
    {
        /// <summary>A dossier signed by the stand-in's mobile user, as the engine writes one.</summary>
        static string SignedDossier(ProgramRun run, string name)
        {
            // A fresh GUID in Ident gives each dossier its own identifier.
            var dossier = new global::Services.Dossier { Title = "Szerződés", Type = "e-akta", Ident = "urn:test:" + Guid.NewGuid().ToString("N"), Created = global::Services.Dossier.IsoNow() };
            dossier.AddDocument("szerzodes.txt", "text/plain", "txt", System.Text.Encoding.UTF8.GetBytes("A szerződés szövege."));
            // Signed with the host's mobile key, its certificate embedded as base64 of the raw DER
            // bytes.
            dossier.Sign(run.Host.Keys.MobileKey, Convert.ToBase64String(run.Host.Keys.MobileCertificate.RawData));
            string path = Path.Combine(run.Dir, name);
            // These exact bytes are what the archive tests hash and what the online test compares.
            File.WriteAllBytes(path, dossier.Serialize());
            return path;
        }

        /// <summary>
        /// Opens the file, clicks the menu item, then hands each dialog to the script until the
        /// window is left with no dialog (then clicks the next menu item, if given); the message
        /// boxes' and error dialogs' texts are collected.
        /// </summary>
        static System.Collections.Generic.List<string> Run(ProgramRun run, string file, string menu, Func<Form, bool> answer, string thenMenu = null)
        {
            // Collected over the whole run and returned for the test's asserts.
            var messages = new System.Collections.Generic.List<string>();
            int step = 0;
            run.Run((main, dialog) =>
            {
                // Step 0 opens the file; step 1 waits for a tab and clicks menu; step 2 passes
                // dialogs to answer until it returns true; step 3 clicks thenMenu once, if given,
                // then ends when no dialog is left.
                if (step == 0 && dialog == null) { step++; main.DocumentViewContainer.OpenFile(new FileInfo(file)); }
                else if (step == 1 && dialog == null && main.DocumentViewContainer.Tabs.Count > 0) { step++; ProgramRun.Menu(main, menu); }
                else if (step >= 2 && (ProgramRun.IsMessageBox(dialog) || dialog is Dalbetec.Windows.Forms.ExceptionDialog)) { messages.Add(ProgramRun.MessageText(dialog)); dialog.Close(); }
                else if (step == 2 && dialog != null) { if (answer(dialog)) step++; }
                else if (step == 3 && dialog == null && thenMenu != null) { ProgramRun.Menu(main, thenMenu); thenMenu = null; }
                else if (step == 3 && dialog == null) return true;
                // Otherwise the run keeps waiting for the next callback.
                return false;
            });
            return messages;
        }

        /// <summary>Lets the archive check validate the dossier, then sends it.</summary>
        static bool SendToArchive(Form dialog)
        {
            // The metadata dialog gets a title and OK; false keeps Run passing dialogs.
            if (dialog is DossierMetaDataDialog)
            {
                var grid = ProgramRun.All(dialog).OfType<DataGridView>().Single();
                // The row whose first cell is dc:title has its second cell set; First throws if
                // the row is missing.
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "dc:title").Cells[1].Value = "Szerződés 2026";
                ProgramRun.Answer(dialog, DialogResult.OK);
            }
            else if (dialog is SendArchiveDialog && ProgramRun.All(dialog).OfType<Button>().First(b => b.Name == "btnSend").Enabled)
            {
                // Send is clicked only once it is enabled, and true moves Run to its last step.
                ProgramRun.Click(dialog, "btnSend");
                return true;
            }
            // Other dialogs, and a send dialog still disabled, are waited out.
            return false;
        }

        [Fact]
        public void TheSignedDossierIsCheckedAndSentToTheArchive()
        {
            using (var run = new ProgramRun())
            {
                // opened is the path the tests poll to see that the answer was opened.
                string file = SignedDossier(run, "archivalando.es3"), opened = run.FakeOpener();
                var messages = Run(run, file, "tsmiSendArchive", SendToArchive);

                // The archive is searched by the SHA-256 hex of the file's bytes; null means
                // nothing was archived.
                global::Services.Archive.Entry entry = run.Host.Archive.FindByHash(global::Services.Dossier.Sha256Hex(File.ReadAllBytes(file)));
                Assert.True(entry != null, "not archived; messages: " + string.Join(" | ", messages));
                Assert.Equal("archivalando.es3", entry.FileName);
                // Assert.Single requires exactly one message, and it must end with the localized
                // success text.
                Assert.EndsWith(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.send_success, Assert.Single(messages));
                // The service's answer is opened after the success message.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(opened), 10000), "the answer was not opened");
            }
        }

        /// <summary>
        /// The archive address is pointed at a submit path the host refuses; no archive entry and
        /// no success text may follow, and an error must name the file.
        /// </summary>
        [Fact]
        public void AnArchiveThatRefusesTheUploadIsReportedAndNoSuccessClaimed()
        {
            using (var run = new ProgramRun())
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ProgramRun.KEY))
                {
                    // Written under ProgramRun.KEY before Run starts the program, so it is read at
                    // start.
                    key.SetValue("ArchiveURL", run.Host.Options.BaseUrl + "submit/nincs");
                }
                string file = SignedDossier(run, "elutasitott.es3");
                var messages = Run(run, file, "tsmiSendArchive", SendToArchive);

                // Nothing with the file's hash reached the archive.
                Assert.Null(run.Host.Archive.FindByHash(global::Services.Dossier.Sha256Hex(File.ReadAllBytes(file))));
                Assert.DoesNotContain(messages, m => m.EndsWith(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.send_success));
                // The error text names the refused file.
                Assert.Contains(messages, m => m.Contains("elutasitott.es3"));
            }
        }

        /// <summary>
        /// The first address of the send-online list is chosen and the dossier sent; the host must
        /// receive the same bytes and the receipt must be opened.
        /// </summary>
        [Fact]
        public void TheDossierIsSentOnlineToAnAddressChosenFromTheList()
        {
            using (var run = new ProgramRun())
            {
                string file = SignedDossier(run, "bekuldendo.es3"), opened = run.FakeOpener();
                var messages = Run(run, file, "tsmiSendOnline", dialog =>
                {
                    // Other dialogs are ignored and Run keeps waiting.
                    if (!(dialog is SendOnlineDialog)) return false;
                    // The list holds the addresses of the setting; the first one is chosen.
                    ProgramRun.All(dialog).OfType<ListView>().Single().Items[0].Selected = true;
                    // Choose moves the selected address in before Send.
                    ProgramRun.Click(dialog, "btnChoose");
                    ProgramRun.Click(dialog, "btnSend");
                    return true;
                });

                // The host keeps the upload under a name ending with the file name; Single
                // requires exactly one such file.
                string received = Directory.GetFiles(Path.Combine(run.Host.Options.DataDirectory, "received"), "*bekuldendo.es3").Single();
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(received));
                Assert.EndsWith(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.send_success, Assert.Single(messages));
                // Waits up to ten seconds for the receipt to be opened.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(opened), 10000), "the receipt was not opened");
            }
        }

        /// <summary>
        /// The recipient is found by the dialog's search, ticked and the dossier saved through
        /// tsmiSave; the saved file must list only that certificate as recipient.
        /// </summary>
        [Fact]
        public void TheDossierIsEncryptedForACertificateFoundByTheSearch()
        {
            using (var run = new ProgramRun())
            {
                string file = SignedDossier(run, "titkositando.es3");
                // found is the host's mobile certificate, the one the search is expected to
                // return.
                System.Security.Cryptography.X509Certificates.X509Certificate2 found = run.Host.Keys.MobileCertificate;
                string listed = null;
                // state orders the steps inside the certificate select dialog, which stays open
                // over several callbacks.
                int state = 0;
                try
                {
                    var messages = Run(run, file, "tsmiEdossierCertEncrypt", dialog =>
                    {
                        // Answered No, returning false so the selection dialog that follows is
                        // handled.
                        if (dialog is SetEncryptionCertDialog) { ProgramRun.Click(dialog, "btnNo"); return false; }
                        if (!(dialog is EncryptionCertSelectDialog)) return false;
                        var search = (ComboBox)ProgramRun.All(dialog).Single(c => c.Name == "cbCertSearchInput");
                        var grid = ProgramRun.All(dialog).OfType<DataGridView>().Single();
                        if (state == 0)
                        {
                            // Typed: five letters start the search.
                            state++;
                            // Setting Text from code does not raise TextUpdate, so the protected
                            // raiser is called through reflection after focusing the box.
                            search.Focus();
                            search.Text = "mobil";
                            typeof(ComboBox).GetMethod("OnTextUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(search, new object[] { EventArgs.Empty });
                        }
                        else if (state == 1 && search.Items.Count > 1)
                        {
                            // The hit chosen from the drop-down: its certificate is fetched into the list.
                            state++;
                            // Waits until the drop-down holds more than one item, then takes item
                            // 1 as the hit.
                            listed = (string)search.Items[1];
                            search.SelectedIndex = 1;
                            // No drop-down was really shown, so its closing is raised by
                            // reflection to pick the hit.
                            typeof(ComboBox).GetMethod("OnDropDownClosed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(search, new object[] { EventArgs.Empty });
                        }
                        else if (state == 2)
                        {
                            // Ticked as a recipient, then OK.
                            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((System.Security.Cryptography.X509Certificates.X509Certificate2)r.Tag).Thumbprint == found.Thumbprint);
                            // The check box cell is made current and put into edit mode before its
                            // edit value is set to true.
                            grid.CurrentCell = row.Cells[0];
                            grid.BeginEdit(false);
                            ((IDataGridViewEditingCell)row.Cells[0]).EditingCellFormattedValue = true;
                            // OnCellMouseUp is protected; a left click in column 0 of the row is
                            // raised through reflection.
                            var mouseUp = typeof(DataGridView).GetMethod("OnCellMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                            var args = new object[] { new DataGridViewCellMouseEventArgs(0, row.Index, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) };
                            mouseUp.Invoke(grid, args);
                            // Released once more in the cell beside the box: it stays ticked, and the recipient is listed once.
                            mouseUp.Invoke(grid, args);
                            // The dialog must hold exactly one recipient after both releases.
                            Assert.Single(((EncryptionCertSelectDialog)dialog).RecipientList);
                            ProgramRun.Click(dialog, "btnOk");
                            // true lets Run reach its last step, where tsmiSave is clicked.
                            return true;
                        }
                        return false;
                    }, "tsmiSave");
                    // The listed item is expected as text with the address between angle brackets;
                    // ?. keeps a null item from throwing, so the Equal fails instead.
                    Assert.Equal("mobil@example.org", listed?.Split('<', '>')[1]);
                    // Saved encrypted for the certificate the server answered with.
                    global::Services.Dossier saved = global::Services.Dossier.Parse(File.ReadAllBytes(file));
                    // The first document's recipients are exactly the found certificate, as base64
                    // of its raw bytes.
                    Assert.Equal(new[] { Convert.ToBase64String(found.RawData) }, saved.Documents[0].Recipients);
                }
                finally
                {
                    // Found is removed from the user's AddressBook store even when the test fails,
                    // so later runs start without it.
                    var book = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.AddressBook, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
                    book.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
                    book.Remove(found);
                    book.Close();
                }
            }
        }
    }
}

/*
 * Drives the started program through ProgramRun.Run. Each callback gets the main window and the
 * current dialog (or null) and returns true to end the run. A step counter moves on only when the
 * expected window is present, so the script takes one action per callback. The mail test points
 * MAPI32_OUTBOX at a directory, reads the attachments of the .eml files written there with
 * MimeKit, and checks the counters under STATISTIC_KEY over three runs. The second test puts a
 * krcreator directory first on PATH and checks the envelope file written through it. Both
 * environment variables are process-wide, so each is restored in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>
    /// Sending from the started e-signature client: a saved e-dossier and a PDF by e-mail (the
    /// MAPI32 stand-in, as the mail program, writes each message into its outbox) and an e-dossier to
    /// e-KAPU (the krcreator stand-in found as java through PATH); and the usage counters, kept
    /// from one start to the next and reported to the stand-in server.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class SendJobsTests
    {
        /// <summary>
        /// Current-user registry key holding the usage counters and the "Sent" time of the last
        /// report; the tests write and read it directly to set up and check each start.
        /// </summary>
        const string STATISTIC_KEY = @"Software\Dalbetec\eszigno3\Statistic";

        /// <summary>A dossier with one document, saved, opened in a view of the program.</summary>
        static void OpenSavedDossier(MainForm main, string path, string text)
        {
            // A plain e-dossier, as the program makes one: no schema namespace left by an earlier test.
            main.DocumentViewContainer.XSignSession.SetCustomNamespace(String.Empty, String.Empty);
            // The dossier comes from the view's own session and is disposed right after saving,
            // before the view opens the file at path.
            using (ES3Dossier dossier = main.DocumentViewContainer.XSignSession.NewDossier())
            {
                // One UTF-8 text document named level.txt with the Base64 transformation; the
                // saved file is later compared byte for byte with the mailed attachment.
                dossier.InsertDocument(Encoding.UTF8.GetBytes(text), "level.txt", Transformations.Base64);
                dossier.Save(path);
            }
            // The file is opened through the program's own open path, so the send menu items act
            // on this view.
            main.DocumentViewContainer.OpenFile(new FileInfo(path));
        }

        /// <summary>The bytes attached under the name to a message in the outbox.</summary>
        static byte[] Attached(string outbox, string name)
        {
            // Every .eml in the outbox is searched and the first attachment with that file name
            // wins, so message order does not matter; null if none matches, which makes the
            // caller's Assert.Equal fail.
            foreach (string eml in Directory.GetFiles(outbox, "*.eml"))
            {
                // Only MimePart attachments are matched; attached messages are dropped by OfType.
                MimeKit.MimePart part = MimeKit.MimeMessage.Load(eml).Attachments.OfType<MimeKit.MimePart>().FirstOrDefault(p => p.FileName == name);
                if (part == null) continue;
                using (var bytes = new MemoryStream())
                {
                    // DecodeTo undoes the transfer encoding, so the bytes compare with the file on
                    // disk rather than its encoded text.
                    part.Content.DecodeTo(bytes);
                    return bytes.ToArray();
                }
            }
            return null;
        }

        /// <summary>Sets the Advanced settings page's usage statistics consent and saves it.</summary>
        static void Consent(Form dialog, bool accepted)
        {
            // The cast throws unless the callback's dialog is the settings dialog.
            var settings = (ESzignoSettingsDialog)dialog;
            var panel = settings.SettingPanels.OfType<AdvancedSettingsPanel>().First();
            // The Advanced page is made the selected page before its check box is searched under
            // panel.ThisControl.
            settings.SetSelectedSettingPanel(panel);
            ProgramRun.All(panel.ThisControl).OfType<CheckBox>().First(c => c.Name == "cbStatisticsAccepted").Checked = accepted;
            // OK saves the settings and closes the dialog, so a later callback sees no dialog and
            // the script continues.
            ProgramRun.Click(settings, "btnOK");
        }

        /// <summary>
        /// Three starts: the first turns statistics off and mails a dossier and a PDF; the second,
        /// with no recent report, must report nothing and turns statistics on; the third must write
        /// exactly one report carrying the count.
        /// </summary>
        [Fact]
        public void SendByMailFromADossierAndAPdfWritesTheMessagesAndTheNextStartReportsTheCount()
        {
            // Filled by the third run and checked after the ProgramRun is disposed.
            string report = null;
            // step orders the script; quiet counts idle callbacks after the second message so a
            // late error box can still show.
            int step = 0, quiet = 0;
            using (var run = new ProgramRun())
            {
                // Reported just now, no mail sent yet.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(STATISTIC_KEY))
                {
                    // "Sent" set to now makes this start count as just reported; the counter
                    // starts at 0 as a DWORD.
                    key.SetValue("Sent", Convert.ToString(DateTime.Now));
                    key.SetValue("ES3_SendMailFromMenu", 0, RegistryValueKind.DWord);
                }
                // pdf is the path of a minimal PDF written into run.Dir, opened and mailed at step
                // 4.
                string path = Path.Combine(run.Dir, "level.es3"), pdf = run.File("szamla.pdf", "%PDF-1.4\n1 0 obj <<>> endobj\ntrailer <<>>\n%%EOF\n");
                string outbox = Path.Combine(run.Dir, "outbox");
                // Set before Run starts the program so its mail path writes into outbox.
                Environment.SetEnvironmentVariable("MAPI32_OUTBOX", outbox);
                try
                {
                    // Each callback first looks for an open message box, then advances the script.
                    run.Run((main, dialog) =>
                    {
                        // A failure would show the program's message from the mail thread.
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(ProgramRun.IsMessageBox);
                        if (box != null)
                        {
                            // The box is closed through BeginInvoke after this callback returns,
                            // and the exception ends the run with the box's text read from its
                            // private msgbox_text field.
                            box.BeginInvoke((Action)box.Close);
                            throw new Exception("message: " + box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                        }
                        // sent counts written messages; 0 while the outbox directory does not yet
                        // exist.
                        int sent = Directory.Exists(outbox) ? Directory.GetFiles(outbox, "*.eml").Length : 0;
                        // The usage statistics turned off first.
                        if (dialog is ESzignoSettingsDialog && step == 1) { step++; Consent(dialog, false); }
                        // While any dialog is open no menu action is taken.
                        if (dialog != null) return false;
                        // Step 4 waits for the first message before opening the PDF, so the two
                        // sends never overlap.
                        if (step == 0) { step++; ProgramRun.Menu(main, "tsmiSettings"); }
                        else if (step == 2) { step++; OpenSavedDossier(main, path, "levél"); }
                        else if (step == 3) { step++; ProgramRun.Menu(main, "tsmiSendAsEmail"); }
                        else if (step == 4 && sent == 1) { step++; main.DocumentViewContainer.OpenFile(new FileInfo(pdf)); }
                        else if (step == 5) { step++; ProgramRun.Menu(main, "tsmiSendAsEmail"); }
                        // Sent, and no message follows.
                        return step == 6 && sent == 2 && ++quiet > 10;
                    });
                }
                finally
                {
                    // Cleared even when the run throws.
                    Environment.SetEnvironmentVariable("MAPI32_OUTBOX", null);
                }
                // Both attachments must equal the files on disk byte for byte.
                Assert.Equal(File.ReadAllBytes(path), Attached(outbox, "level.es3"));
                Assert.Equal(File.ReadAllBytes(pdf), Attached(outbox, "szamla.pdf"));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(STATISTIC_KEY, true))
                {
                    // Read back as a boxed int, so it compares with 1.
                    Assert.Equal(1, key.GetValue("ES3_SendMailFromMenu"));
                    // A period later.
                    key.DeleteValue("Sent");
                }

                // Turned off: a period later, the start reports nothing; then turned on again.
                string reports = Path.Combine(run.Host.Options.DataDirectory, "statistics");
                // Second start: after 20 idle callbacks, long enough for a start-up report to
                // appear, consent is turned back on.
                step = quiet = 0;
                run.Run((main, dialog) =>
                {
                    if (dialog == null && step == 0 && ++quiet > 20) { step++; ProgramRun.Menu(main, "tsmiSettings"); }
                    else if (dialog is ESzignoSettingsDialog && step == 1) { step++; Consent(dialog, true); }
                    return dialog == null && step == 2;
                });
                // With consent off no file may exist in the statistics directory of the services
                // host.
                Assert.False(Directory.Exists(reports) && Directory.GetFiles(reports).Length > 0, "a report was sent while turned off");
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(STATISTIC_KEY))
                {
                    // No report was made, so "Sent" stays deleted.
                    Assert.Null(key.GetValue("Sent"));
                }

                // Third start, with consent on and no "Sent": the callback polls the statistics
                // directory until a report file appears and keeps its text.
                run.Run((main, dialog) =>
                {
                    string file = Directory.GetFiles(reports).FirstOrDefault();
                    if (file != null) report = File.ReadAllText(file);
                    return report != null;
                });
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(STATISTIC_KEY))
                {
                    // After reporting, the counter is back at 0.
                    Assert.Equal(0, key.GetValue("ES3_SendMailFromMenu"));
                }
                // Exactly one report over all three starts.
                Assert.Single(Directory.GetFiles(reports));
            }
            // The report is JSON text holding the counter's value from before the reset.
            Assert.Contains("\"ES3_SendMailFromMenu\": 1", report);
            Assert.Contains("\"Name\": \"eszigno3\"", report);
        }

        /// <summary>
        /// A saved dossier goes through the send dialog; the envelope written through the krcreator
        /// directory on PATH must name the sender, the chosen office and the file, then hold the
        /// dossier.
        /// </summary>
        [Fact]
        public void SendToEKapuWritesTheEnvelopeForTheChosenOffice()
        {
            string message = null, office = null;
            int step = 0;
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            // Resolved three directories above the test assembly; placed first on PATH so it wins
            // over any other match.
            string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SendJobsTests).Assembly.Location), "..", "..", "..", "stubs", "krcreator"));
            using (var run = new ProgramRun())
            {
                string path = Path.Combine(run.Dir, "bejegyzes.es3"), envelope = Path.Combine(run.Dir, "bejegyzes.kr");
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + oldPath);
                try
                {
                    run.Run((main, dialog) =>
                    {
                        // Step 0 saves and opens the dossier, step 1 clicks the menu item, step 2
                        // fills the send dialog, step 3 answers the save dialog; the first message
                        // box ends the run.
                        if (dialog == null && step == 0) { step++; OpenSavedDossier(main, path, "változásbejegyzési kérelem"); }
                        else if (dialog == null && step == 1) { step++; ProgramRun.Menu(main, "tsmiSendToEKapu"); }
                        else if (dialog is Dalbetec.eSzigno.Client.Shared.SendToEKapu && step == 2)
                        {
                            step++;
                            // The dialog's only text box takes the sender address.
                            ProgramRun.All(dialog).OfType<TextBox>().Single().Text = "ugyved@example.hu";
                            ComboBox to = ProgramRun.All(dialog).OfType<ComboBox>().Single();
                            // IndexOf gives -1 when the address is not listed, which leaves
                            // nothing selected and office null.
                            to.SelectedIndex = to.Items.IndexOf("pest@iroda.e-cegjegyzek.hu");
                            // Kept to compare with the envelope's "to" field.
                            office = (string)to.SelectedItem;
                            ProgramRun.Click(dialog, "btnOk");
                        }
                        else if (ProgramRun.IsFileDialog(dialog) && step == 3) { step++; ProgramRun.AnswerFileDialog(dialog, envelope); }
                        else if (ProgramRun.IsMessageBox(dialog)) { message = ProgramRun.MessageText(dialog); dialog.Close(); return true; }
                        // Any other window is left alone until the next callback.
                        return false;
                    });
                }
                finally
                {
                    // Restored even when the run throws.
                    Environment.SetEnvironmentVariable("PATH", oldPath);
                }
                // The program's success message names the envelope path.
                Assert.Contains("Állomány sikeresen mentve következő helyre: " + envelope, message);
                string kr = Encoding.UTF8.GetString(File.ReadAllBytes(envelope));
                // Each field is a tag with its length followed by the value on its own line: the
                // 17-character sender gives "from 17", the office "to 26", and bejegyzes.es3 "name
                // 13".
                Assert.StartsWith("KRSTUB-ENVELOPE 1\nfrom 17\nugyved@example.hu\nto 26\n" + office + "\nname 13\nbejegyzes.es3\n", kr);
                // The envelope ends with the dossier file's text and a newline.
                Assert.EndsWith("\n" + File.ReadAllText(path) + "\n", kr);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Xunit;

namespace Security.Tests.ESignatureDossier
{
    /// <summary>
    /// Starts the e-signature client from its entry point behind the licence check (the test's own
    /// XSSTUB_AcceptRegistration call) and plays a script on its UI thread, as a user would: each
    /// step waits for the window it needs (the main window with no dialog, or the named dialog)
    /// and acts on it; the dialogs are answered by the steps.
    /// </summary>
    internal class ProgramScript
    {
        [DllImport("xsign.dll")]
        private static extern void XSSTUB_AcceptRegistration();

        /// <summary>Acts on the main window (dialog == null) or the dialog; true when done.</summary>
        internal delegate bool Step(MainForm main, Form dialog);

        private readonly List<Step> mSteps = new List<Step>();
        // What a posted action threw: Mono keeps it for an EndInvoke that no one calls.
        private Exception mThrown;
        // Posted actions not yet returned: a click's handler runs on past the dialogs it opens,
        // and the next step waits for it.
        private int mPending;
        // The program's own modal dialogs open at this tick.
        private int mDialogs;

        private static string SchemaCheck => Dalbetec.eSzigno.Client.LocalizedString.Instance.schema_version_unable.Split('{')[0];

        public ProgramScript Add(Step step) { mSteps.Add(step); return this; }

        /// <summary>Runs the action later on the control's thread, keeping what it throws for the run's failure.</summary>
        private void Later(Control control, Action action)
        {
            mPending++;
            control.BeginInvoke((Action)(() =>
            {
                try { action(); }
                catch (Exception ex) { mThrown = mThrown ?? ex; }
                finally { mPending--; }
            }));
        }

        /// <summary>Acts on the main window once no dialog is open and the earlier steps' actions have returned.</summary>
        public ProgramScript Do(Action<MainForm> action)
        {
            return Add((main, dialog) => { if (dialog != null || mPending > 0) return false; action(main); return true; });
        }

        /// <summary>Goes on once no dialog is open, the earlier steps' actions have returned and the condition holds.</summary>
        public ProgramScript When(Func<MainForm, bool> condition)
        {
            return Add((main, dialog) => dialog == null && mPending == 0 && condition(main));
        }

        /// <summary>As Do, but later, so that a modal dialog the action opens lets the script go on.</summary>
        public ProgramScript Post(Action<MainForm> action)
        {
            return Add((main, dialog) => { if (dialog != null || mPending > 0) return false; Later(main, () => action(main)); return true; });
        }

        /// <summary>Clicks a menu or tool strip item of the main window (menus of the view merged in).</summary>
        public ProgramScript Click(string itemName)
        {
            return Add((main, dialog) =>
            {
                ToolStripItem item = Find(main.MainMenuStrip.Items, itemName) ?? Find(((ToolStrip)Field(main, "mainToolStrip")).Items, itemName);
                // Items are disabled while a dialog is up; one that stays disabled stops the script.
                if (dialog != null || mPending > 0 || item == null || !item.Enabled) return false;
                // Later, so that a modal dialog the click opens lets the script go on.
                Later(main, () =>
                {
                    if (item is ToolStripSplitButton) ((ToolStripSplitButton)item).PerformButtonClick();
                    else item.PerformClick();
                });
                return true;
            });
        }

        /// <summary>
        /// Acts on the dialog of the type (by name) once it is the topmost window and each posted
        /// action still running keeps a dialog open: a handler that goes on after the dialog it
        /// opened has closed (the certificate selector's takes the chosen certificate) comes first.
        /// </summary>
        public ProgramScript Dialog(string typeName, Action<Form> action)
        {
            return Add((main, dialog) =>
            {
                if (dialog == null || dialog.GetType().Name != typeName || mPending > mDialogs) return false;
                Later(dialog, () => action(dialog));
                return true;
            });
        }

        /// <summary>Answers the open or save file dialog with the path.</summary>
        public ProgramScript File(string path)
        {
            return Dialog("DialogForm", form =>
            {
                object fileDialog = Field(form, "owner");
                ((ComboBox)Field(fileDialog, "fileNameComboBox")).Text = path;
                ((Button)Field(fileDialog, "openSaveButton")).PerformClick();
            });
        }

        /// <summary>Reads a message box's text and presses its button.</summary>
        public ProgramScript Message(Action<string> read, string button = "OK")
        {
            return Add((main, dialog) =>
            {
                if (dialog == null || dialog.GetType().Name != "MessageBoxForm" || mPending > mDialogs) return false;
                read((string)Field(dialog, "msgbox_text"));
                Later(dialog, () => Press(dialog, button));
                return true;
            });
        }

        /// <summary>Presses the button of the dialog that gives the result.</summary>
        public ProgramScript Answer(string typeName, DialogResult result)
        {
            return Dialog(typeName, form => Buttons(form).First(b => b.DialogResult == result).PerformClick());
        }

        /// <summary>Chooses the signing certificate through the settings dialog's certificate selection.</summary>
        public ProgramScript ChooseSigningCertificate(string subjectName)
        {
            return Click("tsmiSettings")
                .Dialog("ESzignoSettingsDialog", form =>
                {
                    object panel = ((System.Collections.IEnumerable)Field(form, "mSettingPanels")).Cast<object>().First(p => p.GetType().Name == "DefaultCertSettingsPanel");
                    ((Button)Field(Field(panel, "signingCertSelect"), "btnSelect")).PerformClick();
                })
                .Dialog("CertificateSelectionDialog", form =>
                {
                    ListView list = form.Controls.OfType<ListView>().Single();
                    list.Items.Cast<ListViewItem>().First(i => i.Text == subjectName).Selected = true;
                    Press(form, "OK");
                })
                .Dialog("ESzignoSettingsDialog", form => ((Button)Field(form, "btnOK")).PerformClick());
        }

        /// <summary>Signs through the signing properties dialog, whatever item started it.</summary>
        public ProgramScript Sign(string itemName)
        {
            return Click(itemName).Answer("SignPropertiesDialog", DialogResult.OK);
        }

        public static void Press(Form form, string text)
        {
            Buttons(form).First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static IEnumerable<Button> Buttons(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is Button) yield return (Button)child;
                foreach (Button b in Buttons(child)) yield return b;
            }
        }

        public static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == name) return item;
                var dropDown = item as ToolStripDropDownItem;
                ToolStripItem found = dropDown != null ? Find(dropDown.DropDownItems, name) : null;
                if (found != null) return found;
            }
            return null;
        }

        public static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Runs the program with the files on the command line, plays the steps, then closes the
        /// main window (answering "don't save" for unsaved views). Fails with the step that did
        /// not come.
        /// </summary>
        public void Run(params string[] files)
        {
            // Later: a tick does not come while one is running, and closing may ask about saving.
            mSteps.Add((main, dialog) => { if (dialog != null || mPending > 0) return false; main.BeginInvoke((Action)main.Close); return true; });
            mSteps.Add((main, dialog) =>
            {
                // Unsaved documents: not saved.
                Form save = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SaveDialog" && f.Visible);
                if (save != null)
                {
                    Buttons(save).First(b => b.DialogResult == DialogResult.No).PerformClick();
                }
                return false;
            });
            string tempDir = Path.Combine(Path.GetTempPath(), "eszigno3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            string oldTempDir = Environment.GetEnvironmentVariable("TMPDIR");
            // The single-instance mutex lives in the temp folder: one of the test's own.
            Environment.SetEnvironmentVariable("TMPDIR", tempDir);
            // The update checks and the statistics report go to the services stand-in, which answers
            // them: no error of theirs shows on their own threads beside the program's window.
            var services = new Security.Tests.ESignatureJobs.ProgramRun();
            int step = 0;
            string unexpected = null, stuck = null;
            Dalbetec.XSign4Net.XSignSession session = null;
            MainForm shown = null;
            var waited = System.Diagnostics.Stopwatch.StartNew();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                // A form whose window is not made yet does not tell its thread: it waits a tick.
                try { forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.IsHandleCreated).ToArray(); }
                catch (InvalidOperationException) { return; }
                // An update check that fails reports from its own thread; the schema check's report
                // is told by its text, as its thread is not always known yet.
                Form[] checks = forms.Where(f => f is Dalbetec.Windows.Forms.ExceptionDialog && (f.InvokeRequired
                    || ((Dalbetec.Windows.Forms.ExceptionDialog)f).Message.StartsWith(SchemaCheck, StringComparison.Ordinal))).ToArray();
                foreach (Form f in checks)
                {
                    // One still open after the script's own steps fails the run.
                    if (step >= mSteps.Count - 2) unexpected = unexpected ?? f.Text + ": " + ((Dalbetec.Windows.Forms.ExceptionDialog)f).Message;
                    f.BeginInvoke((Action)f.Close);
                }
                forms = forms.Where(f => !f.InvokeRequired && !checks.Contains(f)).ToArray();
                MainForm main = forms.OfType<MainForm>().FirstOrDefault();
                if (main == null) return;
                shown = main;
                session = session ?? (Dalbetec.XSign4Net.XSignSession)Field(main, "mXSignSession");
                Form dialog = forms.LastOrDefault(f => f != main && f.Modal);
                mDialogs = forms.Count(f => f != main && f.Modal);
                if (dialog is Dalbetec.Windows.Forms.ExceptionDialog)
                {
                    unexpected = unexpected ?? string.Join(" ", dialog.Controls.OfType<Label>().Select(l => l.Text));
                }
                // A step that does not come in time stops the script: its dialogs are closed, then
                // the program as at the end.
                if (stuck == null && step < mSteps.Count - 2 && waited.Elapsed > TimeSpan.FromSeconds(20))
                {
                    stuck = "the program stopped before step " + step + "; windows: " + string.Join(", ", forms.Select(f => f.GetType().Name + ":" + f.Text
                        + (f.GetType().Name == "MessageBoxForm" ? ":" + Field(f, "msgbox_text") : "")));
                    step = mSteps.Count - 2;
                }
                if (stuck != null && dialog != null && dialog.GetType().Name != "SaveDialog")
                {
                    dialog.BeginInvoke((Action)dialog.Close);
                    return;
                }
                if (step < mSteps.Count && mSteps[step](main, dialog))
                {
                    step++;
                    waited.Restart();
                }
            };
            Exception error = null;
            var ui = new Thread(() =>
            {
                try
                {
                    // Mono's WindowsFormsSynchronizationContext posts through one static control,
                    // made on the first thread that used it: this run's thread takes it over.
                    var invoker = new Control();
                    invoker.CreateControl();
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invoker);
                    // Mono's file dialog starts in the folder the last one of the process left (a
                    // deleted one makes it refuse every path): this run's own.
                    typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                        .Invoke(null, new object[] { "FileDialog", "LastFolder", tempDir });
                    timer.Start();
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { files });
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    timer.Dispose();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            XSSTUB_AcceptRegistration();
            ui.Start();
            bool ended;
            try
            {
                ended = ui.Join(TimeSpan.FromSeconds(60));
                if (!ended && shown != null)
                {
                    // Its message loops end; the session is not taken from under a running program.
                    shown.BeginInvoke((Action)Application.ExitThread);
                    ended = ui.Join(TimeSpan.FromSeconds(10));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", oldTempDir);
                services.Dispose();
                // The next start makes a session of its own: this one goes, however the run ended.
                if (session != null && !session.Disposed && !ui.IsAlive) session.Dispose();
            }
            Assert.True(stuck == null, stuck + (unexpected != null ? "; " + unexpected : "") + (mThrown != null ? "; a step threw " + mThrown : ""));
            Assert.True(ended, "the program did not end" + (unexpected != null ? ": " + unexpected : ""));
            Assert.Null(error);
            Assert.Null(unexpected);
            Assert.Null(mThrown);
        }

        /// <summary>
        /// Before a start: no autosaved documents and the new-document dialog offered.
        /// </summary>
        public static void CleanStart()
        {
            Program.DeleteBackupFiles();
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DocumentViewContainer.REG_KEY_DONTASKAGAIN)
                .DeleteValue(DocumentViewContainer.REG_KEY_NEWFILEDIALOG, false);
        }
    }

    /// <summary>
    /// A signing certificate with its private key in the user's store, as a user has one: Mono
    /// keeps the key beside the store under the certificate's hash (SHA-256 of its signed part).
    /// Mono has no CertificateRequest, so the certificate is encoded by hand.
    /// </summary>
    internal sealed class StoreCertificate : IDisposable
    {
        public readonly X509Certificate2 Certificate;
        private readonly string mContainer;

        internal static byte[] Der(int tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            int n = body.Length;
            byte[] length = n < 128 ? new[] { (byte)n } : new byte[] { 0x82, (byte)(n >> 8), (byte)n };
            return new[] { (byte)tag }.Concat(length).Concat(body).ToArray();
        }

        internal static byte[] Int(byte[] n) => Der(2, n[0] < 0x80 ? new byte[0] : new byte[] { 0 }, n);

        internal static byte[] RsaOid(byte last) => Der(0x30, Der(6, new byte[] { 42, 134, 72, 134, 247, 13, 1, 1, last }), new byte[] { 5, 0 });

        internal static byte[] Time(int days) => Der(0x17, Encoding.ASCII.GetBytes(DateTime.UtcNow.AddDays(days).ToString("yyMMddHHmmss") + "Z"));

        /// <summary>
        /// A new key pair that Mono's store gives back: it hands a stored key on to its TLS library
        /// as DER integers padded to their full length, which that library refuses when one begins
        /// with a zero byte (3 keys in 300 here), and the certificate then shows without its key.
        /// </summary>
        private static RSACryptoServiceProvider NewKey()
        {
            while (true)
            {
                var key = new RSACryptoServiceProvider(2048);
                RSAParameters p = key.ExportParameters(true);
                if (new[] { p.D, p.P, p.Q, p.DP, p.DQ, p.InverseQ }.All(v => v[0] != 0)) return key;
                key.Dispose();
            }
        }

        /// <param name="keyUsage">The key usage bits as a DER bit string's content (unused bits first).</param>
        public StoreCertificate(string subject, params byte[] keyUsage)
        {
            using (var key = NewKey())
            {
                RSAParameters p = key.ExportParameters(false);
                byte[] name = new X500DistinguishedName(subject).RawData;
                byte[] usage = Der(0x30, Der(6, new byte[] { 0x55, 0x1d, 0x0f }), Der(1, new byte[] { 0xff }), Der(4, Der(3, keyUsage)));
                byte[] tbs = Der(0x30, Der(0xA0, Der(2, new byte[] { 2 })), Int(Guid.NewGuid().ToByteArray()), RsaOid(11), name,
                    Der(0x30, Time(-1), Time(30)), name,
                    Der(0x30, RsaOid(1), Der(3, new byte[] { 0 }, Der(0x30, Int(p.Modulus), Int(p.Exponent)))),
                    Der(0xA3, Der(0x30, usage)));
                byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                Certificate = new X509Certificate2(Der(0x30, tbs, RsaOid(11), Der(3, new byte[] { 0 }, signature)));
                using (var sha = SHA256.Create())
                {
                    mContainer = BitConverter.ToString(sha.ComputeHash(tbs)).Replace("-", "");
                }
                using (var stored = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = mContainer }))
                {
                    stored.ImportParameters(key.ExportParameters(true));
                    stored.PersistKeyInCsp = true;
                }
            }
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(Certificate);
            store.Close();
        }

        /// <summary>Non-repudiation and digital signature: a signing certificate.</summary>
        public static StoreCertificate Signer(string subject) => new StoreCertificate(subject, 6, 0xC0);

        public void Dispose()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(Certificate);
            store.Close();
            using (var stored = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = mContainer }))
            {
                stored.PersistKeyInCsp = false;
                stored.Clear();
            }
        }
    }
}

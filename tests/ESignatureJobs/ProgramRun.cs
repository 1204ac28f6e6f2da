using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Microsoft.Win32;
using Services;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>
    /// The started e-signature client: its own entry point on a UI thread of its own, behind the
    /// licence check (the test's XSSTUB_AcceptRegistration), with its settings pointing at the
    /// services stand-in started on free ports. Each timer tick hands the script the main window
    /// and the topmost dialog; the script clicks menus and answers dialogs, and says when it is done.
    /// </summary>
    sealed class ProgramRun : IDisposable
    {
        [DllImport("xsign.dll")]
        static extern void XSSTUB_AcceptRegistration();

        public const string KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0";
        readonly Dictionary<string, object> mSaved = new Dictionary<string, object>();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "esz-jobs-" + Guid.NewGuid().ToString("N"));
        public readonly ServiceHost Host;

        public ProgramRun()
        {
            Directory.CreateDirectory(Dir);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                foreach (string name in key.GetValueNames()) mSaved[name] = key.GetValue(name);
            }
            var options = new ServiceOptions { Port = FreePort(), Pop3Port = FreePort(), DataDirectory = Path.Combine(Dir, "server") };
            Host = ServiceHost.Start(options);
            global::Services.Program.WriteSettings(options);
        }

        public string Updates(string kind)
        {
            return Path.Combine(Host.Options.DataDirectory, "updates", kind);
        }

        public string File(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>The e-archive runs' recording xdg-open, first on PATH for this run; returns the file of what it was handed.</summary>
        public string FakeOpener()
        {
            return EArchiveJobs.ProgramRun.FakeOpener(Dir);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs the program until the script returns true, then closes its window. The start's
        /// new-document dialog and the closing's save question are answered with Cancel and No;
        /// other windows left open are closed, and an error or exception dialog among them fails the run.
        /// </summary>
        public void Run(Func<MainForm, Form, bool> script)
        {
            XSSTUB_AcceptRegistration();
            Dalbetec.eSzigno.Client.Program.DeleteBackupFiles();
            string oldTempDir = Environment.GetEnvironmentVariable("TMPDIR");
            string tempDir = Path.Combine(Dir, "tmp");
            Directory.CreateDirectory(tempDir);
            Environment.SetEnvironmentVariable("TMPDIR", tempDir);

            bool done = false, startDialogClosed = false, closing = false;
            Exception error = null;
            var seen = new List<string>();
            string last = null;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try { last = string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)") + ":" + f.Text)); } catch (Exception) { }
                // A worker's error dialog (shown on the worker's thread) is noted and closed.
                try
                {
                    foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f.InvokeRequired && f is Dalbetec.Windows.Forms.ExceptionDialog).ToArray())
                    {
                        seen.Add("worker's " + other.GetType().Name);
                        // One still open after the script fails the run.
                        if (done) error = error ?? new Exception("an error dialog of a worker is open after the script: " + other.Text + " [" + ((Dalbetec.Windows.Forms.ExceptionDialog)other).Message + "]");
                        other.BeginInvoke((Action)other.Close);
                    }
                }
                catch (InvalidOperationException) { }
                try { forms = Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToArray(); }
                catch (InvalidOperationException) { return; }
                MainForm main = forms.OfType<MainForm>().FirstOrDefault();
                Form dialog = forms.LastOrDefault(f => !(f is MainForm) && !(f is InitForm));
                if (dialog != null && (seen.Count == 0 || seen[seen.Count - 1] != dialog.GetType().Name)) seen.Add(dialog.GetType().Name);
                if (!done && watch.Elapsed > TimeSpan.FromSeconds(90))
                {
                    error = new TimeoutException("the script did not finish; windows seen: " + string.Join(", ", seen));
                    done = true;
                }
                try
                {
                    // Mono's file dialog says so when its remembered start folder is gone.
                    if (IsMessageBox(dialog) && MessageText(dialog).Contains("does not exist"))
                    {
                        dialog.Close();
                        return;
                    }
                    if (!startDialogClosed && dialog is NewFileDialog)
                    {
                        startDialogClosed = true;
                        dialog.Close();
                        return;
                    }
                    if (done)
                    {
                        if (dialog is SaveDialog) { Click(dialog, "btnNo"); return; }
                        if (dialog != null)
                        {
                            // An error dialog no step answered fails the run.
                            if (IsErrorDialog(dialog)) error = error ?? new Exception("an error dialog is open after the script: " + dialog.GetType().Name + ":" + dialog.Text + " [" + MessageText(dialog) + "]");
                            dialog.Close();
                            return;
                        }
                        // Closing may ask about unsaved documents: the ticks go on answering.
                        if (main != null && !closing) { closing = true; main.BeginInvoke((Action)main.Close); }
                        return;
                    }
                    if (main == null && dialog == null) return;
                    done = script(main, dialog);
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                    done = true;
                }
            };

            Exception runError = null;
            Control oldInvoker = null;
            var ui = new Thread(() =>
            {
                try
                {
                    oldInvoker = PostsToThisThread();
                    // Mono's file dialog starts in the folder it remembers (a missing one makes it
                    // complain): this run's own.
                    typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                        .Invoke(null, new object[] { "FileDialog", "LastFolder", Dir });
                    timer.Start();
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    runError = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            bool ended = ui.Join(TimeSpan.FromMinutes(3));
            // Other tests' windows post as they did before this run.
            PostsTo(oldInvoker);
            Environment.SetEnvironmentVariable("TMPDIR", oldTempDir);
            Assert.True(ended, "the program did not end; windows: " + last + "; seen: " + string.Join(", ", seen) + "; " + error);
            if (error != null) throw new Exception("the script failed", error);
            Assert.Null(runError);
        }

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts through one static control, made on the
        /// first thread that used it; a worker's results must reach the calling UI thread instead.
        /// </summary>
        /// <returns>The control posts went through before, for <see cref="PostsTo"/> afterwards.</returns>
        public static Control PostsToThisThread()
        {
            var invoker = new Control();
            invoker.CreateControl();
            return PostsTo(invoker);
        }

        public static Control PostsTo(Control invoker)
        {
            var field = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var old = (Control)field.GetValue(null);
            field.SetValue(null, invoker);
            return old;
        }

        // ---- what the scripts do with the program's windows ----

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Clicks a menu item of the main window by its name (after the tick, as a user would).</summary>
        public static void Menu(MainForm main, string name)
        {
            ToolStripMenuItem item = Items(main.MainMenuStrip.Items).First(i => i.Name == name);
            main.BeginInvoke((Action)item.PerformClick);
        }

        static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem sub in Items(item.DropDownItems)) yield return sub;
            }
        }

        /// <summary>Clicks a button of a form, found by its name or its text.</summary>
        public static void Click(Form form, string nameOrText)
        {
            Button button = All(form).OfType<Button>().First(b => b.Name == nameOrText || b.Text.Replace("&", "") == nameOrText);
            form.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>Clicks the button of a form that gives the result.</summary>
        public static void Answer(Form form, DialogResult result)
        {
            Button button = All(form).OfType<Button>().First(b => b.DialogResult == result);
            form.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>The text of a message box (Mono shows it as a form of its own).</summary>
        public static string MessageText(Form box)
        {
            return string.Join("\n", All(box).Select(c => c.Text).Concat(new[] { (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box) }).Where(t => !string.IsNullOrEmpty(t)));
        }

        public static bool IsMessageBox(Form form)
        {
            return form != null && form.GetType().FullName.Contains("MessageBox");
        }

        /// <summary>
        /// The programs' error dialogs: the exception dialog (006 ExceptionDialog, which the
        /// programs' own error handlers show) and a message box with the error icon (Mono's
        /// message box keeps its icon as an alert type).
        /// </summary>
        public static bool IsErrorDialog(Form form)
        {
            return form is Dalbetec.Windows.Forms.ExceptionDialog || (IsMessageBox(form)
                && form.GetType().GetField("alert_type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form).ToString() == "Error");
        }

        /// <summary>Answers Mono's file dialog with a full path.</summary>
        public static bool IsFileDialog(Form form)
        {
            return form != null && All(form).Any(c => c.GetType().Name == "MWFFileView");
        }

        public static void AnswerFileDialog(Form form, string path)
        {
            ComboBox name = All(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
        }

        bool mDisposed;

        public void Dispose()
        {
            if (mDisposed) return;
            mDisposed = true;
            Host.Dispose();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
            {
                foreach (string name in key.GetValueNames().Where(n => !mSaved.ContainsKey(n))) key.DeleteValue(name, false);
                foreach (var saved in mSaved) key.SetValue(saved.Key, saved.Value);
            }
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}

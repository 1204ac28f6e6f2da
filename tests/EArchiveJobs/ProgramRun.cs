using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Winforms;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Services;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.eArchivum.Winforms.Views;
using Xunit;

namespace Security.Tests.EArchiveJobs
{
    /// <summary>
    /// The started e-archive client: its own entry point on a UI thread of its own, behind the
    /// licence check (the test's XSSTUB_AcceptRegistration), with its settings pointing at the
    /// services stand-in started on free ports and an empty register. Each timer tick hands the
    /// current step the main window and the topmost dialog; a step returns true when it is done.
    /// </summary>
    sealed class ProgramRun : IDisposable
    {
        [DllImport("xsign.dll")]
        static extern void XSSTUB_AcceptRegistration();

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "earch-jobs-" + Guid.NewGuid().ToString("N"));
        public readonly ServiceHost Host;
        public FileManager Register;
        public readonly string AckDirectory;
        public static readonly string WorkDirectory;

        static ProgramRun()
        {
            // The program's work folder (ApplicationData) is read once per process: one for all runs.
            WorkDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dalbetec", "eArhivum");
        }

        public ProgramRun()
        {
            Directory.CreateDirectory(Dir);
            var options = new ServiceOptions { Port = FreePort(), Pop3Port = FreePort(), DataDirectory = Path.Combine(Dir, "server") };
            Host = ServiceHost.Start(options);
            global::Services.Program.WriteSettings(options);
            // The acknowledgement folder, as the user sets it on the settings page.
            AckDirectory = Path.Combine(Dir, "ack");
            Directory.CreateDirectory(AckDirectory);
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Dalbetec\e-Archivum\1.0"))
                key.SetValue("AckDestDir", AckDirectory);
            foreach (string file in new[] { "filemeta.xml", "filemeta.bak", "scanresult.txt", Path.Combine("trusted_certs", "archive.cer") })
                System.IO.File.Delete(Path.Combine(WorkDirectory, file));
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string File(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// An xdg-open first on PATH for this run, which writes each argument it is handed as a line
        /// of the returned file.
        /// </summary>
        public string FakeOpener()
        {
            return FakeOpener(Dir);
        }

        internal static string FakeOpener(string dir)
        {
            string opener = Path.Combine(dir, "bin", "xdg-open");
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            System.IO.File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> \"$0.txt\"\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x \"" + opener + "\"") { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(opener) + ":" + OldPath);
            return opener + ".txt";
        }

        static readonly string OldPath = Environment.GetEnvironmentVariable("PATH");

        /// <summary>An e-file the archive takes: a dossier signed by the service's mobile user, whose certificate is in the user's store.</summary>
        public string SignedEFile(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            X509Certificate2 owner = Host.Keys.MobileCertificate;
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(owner);
            store.Close();
            XSSTUB_AcceptRegistration();
            using (XSignSession session = new XSignSession())
            {
                session.Initialize(Dir, File("reg.xml", "<registration/>"), "");
                session.SetSigningCertificate(owner, null, null);
                using (ES3Dossier dossier = session.NewDossier())
                {
                    dossier.InsertDocument(Encoding.UTF8.GetBytes(text), name + ".txt", Transformations.Base64);
                    dossier.Sign(new SignProperties(null, null, null, null, null, null, null, SignatureCommentType.CT_COMMENT), null);
                    dossier.Save(path);
                }
            }
            return path;
        }

        /// <summary>A shell dossier of the program's own class around one document, with its title.</summary>
        public string ShellDossier(string name, string title)
        {
            string path = Path.Combine(Dir, name);
            XSSTUB_AcceptRegistration();
            using (XSignSession session = new XSignSession())
            {
                session.Initialize(Dir, File("reg.xml", "<registration/>"), "");
                var dossier = new Dalbetec.eArchivum.ShellDossier(session);
                dossier.Documents.Add(new FileInfo(File(name + ".txt", title)));
                dossier.Save(path, title);
            }
            return path;
        }

        /// <summary>
        /// Runs the program through the steps, then closes its window (message boxes left open
        /// are answered with their first button; an error or exception dialog left open fails the
        /// run) and reads its register back.
        /// </summary>
        public void Run(params Func<MainForm, Form, bool>[] steps)
        {
            XSSTUB_AcceptRegistration();
            int step = 0;
            Exception error = null;
            var seen = new List<string>();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToArray(); }
                catch (InvalidOperationException) { return; }
                MainForm main = forms.OfType<MainForm>().FirstOrDefault();
                Form dialog = forms.LastOrDefault(f => !(f is MainForm));
                if (dialog != null && (seen.Count == 0 || !seen[seen.Count - 1].StartsWith(dialog.GetType().Name + ":" + dialog.Text + " ["))) seen.Add(dialog.GetType().Name + ":" + dialog.Text + " [" + MessageText(dialog) + "]");
                if (step < steps.Length && watch.Elapsed > TimeSpan.FromSeconds(60))
                {
                    error = new TimeoutException("step " + step + " did not finish; windows seen: " + string.Join(", ", seen) + "; open: "
                        + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)") + (f.Modal ? "(modal)" : ""))));
                    step = steps.Length;
                }
                try
                {
                    if (step >= steps.Length)
                    {
                        if (dialog != null)
                        {
                            // An error dialog no step answered fails the run.
                            if (Security.Tests.ESignatureJobs.ProgramRun.IsErrorDialog(dialog))
                                error = error ?? new Exception("an error dialog is open after the last step: " + dialog.GetType().Name + ":" + dialog.Text + " [" + MessageText(dialog) + "]");
                            if (IsMessageBox(dialog)) Answer(dialog, null); else dialog.Close();
                            return;
                        }
                        if (main != null) { timer.Stop(); main.Close(); }
                        return;
                    }
                    if (main == null) return;
                    if (steps[step](main, dialog)) step++;
                }
                catch (Exception ex)
                {
                    error = error ?? new Exception("step " + step + "; windows seen: " + string.Join(", ", seen), ex);
                    step = steps.Length;
                }
            };

            Exception runError = null;
            var ui = new Thread(() =>
            {
                try
                {
                    // Mono's WindowsFormsSynchronizationContext posts through one static control,
                    // made on the first thread that used it; each run's worker results must reach
                    // this run's thread instead.
                    var invoker = new Control();
                    invoker.CreateControl();
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invoker);
                    timer.Start();
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    runError = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            // Started in its own folder, as the README starts it (.\trusted_certs, .\intermediate_certs).
            string oldDirectory = Environment.CurrentDirectory;
            // The single-instance lock lives in TMPDIR: one of this run's own, apart from programs started elsewhere.
            string oldTempDir = Environment.GetEnvironmentVariable("TMPDIR");
            Directory.CreateDirectory(Path.Combine(Dir, "tmp"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(Dir, "tmp"));
            Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "Dalbetec.eArchivum.Winforms", "bin", "Debug"));
            ui.Start();
            bool ended = ui.Join(TimeSpan.FromMinutes(3));
            Environment.CurrentDirectory = oldDirectory;
            Environment.SetEnvironmentVariable("TMPDIR", oldTempDir);
            Assert.True(ended, "the program did not end; seen: " + string.Join(", ", seen) + "; " + error);
            if (error != null) throw new Exception("the script failed", error);
            Assert.Null(runError);
            Register = new FileManager(new FileInfo(Path.Combine(WorkDirectory, "filemeta.xml")), new FileInfo(Path.Combine(WorkDirectory, "filemeta.bak")), null, new FileNameGenerator());
        }

        // ---- what the steps do with the program's windows ----

        /// <summary>Calls a handler or method of the main window, as its menu item, toolbar button or drop does.</summary>
        public static object Call(MainForm main, string method, params object[] args)
        {
            MethodInfo m = typeof(MainForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(main, args);
        }

        /// <summary>Clicks a handler after the tick, as a user does (modal dialogs it opens come to later steps).</summary>
        public static void Later(MainForm main, string handler)
        {
            main.BeginInvoke((Action)(() => Call(main, handler, main, EventArgs.Empty)));
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Clicks the button of a form with the result (null: its first button).</summary>
        public static void Answer(Form form, DialogResult? result)
        {
            Button button = All(form).OfType<Button>().First(b => result == null || b.DialogResult == result);
            form.BeginInvoke((Action)button.PerformClick);
        }

        public static bool IsMessageBox(Form form)
        {
            return form != null && form.GetType().FullName.Contains("MessageBox");
        }

        public static string MessageText(Form box)
        {
            if (box is Dalbetec.Windows.Forms.ExceptionDialog exceptionDialog)
                return exceptionDialog.Message + ": " + string.Join(" / ", exceptionDialog.Exceptions);
            return string.Join("\n", All(box).Select(c => c.Text).Concat(new[] { (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) }).Where(t => !string.IsNullOrEmpty(t)));
        }

        /// <summary>
        /// A step that answers each dialog of type T with the result (again on each tick until it
        /// is gone: a click just after the dialog opens may be lost), then goes on with next.
        /// </summary>
        public static Func<MainForm, Form, bool> Answering<T>(DialogResult result, Func<MainForm, Form, bool> next) where T : Form
        {
            return (main, dialog) =>
            {
                if (dialog is T) { Answer(dialog, result); return false; }
                return next(main, dialog);
            };
        }

        /// <summary>Answers Mono's file dialog with a full path.</summary>
        public static bool AnswerFileDialog(Form form, string path)
        {
            if (form == null || !All(form).Any(c => c.GetType().Name == "MWFFileView")) return false;
            ComboBox name = All(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
            return true;
        }

        /// <summary>Clicks a button of a form by its name.</summary>
        public static bool Click(Form form, string name)
        {
            Button button = form == null ? null : All(form).OfType<Button>().FirstOrDefault(b => b.Name == name && b.Enabled);
            if (button == null) return false;
            form.BeginInvoke((Action)button.PerformClick);
            return true;
        }

        /// <summary>Closes a progress dialog once its close button says it is done.</summary>
        public static bool CloseWhenDone(Form dialog, string doneText)
        {
            if (dialog == null) return false;
            Button close = All(dialog).OfType<Button>().FirstOrDefault(b => b.Enabled && b.Text == doneText);
            if (close == null) return false;
            dialog.BeginInvoke((Action)close.PerformClick);
            return true;
        }

        /// <summary>Selects a folder of the tree by the start of its text ("Törölt", "Keresési eredmények", ...), or a child of it.</summary>
        public static bool SelectFolder(MainForm main, string text, bool child = false)
        {
            var tree = Field<TreeView>(main, "treeViewFolders");
            TreeNode node = All(tree.Nodes).FirstOrDefault(n => n.Text.StartsWith(text));
            if (node == null || (child && node.Nodes.Count == 0)) return false;
            tree.SelectedNode = child ? node.Nodes[0] : node;
            return true;
        }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes)) yield return child;
            }
        }

        /// <summary>The register's rows the files view shows.</summary>
        public static List<DSFileMeta.FileMetaRow> Shown(MainForm main)
        {
            var view = Field<FilesView>(main, "mFileMetaView");
            return All(view).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Tag).OfType<DSFileMeta.FileMetaRow>().ToList();
        }

        /// <summary>Selects the register's rows in the files view (the folder "Összes" shown).</summary>
        public static bool Select(MainForm main, params string[] paths)
        {
            var view = Field<FilesView>(main, "mFileMetaView");
            foreach (ListViewItem item in All(view).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()))
                item.Selected = paths.Any(p => item.Tag is DSFileMeta.FileMetaRow row && (row.Path == p || row.FileName == p));
            return view.SelectedItems != null && view.SelectedItems.Count == paths.Length;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", OldPath);
            Host.Dispose();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}

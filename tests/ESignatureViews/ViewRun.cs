using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Xunit;

namespace Security.Tests.ESignatureViews
{
    /// <summary>
    /// The e-signature client's main window as the program joins it (session from
    /// Program.CreateXSignSession behind the test's XSSTUB_AcceptRegistration, MainForm with its
    /// DocumentViewContainer), on a UI thread of its own. The steps run one after another on that
    /// thread; the dialogs they open are recorded and answered (Yes/OK unless the test answers).
    /// The signer is a certificate with its key in the user's store, chosen as the default
    /// signing certificate through the settings the program reads.
    /// </summary>
    sealed class ViewRun : IDisposable
    {
        [DllImport("xsign.dll")]
        static extern void XSSTUB_AcceptRegistration();

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "esz-views-" + Guid.NewGuid().ToString("N"));
        public readonly X509Certificate2 Signer;
        readonly ESignatureDossier.StoreCertificate mStored;
        /// <summary>The dialogs seen: type name, title and (message boxes) text.</summary>
        public readonly List<string> Dialogs = new List<string>();
        /// <summary>Answers a dialog itself (true) or leaves it to the default answer.</summary>
        public Func<Form, bool> Answer = f => false;

        public ViewRun()
        {
            Directory.CreateDirectory(Dir);
            mStored = ESignatureDossier.StoreCertificate.Signer("CN=Teszt Aláíró " + Guid.NewGuid().ToString("N").Substring(0, 8));
            Signer = mStored.Certificate;
            using (var settings = new DefaultCertSettings(true))
            {
                settings.SetDefaultSigningCert(Signer);
            }
        }

        public void Dispose()
        {
            using (var settings = new DefaultCertSettings(true))
            {
                settings.SetDefaultSigningCert(null);
            }
            // The certificate goes from the store, and its key with it.
            mStored.Dispose();
        }

        public string File(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Starts the main window with the given files open, runs the steps one by one (each once
        /// no dialog is open and the previous one returned), then closes the window without saving.
        /// </summary>
        public void Run(string[] files, params Action<MainForm>[] steps)
        {
            Exception error = null;
            int next = 0;
            bool busy = false, closing = false;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.Visible).ToArray(); }
                catch (InvalidOperationException) { return; }
                Form dialog = forms.LastOrDefault(f => !(f is MainForm) && !(f is Dalbetec.Windows.Forms.ProgressDialog) && !(f is Dalbetec.eSzigno.Client.Shared.LongProcessWithStatus));
                MainForm main = forms.OfType<MainForm>().FirstOrDefault();
                if (dialog != null)
                {
                    string text = dialog.GetType().Name == "MessageBoxForm"
                        ? ":" + dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog) : "";
                    string seen = dialog.GetType().Name + ":" + dialog.Text + text;
                    if (Dialogs.Count == 0 || Dialogs[Dialogs.Count - 1] != seen) Dialogs.Add(seen);
                    if (closing || !Answer(dialog))
                    {
                        Button button = All(dialog).OfType<Button>().FirstOrDefault(b => closing ? b.DialogResult == DialogResult.No
                            : b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK);
                        dialog.BeginInvoke(button != null ? (Action)button.PerformClick : dialog.Close);
                    }
                    return;
                }
                // The files named open (in the window's first showing) before the first step.
                if (main == null || busy || closing || (next == 0 && main.DocumentViewContainer.Tabs.Count < files.Length)) return;
                if (next < steps.Length && watch.Elapsed < TimeSpan.FromSeconds(120) && error == null)
                {
                    Action<MainForm> step = steps[next++];
                    busy = true;
                    main.BeginInvoke((Action)(() =>
                    {
                        try { step(main); }
                        catch (Exception ex) { error = error ?? ex; }
                        busy = false;
                    }));
                    return;
                }
                if (next < steps.Length) error = error ?? new TimeoutException("steps left: " + (steps.Length - next));
                closing = true;
                main.BeginInvoke((Action)main.Close);
            };

            var ui = new Thread(() =>
            {
                try
                {
                    // Mono's WindowsFormsSynchronizationContext posts through one static control
                    // made on the first UI thread; the workers of this run report to this thread.
                    var invoker = new Control();
                    invoker.CreateControl();
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invoker);
                    timer.Start();
                    XSSTUB_AcceptRegistration();
                    using (var session = Program.CreateXSignSession())
                    using (var main = new MainForm(session, new SchemaLoader(), files))
                    {
                        Application.Run(main);
                    }
                    timer.Stop();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromMinutes(3)), "the window did not close; dialogs: " + string.Join(", ", Dialogs));
            if (error != null) throw new Exception("dialogs: " + string.Join(", ", Dialogs), error);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        // ---- the selected view's own members, as its menus and tree reach them ----

        public static object View(MainForm main) => main.DocumentViewContainer.SelectedView;

        public static T Member<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>Calls a handler of the selected view as the named menu item or button does.</summary>
        public static void Click(MainForm main, string handler, string sender)
        {
            object view = View(main);
            view.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { Member<object>(view, sender), EventArgs.Empty });
        }

        /// <summary>Left-clicks a node of the view's tree (path of indexes from the root).</summary>
        public static TreeNode Select(MainForm main, string tree, string handler, params int[] path)
        {
            TreeView view = Member<TreeView>(View(main), tree);
            TreeNode node = view.Nodes[path[0]];
            foreach (int i in path.Skip(1)) node = node.Nodes[i];
            view.SelectedNode = node;
            View(main).GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(View(main), new object[] { view, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
            return node;
        }

        public static string Tree(MainForm main, string tree)
        {
            var lines = new List<string>();
            Action<TreeNode, string> dump = null;
            dump = (n, indent) => { lines.Add(indent + n.Text); foreach (TreeNode c in n.Nodes) dump(c, indent + " "); };
            foreach (TreeNode n in Member<TreeView>(View(main), tree).Nodes) dump(n, "");
            return string.Join("|", lines);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Xunit;

namespace Security.Tests.ESignatureClient
{
    /// <summary>
    /// The e-signature client's start: the licence check stops it, and behind the check (the
    /// engine stand-in told to accept the registration) the start path reaches the main window.
    /// </summary>
    // The e-archive client's start records its PID under the same registry value as this program
    // (MasterPID): the two start tests run one after the other.
    [Collection("Test collection for Security.Tests.EArchiveClient.StartTests")]
    public class StartTests
    {
        static string ProgramPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "eszigno3.exe"); }
        }

        /// <param name="tempDir">The temp folder, where the single-instance mutex lives; null keeps this process's.</param>
        static Process StartProgram(string tempDir = null)
        {
            var info = new ProcessStartInfo("mono", "\"" + ProgramPath + "\"") { UseShellExecute = false };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (tempDir != null)
            {
                info.EnvironmentVariables["TMPDIR"] = tempDir;
            }
            return Process.Start(info);
        }

        [Fact]
        public void WithoutRegistrationTheProgramShowsItsRegistrationMessageAndEndsWithExitCode1()
        {
            // A temp folder of its own, so no instance this test process started counts as running.
            string tempDir = Path.Combine(Path.GetTempPath(), "eszigno3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            using (Process program = StartProgram(tempDir))
            {
                // The message is an error dialog titled with the program's initialization text.
                string title = LocalizedStringTitle();
                bool shown = X11.WaitAndClose(title, TimeSpan.FromSeconds(60));
                Assert.True(program.WaitForExit(30000), "the program did not end");
                Assert.True(shown, "no window titled " + title);
                Assert.Equal(1, program.ExitCode);
            }
        }

        [Fact]
        public void AtExitTheMasterRecordIsHandedOnAndTheRegistryMutexGivenBack()
        {
            string oldTempDir = Environment.GetEnvironmentVariable("TMPDIR");
            string tempDir = Path.Combine(Path.GetTempPath(), "eszigno3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            Environment.SetEnvironmentVariable("TMPDIR", tempDir);
            try
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0").Close();
                new Dalbetec.eSzigno.Client.OperatingSystem.MasterPIDStorage(Process.GetCurrentProcess().Id).RestoreRegistry();
                // The next instance's exit takes the registry mutex at once.
                var next = new Dalbetec.eSzigno.Client.OperatingSystem.MutexJanitor(Dalbetec.eSzigno.Client.OperatingSystem.ProcessUtils.MUTEX_PREFIX + "REGISTRY",
                    Dalbetec.eSzigno.Client.OperatingSystem.MutexJanitor.StoreMode.DoNotStore);
                Assert.False(next.AlreadyExists);
                Dalbetec.eSzigno.Client.OperatingSystem.MutexJanitor.ReleaseMutex(next.MutexObject);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", oldTempDir);
            }
        }

        static string LocalizedStringTitle()
        {
            return (string)typeof(MainForm).Assembly.GetType("Dalbetec.eSzigno.Client.LocalizedString")
                .GetField("initialization").GetValue(
                    typeof(MainForm).Assembly.GetType("Dalbetec.eSzigno.Client.LocalizedString").GetProperty("Instance").GetValue(null));
        }

        /// <summary>
        /// Runs in a process of its own, as the program does: the program takes the process's only
        /// signing session and its dialogs share one modal stack with every window of the process.
        /// The launcher accepts the registration (the test's own P/Invoke of the stand-in), runs
        /// the program's Main and drives the main window with a timer: it closes what the program
        /// shows, checks the window and starts a second instance, opens the new-document dialog
        /// from the File menu, then the settings dialog, then closes the window.
        /// </summary>
        const string LAUNCHER = @"
using System; using System.Diagnostics; using System.Linq; using System.Reflection; using System.Runtime.InteropServices; using System.Windows.Forms;
static class Launcher
{
    [DllImport(""xsign.dll"")] static extern void XSSTUB_AcceptRegistration();

    static bool Busy(Type program, string name)
    {
        object worker = program.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return worker == null || (bool)worker.GetType().GetProperty(""Busy"").GetValue(worker, null);
    }

    [STAThread]
    static void Main()
    {
        Type program = Assembly.LoadFrom(""eszigno3.exe"").GetType(""Dalbetec.eSzigno.Client.Program"");
        int step = 0;
        var timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
            foreach (Form other in forms.Where(f => f.InvokeRequired)) other.BeginInvoke((Action)other.Close);
            forms = forms.Where(f => !f.InvokeRequired).ToArray();
            Form dialog = forms.FirstOrDefault(f => f.Name != ""MainForm"" && f.Name != ""InitForm"" && f.Visible);
            if (dialog != null) { Console.WriteLine(""DIALOG "" + step + "" "" + dialog.GetType().Name); dialog.Close(); return; }
            Form main = forms.FirstOrDefault(f => f.Name == ""MainForm"");
            if (main == null || !main.Visible || Busy(program, ""mAsyncUpdate"") || Busy(program, ""mAsyncSchemaUpdate"")) return;
            ToolStripItem[] items = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).ToArray();
            switch (step++)
            {
                case 0:
                    Console.WriteLine(""TITLE "" + main.Text);
                    object container = main.GetType().GetProperty(""DocumentViewContainer"").GetValue(main, null);
                    object tabs = container.GetType().GetProperty(""Tabs"").GetValue(container, null);
                    Console.WriteLine(""TABS "" + tabs.GetType().GetProperty(""Count"").GetValue(tabs, null));
                    Console.WriteLine(""FILEMENU "" + string.Join("","", ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Name)));
                    var info = new ProcessStartInfo(""mono"", ""eszigno3.exe"") { UseShellExecute = false };
                    using (Process second = Process.Start(info))
                    {
                        bool ended = second.WaitForExit(60000);
                        if (!ended) second.Kill();
                        Console.WriteLine(""SECOND "" + (ended ? second.ExitCode : -1));
                    }
                    break;
                case 1: main.BeginInvoke((Action)items.First(i => i.Name == ""tsmiNew"").PerformClick); break;
                case 2: main.BeginInvoke((Action)items.First(i => i.Name == ""tsmiSettings"").PerformClick); break;
                default: timer.Stop(); main.Close(); break;
            }
        };
        XSSTUB_AcceptRegistration();
        timer.Start();
        program.GetMethod(""Main"", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
        Console.WriteLine(""ENDED"");
    }
}";

        [Fact]
        public void BehindTheLicenceCheckTheStartReachesTheMainWindowAndASecondStartFindsIt()
        {
            string dir = Path.GetDirectoryName(ProgramPath);
            string launcher = Path.Combine(dir, "eszigno3-test-launcher.exe");
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "System.Windows.Forms.dll" }, launcher);
            parameters.GenerateExecutable = true;
            var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, LAUNCHER);
            Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Output.Cast<string>()));

            Program.DeleteBackupFiles();
            // A start with no "don't ask again" choice stored offers the new-document dialog.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DocumentViewContainer.REG_KEY_DONTASKAGAIN)
                .DeleteValue(DocumentViewContainer.REG_KEY_NEWFILEDIALOG, false);
            // The single-instance mutex lives in the temp folder: one of the test's own, so no
            // other run on the machine counts as a running instance.
            string tempDir = Path.Combine(Path.GetTempPath(), "eszigno3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            var info = new ProcessStartInfo("mono", "\"" + launcher + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["TMPDIR"] = tempDir;
            string output;
            // The update checks and the statistics report go to the services stand-in (as the job
            // tests' runs point them), never to the built-in outside addresses.
            var services = new Security.Tests.ESignatureJobs.ProgramRun();
            try
            {
                using (Process run = Process.Start(info))
                {
                    var read = run.StandardOutput.ReadToEndAsync();
                    bool ended = run.WaitForExit(240000);
                    if (!ended) run.Kill();
                    output = read.Result;
                    Assert.True(ended, "the program did not end: " + output);
                }
            }
            finally
            {
                services.Dispose();
                File.Delete(launcher);
            }
            string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();

            // Lines are matched by their end: the program's own console output may precede one.
            Assert.Contains(lines, l => l.Contains("TITLE ") && l.Contains("3.3."));
            Assert.Contains(lines, l => l.EndsWith("TABS 0"));
            // The container's File menu merged into the main window's File menu.
            Assert.Contains(lines, l => l.EndsWith("FILEMENU tsmiNew,tsmiOpen,tsmiSave,tsmiSaveAs,toolStripSeparator1,tsmiRecentFiles,tsmiExitSeparator,tsmiExit"));
            // The second start found this one through the mutex and ended without a licence check.
            Assert.Contains(lines, l => l.EndsWith("SECOND 0"));
            Assert.Contains(lines, l => l.EndsWith("DIALOG 2 NewFileDialog"));
            Assert.Contains(lines, l => l.EndsWith("DIALOG 3 ESzignoSettingsDialog"));
            Assert.Contains(lines, l => l.EndsWith("ENDED"));
        }

        /// <summary>
        /// Finds a top-level window of the X display by its title and closes it as the window
        /// manager's close button does (WM_DELETE_WINDOW).
        /// </summary>
        static class X11
        {
            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
            [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
            [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
            [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
            [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent ev);
            [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);

            [StructLayout(LayoutKind.Sequential)]
            struct XClientMessageEvent
            {
                public int type;
                public IntPtr serial;
                public int send_event;
                public IntPtr display;
                public IntPtr window;
                public IntPtr message_type;
                public int format;
                public IntPtr l0, l1, l2, l3, l4;
            }

            static IntPtr Find(IntPtr display, IntPtr window, string title)
            {
                IntPtr name;
                if (XFetchName(display, window, out name) != 0 && name != IntPtr.Zero)
                {
                    string text = Marshal.PtrToStringAnsi(name);
                    XFree(name);
                    if (text == title) return window;
                }
                IntPtr root, parent, children;
                int count;
                if (XQueryTree(display, window, out root, out parent, out children, out count) == 0) return IntPtr.Zero;
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr found = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), title);
                        if (found != IntPtr.Zero) return found;
                    }
                }
                finally
                {
                    if (children != IntPtr.Zero) XFree(children);
                }
                return IntPtr.Zero;
            }

            public static bool WaitAndClose(string title, TimeSpan timeout)
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                Assert.NotEqual(IntPtr.Zero, display);
                try
                {
                    var watch = Stopwatch.StartNew();
                    while (watch.Elapsed < timeout)
                    {
                        IntPtr window = Find(display, XDefaultRootWindow(display), title);
                        if (window != IntPtr.Zero)
                        {
                            var ev = new XClientMessageEvent
                            {
                                type = 33, // ClientMessage
                                display = display,
                                window = window,
                                message_type = XInternAtom(display, "WM_PROTOCOLS", false),
                                format = 32,
                                l0 = XInternAtom(display, "WM_DELETE_WINDOW", false),
                            };
                            XSendEvent(display, window, false, IntPtr.Zero, ref ev);
                            XFlush(display);
                            return true;
                        }
                        System.Threading.Thread.Sleep(250);
                    }
                    return false;
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }
        }
    }
}

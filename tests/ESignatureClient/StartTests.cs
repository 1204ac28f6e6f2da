using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.eSzigno.Client.Shared;
using Xunit;

namespace Security.Tests.ESignatureClient
{
    /// <summary>
    /// The e-signature client's start: the licence check stops it, and behind the check (the
    /// engine stand-in told to accept the registration) the start path reaches the main window.
    /// </summary>
    /// <summary>
    /// Runs alone, after the parallel tests: the program needs the process's only signing session,
    /// and Mono's Windows Forms keeps one modal stack for all threads.
    /// </summary>
    [CollectionDefinition("ESignatureClientStart", DisableParallelization = true)]
    public class ESignatureClientStartCollection
    {
    }

    [Collection("ESignatureClientStart")]
    public class StartTests
    {
        [DllImport("xsign.dll")]
        static extern void XSSTUB_AcceptRegistration();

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

        static string LocalizedStringTitle()
        {
            return (string)typeof(MainForm).Assembly.GetType("Dalbetec.eSzigno.Client.LocalizedString")
                .GetField("initialization").GetValue(
                    typeof(MainForm).Assembly.GetType("Dalbetec.eSzigno.Client.LocalizedString").GetProperty("Instance").GetValue(null));
        }

        [Fact]
        public void BehindTheLicenceCheckTheStartReachesTheMainWindowAndASecondStartFindsIt()
        {
            // Waits until no other test holds the process's signing session.
            for (int i = 0; ; i++)
            {
                try { new Dalbetec.XSign4Net.XSignSession().Dispose(); break; }
                catch (InvalidOperationException) when (i < 600) { Thread.Sleep(100); }
            }
            XSSTUB_AcceptRegistration();
            Program.DeleteBackupFiles();
            // The single-instance mutex lives in the temp folder: one of this test's own, so no
            // other test run on the machine counts as a running instance.
            string tempDir = Path.Combine(Path.GetTempPath(), "eszigno3-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            string oldTempDir = Environment.GetEnvironmentVariable("TMPDIR");
            Environment.SetEnvironmentVariable("TMPDIR", tempDir);

            // A start with no "don't ask again" choice stored offers the new-document dialog.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DocumentViewContainer.REG_KEY_DONTASKAGAIN)
                .DeleteValue(DocumentViewContainer.REG_KEY_NEWFILEDIALOG, false);

            // Each tick closes the dialog the program shows (the update checks may report that the
            // update server is unreachable, or offer a newer version), then takes the next step on the main window: check it
            // and start a second instance, open the new-document dialog from the File menu, open
            // the settings dialog, close the window.
            int step = 0;
            bool newFileDialogShown = false, settingsShown = false, containerEmpty = false;
            int secondStartExitCode = -1;
            string title = null, fileMenu = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { return; } // another thread changed the list meanwhile
                // The schema update check reports its failure from its own thread: closed there.
                foreach (Form other in forms.Where(f => f.InvokeRequired))
                {
                    other.BeginInvoke((Action)other.Close);
                }
                forms = forms.Where(f => !f.InvokeRequired).ToArray();
                Form dialog = forms.FirstOrDefault(f => !(f is MainForm) && !(f is InitForm) && f.Visible);
                if (dialog != null)
                {
                    newFileDialogShown |= dialog is NewFileDialog && step == 2;
                    settingsShown |= dialog is ESzignoSettingsDialog && step == 3;
                    dialog.Close();
                    return;
                }
                var main = forms.OfType<MainForm>().FirstOrDefault();
                // The next step waits for the update checks: Mono's Windows Forms keeps one modal
                // stack for all threads, so no dialog of this thread opens while theirs may.
                if (main == null || !main.Visible || UpdateChecksRunning())
                {
                    return;
                }
                ToolStripItem[] items = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).ToArray();
                switch (step++)
                {
                    case 0:
                        title = main.Text;
                        containerEmpty = main.DocumentViewContainer.Tabs.Count == 0 && main.DocumentViewContainer.SelectedView == null;
                        // The container's File menu merged into the main window's File menu.
                        fileMenu = string.Join(",", ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Name));
                        using (Process second = StartProgram())
                        {
                            second.WaitForExit(60000);
                            secondStartExitCode = second.HasExited ? second.ExitCode : -2;
                            if (!second.HasExited) second.Kill();
                        }
                        break;
                    case 1:
                        main.BeginInvoke((Action)items.First(i => i.Name == "tsmiNew").PerformClick);
                        break;
                    case 2:
                        main.BeginInvoke((Action)items.First(i => i.Name == "tsmiSettings").PerformClick);
                        break;
                    default:
                        timer.Stop();
                        main.Close();
                        break;
                }
            };

            // The program's own UI thread: no test framework synchronization context, so the
            // splash screen's worker reports back to the thread that shows it.
            Exception error = null;
            var ui = new Thread(() =>
            {
                try
                {
                    timer.Start();
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            bool ended = ui.Join(TimeSpan.FromMinutes(4));
            Environment.SetEnvironmentVariable("TMPDIR", oldTempDir);
            Assert.True(ended, "the program did not end");
            Assert.Null(error);

            Assert.True(newFileDialogShown, "the new-document dialog did not open");
            Assert.True(containerEmpty, "the container was not empty");
            Assert.Contains("3.3.", title);
            Assert.Equal("tsmiNew,tsmiOpen,tsmiSave,tsmiSaveAs,toolStripSeparator1,tsmiRecentFiles,tsmiExitSeparator,tsmiExit", fileMenu);
            Assert.True(settingsShown, "the settings dialog did not open");
            // The second start found this one through the mutex and ended without a licence check.
            Assert.Equal(0, secondStartExitCode);
        }

        static bool UpdateChecksRunning()
        {
            foreach (string name in new[] { "mAsyncUpdate", "mAsyncSchemaUpdate" })
            {
                object worker = typeof(Program).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                if (worker == null || (bool)worker.GetType().GetProperty("Busy").GetValue(worker))
                {
                    return true;
                }
            }
            return false;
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

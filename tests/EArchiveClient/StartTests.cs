using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Winforms;
using Microsoft.CSharp;
using Xunit;

namespace Security.Tests.EArchiveClient
{
    /// <summary>
    /// The e-archive client's start, each run in a process of its own with its own HOME (Mono's
    /// Windows Forms posts every background completion to one UI thread per process). Behind the
    /// licence check it runs through a small launcher compiled here into the program's folder,
    /// whose own P/Invoke of the engine stand-in's XSSTUB_AcceptRegistration precedes Program.Main.
    /// </summary>
    public class StartTests : IClassFixture<StartTests.Launcher>
    {
        public class Launcher : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "eArchivumTests-" + Guid.NewGuid().ToString("N"));
            public readonly string ProgramDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "Dalbetec.eArchivum.Winforms", "bin", "Debug"));
            public readonly string Exe;

            // Reports the main window's title and folders, closes it; reports and closes any other
            // form (the add dialog closes itself, so it gets 60 s).
            private const string SOURCE = @"
using System; using System.Linq; using System.Reflection; using System.Runtime.InteropServices; using System.Windows.Forms;
static class Launcher {
    [DllImport(@""XSIGN"")] static extern void XSSTUB_AcceptRegistration();
    static void Report(Control c) { foreach (Control child in c.Controls) { if (child is TreeView) foreach (TreeNode n in ((TreeView)child).Nodes[0].Nodes) Console.WriteLine(""FOLDER "" + n.Text); Report(child); } }
    [STAThread] static void Main(string[] args) {
        DateTime start = DateTime.Now;
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) => {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList()) {
                if (f.GetType().Name == ""MainForm"") { Console.WriteLine(""MAINFORM "" + f.Text); Report(f); f.Close(); }
                else if (f.GetType().Name != ""AddFile2SendableDialog"" || DateTime.Now - start > TimeSpan.FromSeconds(60)) {
                    Console.WriteLine(""LEFT OPEN "" + f.GetType().Name + "": "" + string.Join("" | "", f.Controls.Cast<Control>().Select(c => c.Text)));
                    f.Close();
                }
            }
        };
        timer.Start();
        XSSTUB_AcceptRegistration();
        Assembly.LoadFrom(""eArchivum.exe"").GetType(""Dalbetec.eArchivum.Winforms.Program"").GetMethod(""Main"", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
    }
}";

            public Launcher()
            {
                Directory.CreateDirectory(Folder);
                // In the program's folder, so that the program's libraries and configuration are its own.
                Exe = Path.Combine(ProgramDir, "eArchivum-test-launcher.exe");
                File.Copy(Path.Combine(ProgramDir, "eArchivum.exe.config"), Exe + ".config", true);
                var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "System.Windows.Forms.dll" }, Exe);
                parameters.GenerateExecutable = true;
                CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, SOURCE.Replace("XSIGN", "xsign.dll"));
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Output.Cast<string>()));
            }

            public void Dispose()
            {
                File.Delete(Exe);
                File.Delete(Exe + ".config");
                try { Directory.Delete(Folder, true); } catch (IOException) { }
            }
        }

        private readonly Launcher mLauncher;

        public StartTests(Launcher launcher)
        {
            mLauncher = launcher;
        }

        /// <summary>A HOME of its own for one run: Program's work folder is under it.</summary>
        private string NewHome()
        {
            string home = Path.Combine(mLauncher.Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            return home;
        }

        private static string WorkDirectory(string home)
        {
            return Path.Combine(home, "Dalbetec", "eArhivum");
        }

        [Fact]
        public void StartOpensTheMainWindowWithItsFoldersAndRenewsTheCertificateStore()
        {
            string home = NewHome();
            string output = Run(home, Quote(mLauncher.Exe), out bool exited);

            Assert.True(exited, output);
            Assert.DoesNotContain("LEFT OPEN", output);
            Assert.Contains(string.Format("MAINFORM {0} ({1})", AboutDialog.AssemblyTitle, AboutDialog.AssemblyVersion), output);
            // Each folder shows its count.
            foreach (string folder in new[] { "Küldésre vár (0)", "Elküldött (0)", "Archivált (0)", "Hibás (0)", "Törölt (0)" })
                Assert.Contains("FOLDER " + folder, output);
            string storeVersion = File.ReadAllLines(Path.Combine(WorkDirectory(home), "trusted_certs", "cert_store_version"))[0];
            Assert.Equal(AboutDialog.AssemblyVersion.ToString(), storeVersion);
        }

        [Fact]
        public void HelpAndFilesWithoutWindowWorkFromTheCommandLine()
        {
            string home = NewHome();
            string help = Run(home, Quote(mLauncher.Exe) + " --help", out bool exited);
            Assert.True(exited, help);
            Assert.Contains(CommandLineParser.GetHelp().Replace("\r", ""), help.Replace("\r", ""));

            string[] files = { Path.Combine(home, "a.es3"), Path.Combine(home, "b.es3") };
            foreach (string file in files)
                File.WriteAllText(file, Guid.NewGuid().ToString());
            string added = Run(home, Quote(mLauncher.Exe) + " --noui " + Quote(files[0]) + " " + Quote(files[1]), out exited);
            Assert.True(exited, added);
            Assert.DoesNotContain("LEFT OPEN", added);
            Assert.DoesNotContain("MAINFORM", added);

            var register = new FileManager(new FileInfo(Path.Combine(WorkDirectory(home), "filemeta.xml")),
                new FileInfo(Path.Combine(WorkDirectory(home), "filemeta.bak")), null, new FileNameGenerator());
            foreach (string file in files)
                Assert.Equal(FileStatus.Sendable, register.GetFile(file).Status);
        }

        /// <summary>
        /// The program as it is started: it stops at the licence check with its own registration
        /// message, and a second start while that instance runs hands over and ends.
        /// </summary>
        [Fact]
        public void ProgramStopsAtTheLicenceCheckAndASecondStartHandsOver()
        {
            string home = NewHome();
            var first = new StringBuilder();
            using (Process firstProcess = Start(home, "eArchivum.exe --debug", first))
            {
                try
                {
                    bool exited = WaitFor(firstProcess, first, "XSign not registered");
                    Assert.Contains("XSign not registered", Text(first));
                    Assert.False(exited, Text(first));

                    var second = new StringBuilder();
                    using (Process secondProcess = Start(home, "eArchivum.exe --debug", second))
                    {
                        exited = WaitFor(secondProcess, second, null);
                        Assert.Contains("Switching to already running instance", Text(second));
                        Assert.True(exited, Text(second));
                    }
                }
                finally
                {
                    if (!firstProcess.HasExited)
                        firstProcess.Kill();
                }
            }
        }

        private static string Quote(string path)
        {
            return "\"" + path + "\"";
        }

        private static string Text(StringBuilder output)
        {
            lock (output)
                return output.ToString();
        }

        /// <summary>
        /// Starts mono with the arguments in the program's folder, with HOME, the config folder
        /// and the single-instance lock folder under home, collecting its output.
        /// </summary>
        private Process Start(string home, string arguments, StringBuilder output)
        {
            var info = new ProcessStartInfo("mono", arguments)
            {
                WorkingDirectory = mLauncher.ProgramDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            info.EnvironmentVariables["TMPDIR"] = home;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var process = new Process { StartInfo = info };
            DataReceivedEventHandler collect = (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>
        /// Waits up to 3 minutes until the process exits (true) or its output shows the expected
        /// line (false).
        /// </summary>
        private static bool WaitFor(Process process, StringBuilder output, string expected)
        {
            DateTime end = DateTime.Now.AddMinutes(3);
            while (DateTime.Now < end)
            {
                if (process.WaitForExit(500))
                {
                    process.WaitForExit();
                    return true;
                }
                if (expected != null && Text(output).Contains(expected))
                    return false;
            }
            return false;
        }

        /// <summary>Runs mono with the arguments to its end (killed after 3 minutes).</summary>
        private string Run(string home, string arguments, out bool exited)
        {
            var output = new StringBuilder();
            using (Process process = Start(home, arguments, output))
            {
                exited = WaitFor(process, output, null);
                if (!exited)
                    process.Kill();
            }
            return Text(output);
        }
    }
}

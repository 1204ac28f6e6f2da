using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.Windows.Forms.X509;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Security.Tests.WindowsForms
{
    [Collection("WinForms")]
    public class DialogTests
    {
        /// <summary>
        /// Runs the action on the first open form of type T (with the title, if given) once a
        /// modal loop shows it, then closes it.
        /// </summary>
        internal static void WhenShown<T>(Action<T> action, string title = null) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => title == null || f.Text == title);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                try { action(form); }
                finally { if (!form.IsDisposed && form.Visible) form.Close(); }
            };
            timer.Start();
        }

        [Fact]
        public void ExceptionDialogShowsTheMessageAndTheExceptionWithItsInnerException()
        {
            Exception ex;
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception caught) { ex = caught; }

            string details = null, message = null, title = null;
            WhenShown<ExceptionDialog>(dlg =>
            {
                title = dlg.Text;
                message = dlg.Message;
                details = ((TextBox)typeof(ExceptionDialog).GetField("mTbException", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text;
            });
            ExceptionDialog.ShowExceptionDialog(null, "Title", "Something failed", ex);

            Assert.Equal("Title", title);
            Assert.Equal("Something failed", message);
            Assert.StartsWith("outer", details);
            Assert.Contains("*** Inner exception ***  inner", details);
        }

        private class Panel : UserControl, ISettingsPanel
        {
            public List<string> Log;
            public bool Refuse;
            public string Title { get { return Name; } }
            public int ImageIndex { get { return 0; } }
            public Control ThisControl { get { return this; } }
            public void LoadSettings() { Log.Add("load " + Name); }
            public Control SaveSettings(ref bool cancel) { Log.Add("save " + Name); cancel = Refuse; return null; }
        }

        private class TestSettingsDialog : SettingsDialog
        {
            public TestSettingsDialog() { ilSettingsPanelIcons.Images.Add(new System.Drawing.Bitmap(16, 16)); }
            public TreeView Tree { get { return tvSettingPanels; } }
        }

        [Fact]
        public void SettingsDialogShowsTheSelectedPageAndAPageRefusingToSaveKeepsItOpenOnThatPage()
        {
            List<string> log = new List<string>();
            Panel general = new Panel { Name = "general", Log = log };
            Panel network = new Panel { Name = "network", Log = log, Refuse = true };
            Panel last = new Panel { Name = "last", Log = log };
            using (TestSettingsDialog dlg = new TestSettingsDialog())
            {
                TreeNode root = dlg.AddSettingsPanel(null, general);
                dlg.AddSettingsPanel(root, network);
                dlg.AddSettingsPanel(null, last);
                dlg.Show();
                Application.DoEvents();
                Assert.Equal(new[] { "load general", "load network", "load last" }, log);
                Assert.Same(general, dlg.Tree.SelectedNode.Tag);
                Assert.True(general.Parent != null && general.Parent.Visible);

                dlg.SetSelectedSettingPanel(last);
                Assert.Equal(2, dlg.GetSelectedSettingPanelIndex());
                Assert.Null(general.Parent);
                Assert.NotNull(last.Parent);

                log.Clear();
                dlg.DialogResult = DialogResult.OK;
                dlg.Close();
                Assert.Equal(new[] { "save general", "save network" }, log);
                Assert.False(dlg.IsDisposed);
                Assert.Equal(1, dlg.GetSelectedSettingPanelIndex());
                Assert.NotNull(network.Parent);

                network.Refuse = false;
                log.Clear();
                dlg.DialogResult = DialogResult.OK;
                dlg.Close();
                Assert.Equal(new[] { "save general", "save network", "save last" }, log);
            }
        }

        [Fact]
        public void PasswordProviderReturnsTheTypedPasswordOrCancels()
        {
            PasswordProvider.Instance.Message = "PIN?";
            // Over no window: a program started by an earlier test left its closed main window.
            PasswordProvider.Instance.Owner = null;
            string seenMessage = null;
            WhenShown<PasswordDialog>(dlg =>
            {
                seenMessage = dlg.Message;
                dlg.Controls.OfType<TextBox>().Single().Text = "1234";
                ((Button)dlg.AcceptButton).PerformClick();
            });
            bool cancel = true;
            SecureString password = PasswordProvider.Instance.EnterPassword(ref cancel);
            Assert.Equal("PIN?", seenMessage);
            Assert.False(cancel);
            IntPtr bstr = Marshal.SecureStringToBSTR(password);
            try { Assert.Equal("1234", Marshal.PtrToStringBSTR(bstr)); }
            finally { Marshal.ZeroFreeBSTR(bstr); }

            WhenShown<PasswordDialog>(dlg => ((Button)dlg.CancelButton).PerformClick());
            Assert.Null(PasswordProvider.Instance.EnterPassword(ref cancel));
            Assert.True(cancel);
        }

        private static readonly X509Certificate2 Alpha = new X509Certificate2(Convert.FromBase64String(
            "MIICBjCCAW+gAwIBAgIUEyhn0SUnnHOFjBAaN51JkMFxECwwDQYJKoZIhvcNAQELBQAwFTETMBEGA1UEAwwKVGVzdCBBbHBoYTAeFw0yNjEyMTQwNTAyMThaFw0zNjEyMTEwNTAyMThaMBUxEzARBgNVBAMMClRlc3QgQWxwaGEwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBANeDuD9/cxQkqXAex6EUbxmyVfEqv2uD92hdZnTaC5HFpeqilusCFWDgKOwtU2zIduf2Wmt/dfjnUuD0Hsy73tLbY5sxkXE0Sg/HgFjsN8Dg+qRBnwRTnPxhktYmwkmuoWcoegev72gd+P8B+RPxx0b9n6LbZLeCmT7qBIO77C8DAgMBAAGjUzBRMB0GA1UdDgQWBBQr7/KNXJDe5EwqrJ2hugfe1hjnFzAfBgNVHSMEGDAWgBQr7/KNXJDe5EwqrJ2hugfe1hjnFzAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBAGU+pt0yZldlpxNwAXk5s583axTGDYyJGJ9uvFs3I8lSJlslX0+iFReYgX6XgJqY64PDHlF8GujT/nyFPc9Ob1/ev5lZUCGTiTMSXsAi6/ccYNSnJklf8OOx6n8aMLIAQYtEPgVzulgyuQxkEW6Z7XQ5tMgKSDw2U5qXKcogR20w"));
        private static readonly X509Certificate2 Beta = new X509Certificate2(Convert.FromBase64String(
            "MIICBDCCAW2gAwIBAgIUZhJjW3GttiuspMyeQ49wM66o3zcwDQYJKoZIhvcNAQELBQAwFDESMBAGA1UEAwwJVGVzdCBCZXRhMB4XDTI2MTIxNDA1MDIxOFoXDTM2MTIxMTA1MDIxOFowFDESMBAGA1UEAwwJVGVzdCBCZXRhMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDRc1YrZadqTiONv+i8WlZO3Ovi6yudqDLI7OMf2kZLX+U6aagRmJcZEU/4Eo0K44NSVBty0gi0uE7M2cdV4+LXnFMiR73GRroM7igm0BF0wiEYEWdthFvLovgEMT/785n6HK8ue9UOIT7nYS0zNxlSg3MKwMHz0jpjMBnzA1XbfwIDAQABo1MwUTAdBgNVHQ4EFgQUIOXxfqufmKiZYTZHwcylRyDrUJgwHwYDVR0jBBgwFoAUIOXxfqufmKiZYTZHwcylRyDrUJgwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQArSyMzKyQg16XmQxvWfGiuLB1QLa4zr+KC6+QBKNr8UcRCkbGpN0d1Q722IwJ1/ldw6osnbtqvKNpVLR9LN5PsX1SUCsbF/RIBbxHo9B7vOB0wo9/fC7pvCBDL5OgBRtZ+4dkIGu9CtNm//RtQf3zW1W3+KfB2pBo5YgvEaBLYuw=="));

        [Fact]
        public void X509UIReturnsTheChosenCertificateOrNoneWhenCancelled()
        {
            X509Certificate2Collection certificates = new X509Certificate2Collection(new[] { Alpha, Beta });
            string message = null;
            WhenShown<Form>(dlg =>
            {
                message = dlg.Controls.OfType<Label>().First().Text;
                ListView list = dlg.Controls.OfType<ListView>().Single();
                Assert.Equal(new[] { "Test Alpha", "Test Beta" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                list.Items[1].Selected = true;
                ((Button)dlg.AcceptButton).PerformClick();
            }, "Title");
            X509Certificate2Collection chosen = X509UI.SelectFromCollection(null, certificates, "Title", "Choose one", X509SelectionFlag.SingleSelection);
            Assert.Equal("Choose one", message);
            Assert.Equal(Beta.Thumbprint, chosen.Cast<X509Certificate2>().Single().Thumbprint);

            WhenShown<Form>(dlg => ((Button)dlg.CancelButton).PerformClick(), "Title");
            Assert.Empty(X509UI.SelectFromCollection(null, certificates, "Title", "Choose one", X509SelectionFlag.SingleSelection));
        }

        [Fact]
        public void X509UIDisplaysTheFieldsAndThePathOfTheCertificate()
        {
            List<string> values = null;
            string root = null;
            WhenShown<Form>(dlg =>
            {
                TabControl pages = dlg.Controls.OfType<TabControl>().Single();
                values = pages.TabPages[1].Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => (string)i.Tag).ToList();
                root = pages.TabPages[2].Controls.OfType<TreeView>().Single().Nodes[0].Text;
            }, "Tanúsítvány");
            X509UI.DisplayCertificate(null, Alpha);
            Assert.Contains(Alpha.Thumbprint, values);
            Assert.Contains("CN=Test Alpha", values);
            Assert.Equal("Test Alpha", root);
        }

        [Fact]
        public void ProgressDialogRunsTheMethodInTheBackgroundAndRethrowsItsError()
        {
            int uiThread = Thread.CurrentThread.ManagedThreadId, workThread = uiThread;
            Control oldInvoker = ESignatureJobs.ProgramRun.PostsToThisThread();
            DialogResult result = ProgressDialog.ShowProgressDialog(null, "Work", op =>
            {
                workThread = Thread.CurrentThread.ManagedThreadId;
                op.PostProgressChanged(new Dalbetec.Common.ProgressChangedArgsEx("half", 50, Dalbetec.Common.ProgressLength.Known));
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.NotEqual(uiThread, workThread);

            InvalidOperationException thrown = Assert.Throws<InvalidOperationException>(() =>
                ProgressDialog.ShowProgressDialog(null, "Work", true, op => { throw new InvalidOperationException("failed"); }));
            Assert.Equal("failed", thrown.Message);
            ESignatureJobs.ProgramRun.PostsTo(oldInvoker);
        }

        private class Worker : LongProcessDialog
        {
        }

        [Fact]
        public void LongProcessDialogClosesWithTheResultGivenFromAWorkerThread()
        {
            using (Worker dlg = new Worker())
            {
                dlg.Shown += (s, e) => new Thread(() => dlg.Close(DialogResult.Abort)).Start();
                Assert.Equal(DialogResult.Abort, dlg.ShowDialog());
            }
        }
    }
}

using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Pdf;
using Xunit;

namespace Security.Tests.ESignatureViews
{
    /// <summary>
    /// The PDF view in the main window, opened from a file through the DocumentViewContainer,
    /// its actions called as its menus call them, on the signing engine's stand-in.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class PdfViewTests
    {
        const string TREE = "treeView1", CLICK = "treeView1_NodeMouseClick";

        [Fact]
        public void APdfIsSignedValidatedShownSavedAndItsLastVersionDeleted()
        {
            using (var run = new ViewRun())
            {
                string pdf = run.File("szerzodes.pdf", "%PDF-1.4\n1 0 obj <<>> endobj\ntrailer <<>>\n%%EOF\n");
                string saved = Path.Combine(run.Dir, "alairt.pdf");
                string signed = null, details = null, afterDelete = null, previewAfterDelete = null;
                run.Run(new[] { pdf },
                    m => Assert.IsType<PdfView>(ViewRun.View(m)),
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "Sign_Click", "tsbtnSign"); },
                    m => { signed = ViewRun.Tree(m, TREE); ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "tsmiValidateSignature_Click", "tsmiValidateSignature"); },
                    m =>
                    {
                        ViewRun.Select(m, TREE, CLICK, 0, 0);
                        Assert.True(ViewRun.Member<ToolStripMenuItem>(ViewRun.View(m), "tsmiCertificateDetails").Enabled);
                        ListView list = ViewRun.All((Control)ViewRun.View(m)).OfType<ListView>().First(l => l.Visible && l.Items.Count > 0);
                        details = string.Join(";", list.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + (i.SubItems.Count > 1 ? i.SubItems[1].Text : "")));
                        ViewRun.Click(m, "tsmiCertificateDetails_Click", "tsmiCertificateDetails");
                    },
                    m => typeof(DocumentViewContainer).GetMethod("SaveFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { typeof(IView), typeof(FileInfo) }, null).Invoke(m.DocumentViewContainer, new object[] { ViewRun.View(m), new FileInfo(saved) }),
                    m => { ViewRun.Select(m, TREE, CLICK, 0, 0); ViewRun.Click(m, "tsmiSignatureDelete_Click", "tsmiDeleteSig"); },
                    m =>
                    {
                        afterDelete = ViewRun.Tree(m, TREE);
                        object preview = ViewRun.Member<object>(ViewRun.View(m), "mPdfWrapperFile");
                        previewAfterDelete = File.ReadAllText((string)preview.GetType().GetProperty("PdfPath").GetValue(preview));
                    });

                string signer = run.Signer.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false);
                Assert.Equal("szerzodes.pdf| " + signer, signed);
                Assert.Contains("MessageBoxForm:Signature:All signatures are valid.", run.Dialogs);
                Assert.Contains(signer, details);
                Assert.Contains(run.Dialogs, d => d.StartsWith("CertificateDialog"));
                Assert.Contains("XSIGNSTUB-PDFSIG", File.ReadAllText(saved));
                Assert.Contains(run.Dialogs, d => d.StartsWith("YesNoDialog:Delete signature"));
                Assert.Equal("szerzodes.pdf", afterDelete);
                // The root's preview is rebuilt for the document without the signature.
                Assert.DoesNotContain("XSIGNSTUB-PDFSIG", previewAfterDelete);
            }
        }
    
        [Fact]
        public void AnAcknowledgementOfTheSavedPdfIsCreatedBesideItAndOpened()
        {
            using (var run = new ViewRun())
            {
                string pdf = run.File("szamla.pdf", "%PDF-1.4\n1 0 obj <<>> endobj\ntrailer <<>>\n%%EOF\n");
                string ack = Path.Combine(run.Dir, "szamla.et3");
                int tabs = 0;
                IView pdfView = null;
                // The overwrite question closed without an answer.
                run.Answer = f => { if (!(f is Dalbetec.eSzigno.Client.Shared.YesNoDialog)) return false; f.BeginInvoke((System.Action)f.Close); return true; };
                run.Run(new[] { pdf },
                    m => { pdfView = (IView)ViewRun.View(m); ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "tsmiCreateAck_Click", "tsmiCreateAck"); },
                    m => tabs = m.DocumentViewContainer.Tabs.Count,
                    m => { File.WriteAllText(ack, "régi"); m.DocumentViewContainer.Tabs.SelectedView = pdfView; },
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "tsmiCreateAck_Click", "tsmiCreateAck"); });

                Assert.Contains(run.Dialogs, d => d.StartsWith("SignPropertiesDialog"));
                Assert.True(File.Exists(ack), string.Join(", ", run.Dialogs));
                // The container tells where it is and opens it beside the PDF.
                Assert.Contains(run.Dialogs, d => d.StartsWith("MessageBoxForm") && d.Contains("szamla.et3"));
                Assert.Equal(2, tabs);
                Assert.Contains(run.Dialogs, d => d.StartsWith("YesNoDialog"));
                Assert.Equal("régi", File.ReadAllText(ack));
            }
        }
    
        [Fact]
        public void APasswordProtectedPdfOpensAfterAWrongPasswordWithTheRightOne()
        {
            using (var run = new ViewRun())
            {
                string hash = System.BitConverter.ToString(System.Security.Cryptography.SHA256.Create()
                    .ComputeHash(System.Text.Encoding.UTF8.GetBytes("titok"))).Replace("-", "");
                string pdf = run.File("vedett.pdf", "%PDF-1.4\n%%XSIGNSTUB-PASSWORD " + hash + "\ntrailer <<>>\n%%EOF\n");
                var passwords = new System.Collections.Generic.Queue<string>(new[] { "rossz", "titok" });
                run.Answer = f =>
                {
                    if (!(f is Dalbetec.eSzigno.Client.Shared.EncryptedFileDialog)) return false;
                    ViewRun.All(f).OfType<TextBox>().First().Text = passwords.Dequeue();
                    return false;
                };
                string tree = null;
                run.Run(new[] { pdf }, m => tree = ViewRun.Tree(m, TREE));

                Assert.Equal("vedett.pdf", tree);
                Assert.Empty(passwords);
                Assert.Equal(2, run.Dialogs.Count(d => d.StartsWith("EncryptedFileDialog")));
            }
        }
    
        [Fact]
        public void TheSavedPdfIsSentOnlineToTheAddressGivenInTheDialog()
        {
            using (var run = new ViewRun())
            {
                System.Func<int> freePort = () =>
                {
                    var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                    listener.Start();
                    int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    return port;
                };
                var options = new global::Services.ServiceOptions { Port = freePort(), Pop3Port = freePort(), DataDirectory = Path.Combine(run.Dir, "server") };
                using (global::Services.ServiceHost.Start(options))
                {
                    string pdf = run.File("beadvany.pdf", "%PDF-1.4\n1 0 obj <<>> endobj\ntrailer <<>>\n%%EOF\n");
                    run.Answer = f =>
                    {
                        if (!(f is Dalbetec.eSzigno.Client.Shared.SendOnlineDialog)) return false;
                        ViewRun.All(f).OfType<TextBox>().First(t => t.Name == "tbURL").Text = options.BaseUrl + "send";
                        Button send = ViewRun.All(f).OfType<Button>().First(b => b.Name == "btnSend");
                        f.BeginInvoke((System.Action)send.PerformClick);
                        return true;
                    };
                    run.Run(new[] { pdf }, m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "sendOnline_Click", "tsmiSendOnline"); });

                    string received = Directory.GetFiles(Path.Combine(options.DataDirectory, "received"), "*beadvany.pdf").Single();
                    Assert.Equal(File.ReadAllText(pdf), File.ReadAllText(received));
                    Assert.Contains(run.Dialogs, d => d.StartsWith("MessageBoxForm:Send:"));
                }
            }
        }
    
        [Fact]
        public void OnlyTheLastOfTwoSignaturesCanBeDeleted()
        {
            using (var run = new ViewRun())
            {
                string pdf = run.File("ketszer.pdf", "%PDF-1.4\n1 0 obj <<>> endobj\ntrailer <<>>\n%%EOF\n");
                bool firstDeletable = true, lastDeletable = false;
                run.Run(new[] { pdf },
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "Sign_Click", "tsbtnSign"); },
                    m => { ViewRun.Select(m, TREE, CLICK, 0); ViewRun.Click(m, "Sign_Click", "tsmiSign"); },
                    m =>
                    {
                        ViewRun.Select(m, TREE, CLICK, 0, 0);
                        firstDeletable = ViewRun.Member<ToolStripMenuItem>(ViewRun.View(m), "tsmiDeleteSig").Enabled;
                        ViewRun.Select(m, TREE, CLICK, 0, 1);
                        lastDeletable = ViewRun.Member<ToolStripMenuItem>(ViewRun.View(m), "tsmiDeleteSig").Enabled;
                    });

                Assert.False(firstDeletable);
                Assert.True(lastDeletable);
            }
        }
    }
}

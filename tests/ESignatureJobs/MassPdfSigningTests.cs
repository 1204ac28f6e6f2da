using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.PDF;
using Xunit;

namespace Security.Tests.ESignatureJobs
{
    /// <summary>
    /// Mass PDF signing, which the program offers only to a registered client: its classes run
    /// behind the licence check on two PDFs, with a signer from the user's store (the card path
    /// without a PKCS#11 library): each PDF comes out signed by the signer, and its signature is
    /// valid as the PDF view validates it.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class MassPdfSigningTests : IDisposable
    {
        [DllImport("xsign.dll")]
        static extern void XSSTUB_AcceptRegistration();

        readonly string mDir = Path.Combine(Path.GetTempPath(), "esz-mass-" + Guid.NewGuid().ToString("N"));

        public MassPdfSigningTests()
        {
            Directory.CreateDirectory(Path.Combine(mDir, "signed"));
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        string Pdf(string name)
        {
            string path = Path.Combine(mDir, name);
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj<<>>endobj\ntrailer<<>>\n%%EOF\n");
            return path;
        }

        [Fact]
        public void EachPdfIsSignedIntoTheTargetFolder()
        {
            var files = new[] { Pdf("egy.pdf"), Pdf("ketto.pdf") }.ToList();
            string target = Path.Combine(mDir, "signed");
            var signer = new X509Certificate2(Path.Combine(Path.GetDirectoryName(typeof(MassPdfSigningTests).Assembly.Location), "..", "..", "ESignatureJobs", "data", "signer.pfx"), "jelszo");
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(new X509Certificate2(signer.RawData));
            Exception error = null;
            string[] signed = null;
            try
            {
                File.WriteAllText(Path.Combine(mDir, "reg.xml"), "<registration/>");
                using (XSignSession session = new XSignSession())
                {
                    XSSTUB_AcceptRegistration();
                    session.Initialize(mDir, Path.Combine(mDir, "reg.xml"), "");
                    Assert.True(MassSigning.PrepareForMassSigning(null, session, signer));
                    var ui = new Thread(() =>
                    {
                        try
                        {
                            Control oldInvoker = ProgramRun.PostsToThisThread();
                            var timer = new System.Windows.Forms.Timer { Interval = 200 };
                            using (var status = new MassPDFSignerStatus(null, session, files, target, false))
                            {
                                // Once both signed files are written, the user closes the status window.
                                timer.Tick += (s, e) =>
                                {
                                    if (Directory.GetFiles(target).Length == 2 && ProgramRun.All(status).OfType<ProgressBar>().First().Value == ProgramRun.All(status).OfType<ProgressBar>().First().Maximum)
                                    {
                                        timer.Stop();
                                        status.Close();
                                    }
                                };
                                timer.Start();
                                status.ShowDialog();
                            }
                            ProgramRun.PostsTo(oldInvoker);
                        }
                        catch (Exception ex) { error = ex; }
                    });
                    ui.SetApartmentState(ApartmentState.STA);
                    ui.Start();
                    Assert.True(ui.Join(TimeSpan.FromMinutes(1)), "the status window did not close");
                    MassSigning.ResetMassSigningSession(session);
                    Assert.Null(error);
                    signed = Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n).ToArray();
                    foreach (string file in Directory.GetFiles(target))
                    {
                        using (PdfDocument pdf = session.OpenPdfDocument(file))
                        {
                            PdfSignature signature = pdf.GetSignatures().Single();
                            Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
                            Assert.Equal(signer.Thumbprint, signature.Certificate.Thumbprint);
                        }
                    }
                }
            }
            finally
            {
                store.Remove(signer);
                store.Close();
            }
            Assert.Equal(new[] { "egy.pdf", "ketto.pdf" }, signed);
        }

        /// <summary>
        /// Mobile signing of the PDFs through the remote signing stand-in: the QR code shows, the
        /// phone (the test, opening each session's page) approves, the signed hashes come back.
        /// </summary>
        [Fact]
        public void MobileSigningSignsEachPdfOnceThePhoneApproves()
        {
            var files = new[] { Pdf("egy.pdf"), Pdf("ketto.pdf") }.ToList();
            string target = Path.Combine(mDir, "signed");
            Exception error = null;
            bool qrShown = false;
            using (var services = new ProgramRun())
            {
                File.WriteAllText(Path.Combine(mDir, "reg.xml"), "<registration/>");
                using (XSignSession session = new XSignSession())
                {
                    XSSTUB_AcceptRegistration();
                    session.Initialize(mDir, Path.Combine(mDir, "reg.xml"), "");
                    var ui = new Thread(() =>
                    {
                        try
                        {
                            Control oldInvoker = ProgramRun.PostsToThisThread();
                            using (var main = new Form { Name = "MainForm", Text = "e-Szignó 3.3" })
                            {
                                main.Show();
                                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                                using (var status = new MassPDFSignerStatus(main, session, files, target, true))
                                {
                                    timer.Tick += (s, e) =>
                                    {
                                        if (Application.OpenForms.OfType<ImageShowDialog>().Any())
                                        {
                                            qrShown = true;
                                            foreach (string id in Sessions(services.Host)) new System.Net.WebClient().DownloadString(services.Host.Options.BaseUrl + "esign/session/" + id);
                                        }
                                        if (Directory.GetFiles(target).Length == 2 && !Application.OpenForms.OfType<ImageShowDialog>().Any()
                                            && ProgramRun.All(status).OfType<ProgressBar>().First().Value == ProgramRun.All(status).OfType<ProgressBar>().First().Maximum)
                                        {
                                            timer.Stop();
                                            status.Close();
                                        }
                                    };
                                    timer.Start();
                                    status.ShowDialog(main);
                                }
                            }
                            ProgramRun.PostsTo(oldInvoker);
                        }
                        catch (Exception ex) { error = ex; }
                    });
                    ui.SetApartmentState(ApartmentState.STA);
                    ui.Start();
                    Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the status window did not close");
                    Assert.Null(error);
                    Assert.True(qrShown, "no QR code shown");
                    Assert.Equal(2, Directory.GetFiles(target).Length);
                    foreach (string file in Directory.GetFiles(target))
                    {
                        using (PdfDocument pdf = session.OpenPdfDocument(file))
                        {
                            PdfSignature signature = pdf.GetSignatures().Single();
                            Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
                            Assert.Equal(services.Host.Keys.MobileCertificate.Thumbprint, signature.Certificate.Thumbprint);
                        }
                    }
                }
            }
        }

        /// <summary>The stand-in's open remote signing sessions (the ids its QR codes carry).</summary>
        static string[] Sessions(global::Services.ServiceHost host)
        {
            const System.Reflection.BindingFlags F = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            object http = host.GetType().GetField("mHttp", F).GetValue(host);
            object mobile = http.GetType().GetField("mMobile", F).GetValue(http);
            var sessions = (System.Collections.IDictionary)mobile.GetType().GetField("mSessions", F).GetValue(mobile);
            lock (sessions) return sessions.Keys.Cast<string>().ToArray();
        }
    }
}

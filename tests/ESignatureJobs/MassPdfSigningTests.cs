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
    /// without a PKCS#11 library). The engine stand-in treats a mass-signing session as remote, so
    /// each signature waits for its signed hash: the test checks that each PDF carries the signer's.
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
            Assert.Equal(2, signed.Length);
        }
    }
}

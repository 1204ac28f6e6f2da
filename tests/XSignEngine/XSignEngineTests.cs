using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ASiC;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.PDF;
using Dalbetec.XSign4Net.Validation;
using Xunit;
using static Security.Tests.ESignatureDossier.StoreCertificate;

namespace Security.Tests.XSignEngine
{
    /// <summary>
    /// The wrapper (Dalbetec.XSign4Net) over the xsign.dll stand-in, behind its licence check:
    /// each session starts only after the test's own XSSTUB_AcceptRegistration call.
    /// One class, so the tests (one XSignSession at a time) run one after another.
    /// </summary>
    public class XSignEngineTests : IDisposable
    {
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void XSSTUB_AcceptRegistration();

        private readonly string mDir = Path.Combine(Path.GetTempPath(), "xsign-tests-" + Guid.NewGuid().ToString("N"));

        public XSignEngineTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(mDir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private XSignSession Open()
        {
            XSignSession session = new XSignSession();
            XSSTUB_AcceptRegistration();
            session.Initialize(mDir, WriteFile("reg.xml", "<registration/>"), "");
            return session;
        }

        /// <summary>A self-signed signer certificate (Mono has no CertificateRequest).</summary>
        private static X509Certificate2 SignerCertificate(string subject)
        {
            using (RSA key = RSA.Create())
            {
                RSAParameters p = key.ExportParameters(false);
                byte[] name = new X500DistinguishedName(subject).RawData;
                byte[] tbs = Der(0x30, Der(0xA0, Der(2, new byte[] { 2 })), Int(Guid.NewGuid().ToByteArray()), RsaOid(11), name,
                    Der(0x30, Time(-1), Time(30)), name,
                    Der(0x30, RsaOid(1), Der(3, new byte[] { 0 }, Der(0x30, Int(p.Modulus), Int(p.Exponent)))));
                byte[] signature = key.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                return new X509Certificate2(Der(0x30, tbs, RsaOid(11), Der(3, new byte[] { 0 }, signature)));
            }
        }

        /// <summary>
        /// The programs' way to name the signer: a certificate of the user's store (with its key
        /// there), handed to the engine by its thumbprint.
        /// </summary>
        private static void UseSigner(XSignSession session, X509Certificate2 cert)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                session.SetSigningCertificate(cert, null, null);
            }
            finally
            {
                store.Remove(cert);
                store.Close();
            }
        }

        private static SignProperties NoProperties()
        {
            return new SignProperties(null, null, null, null, null, null, null, SignatureCommentType.CT_COMMENT);
        }

        [Fact]
        public void SessionStartsOnlyAfterTheTestAcceptsTheRegistration()
        {
            using (XSignSession session = new XSignSession())
            {
                Exception missing = Assert.ThrowsAny<Exception>(() => session.Initialize(mDir, Path.Combine(mDir, "none.xml"), ""));
                Assert.IsType<IOException>(missing.InnerException);
                Assert.Throws<NotRegisteredException>(() => session.Initialize(mDir, WriteFile("reg.xml", "<registration/>"), ""));
                Assert.False(session.Initialized);

                XSSTUB_AcceptRegistration();
                session.Initialize(mDir, Path.Combine(mDir, "reg.xml"), "");
                RegistrationInformation info = session.GetRegistrationInformation();
                Assert.Equal(RunMode.SERVER_MODE, info.RunMode);
                Assert.True(info.SDKIsRegistered);
                Assert.False(info.ClientIsRegistered);
                Assert.Null(info.ExpiryDate);
            }
        }

        [Fact]
        public void DossierWithTwoDocumentsSavesReopensSignsEachOnceAndIsRaisedToAdEST()
        {
            string path = Path.Combine(mDir, "two.es3");
            using (XSignSession session = Open())
            {
                X509Certificate2 cert = SignerCertificate("CN=Teszt Aláíró, O=Teszt");
                UseSigner(session, cert);
                using (ES3Dossier dossier = session.NewDossier())
                {
                    dossier.InsertDocument(Encoding.UTF8.GetBytes("első dokumentum"), "elso.txt", Transformations.Base64);
                    dossier.InsertDocument(WriteFile("masodik.txt", "második"), Transformations.Base64);
                    dossier.Save(path);
                }
                using (ES3Dossier dossier = session.OpenDossier(path))
                {
                    Assert.Equal(new[] { "elso.txt", "masodik.txt" }, dossier.GetDocuments().Select(d => d.Title));
                    ES3Signature signature = dossier.Sign(NoProperties(), null);
                    Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
                    Assert.Equal(cert.Thumbprint, new X509Certificate2(signature.CertificateRawData).Thumbprint);
                    Assert.Equal(2, signature.GetReferences().Count);
                    Assert.Contains(signature.GetInfo(session), item => item.Value == "Teszt Aláíró");

                    DossierValidationResult report = new DossierValidationResult(dossier.Validate(true, true, true, false));
                    Assert.Equal(2, report.GetDocumentValidationResults().Count(d => d.Signed));
                    Assert.True(report.GetSignatureValidationResults().Single().Valid);
                    // The dossier's signature is listed under the dossier only; signing all
                    // gives each document a signature of its own, listed under it only.
                    Assert.All(dossier.GetDocuments(), d => Assert.Empty(d.GetSignatures()));
                    dossier.Sign(dossier.GetDocuments(), NoProperties(), null);
                    Assert.Equal(new[] { "elso.txt", "masodik.txt" },
                        dossier.GetDocuments().Select(d => ((ES3Signature)d.GetSignatures().Single()).GetReferences().Single().getTitle()));
                    Assert.Single(dossier.GetSignatures());

                    // Validation with a change to AdES-T raises each signature, with its time stamp.
                    dossier.Validate(true, true, false, XSignAdesType.XS_ADES_T, AddTimeStamp.ADDTS_NONE, false);
                    Assert.All(dossier.GetSignatures().Concat(dossier.GetDocuments().SelectMany(d => d.GetSignatures())).Cast<ES3Signature>(), s =>
                    {
                        Assert.Equal(XSignAdesType.XS_ADES_T, s.AdesType);
                        Assert.Single(s.GetAttachedTimeStamps());
                    });
                    dossier.Save(path);
                }
            }
        }

        [Fact]
        public void SignatureIsInvalidOnceTheSignedDocumentChanges()
        {
            using (XSignSession session = Open())
            {
                UseSigner(session, SignerCertificate("CN=Teszt Aláíró"));
                byte[] saved;
                using (ES3Dossier dossier = session.NewDossier())
                {
                    dossier.InsertDocument(Encoding.UTF8.GetBytes("fizetendő: 100 Ft"), "szamla.txt", Transformations.Base64);
                    dossier.Sign(NoProperties(), null);
                    saved = dossier.Save();
                }
                string text = Encoding.UTF8.GetString(saved).Replace("fizetendő: 100 Ft", "fizetendő: 900 Ft");
                using (ES3Dossier changed = session.OpenDossier(Encoding.UTF8.GetBytes(text)))
                {
                    ISignatureBase signature = changed.GetSignatures().Single();
                    Assert.Equal(XSignSignatureValidationResult.Invalid, ((ES3Signature)signature).Validate());
                    DossierValidationResult report = new DossierValidationResult(changed.Validate(true, true, true, false));
                    Assert.False(report.GetSignatureValidationResults().Single().Valid);
                }
            }
        }

        [Fact]
        public void SignatureWithAKeylessCertificateWaitsForItsSignedHash()
        {
            using (XSignSession session = Open())
            using (ES3Dossier dossier = session.NewDossier())
            {
                session.SetSigningCertificateFromBuffer(SignerCertificate("CN=Telefonos Aláíró").RawData);
                dossier.InsertDocument(Encoding.UTF8.GetBytes("mobilon aláírandó"), "m.txt", Transformations.Base64);
                ES3Signature signature = dossier.Sign(NoProperties(), null);
                Assert.Equal(XSignSignatureValidationResult.Invalid, signature.Validate());
                byte[] unsignedHash = Convert.FromBase64String(signature.GetUnsignedHashBase64());
                Assert.Equal(32, unsignedHash.Length);
                signature.SetSignedHashBase64(Convert.ToBase64String(Enumerable.Reverse(unsignedHash).ToArray()));
                Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
            }
        }

        [Fact]
        public void TimeStampOfADossierCarriesItsAuthority()
        {
            using (XSignSession session = Open())
            using (ES3Dossier dossier = session.NewDossier())
            {
                dossier.InsertDocument(Encoding.UTF8.GetBytes("időbélyegzendő"), "a.txt", Transformations.Base64);
                ES3TimeStamp timeStamp = dossier.AddTimeStamp();
                Assert.IsType<ES3TimeStamp>(dossier.GetSignatures().Single());
                Assert.Equal(XSignSignatureValidationResult.OK, timeStamp.Validate());
                Assert.Equal(timeStamp.GetCertificate().Thumbprint, timeStamp.GetAttachedTSInformation().TSACertificate.Thumbprint);
            }
        }

        [Fact]
        public void SignFilesSignsEachFileItNames()
        {
            string first = WriteFile("egy.txt", "egy"), second = WriteFile("ket to.txt", "kettő");
            using (XSignSession session = Open())
            {
                UseSigner(session, SignerCertificate("CN=Fájlaláíró"));
                using (var signed = session.SignFiles(new[] { new Uri(first), new Uri(second) }, new[] { "text/plain", "text/plain" }))
                {
                    var signature = signed.GetSignatures().Single();
                    Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
                    Assert.Equal(new[] { "egy.txt", "ket to.txt" }, signature.GetReferences().Select(r => r.getTitle()));
                }
            }
        }

        [Fact]
        public void SendDataOnlinePostsTheFileAndReturnsTheAnswer()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string url = "http://127.0.0.1:" + port + "/online/";
            using (HttpListener server = new HttpListener())
            using (XSignSession session = Open())
            {
                server.Prefixes.Add(url);
                server.Start();
                Task<string> received = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes("átvéve");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                    return body;
                });
                Assert.Equal("átvéve", session.SendDataOnline(url, WriteFile("kuldendo.es3", "küldött tartalom"), null));
                Assert.Contains("filename=\"kuldendo.es3\"", received.Result);
                Assert.Contains("küldött tartalom", received.Result);
            }
        }

        [Fact]
        public void ForeignFileIsNotADossier()
        {
            using (XSignSession session = Open())
            {
                Assert.Throws<NotADossierException>(() => session.OpenDossier(WriteFile("idegen.xml", "<a/>")));
            }
        }

        [Fact]
        public void PdfSignsSavesAndValidatesUntilItsLastVersionIsDeleted()
        {
            string path = WriteFile("level.pdf", "%PDF-1.4\n1 0 obj<<>>endobj\ntrailer<<>>\n%%EOF\n");
            string signedPath = Path.Combine(mDir, "alairt.pdf");
            using (XSignSession session = Open())
            {
                X509Certificate2 cert = SignerCertificate("CN=PDF Aláíró");
                UseSigner(session, cert);
                using (PdfDocument pdf = session.OpenPdfDocument(path))
                {
                    pdf.Sign();
                    pdf.Save(signedPath);
                }
                using (PdfDocument pdf = session.OpenPdfDocument(signedPath))
                {
                    PdfSignature signature = pdf.GetSignatures().Single();
                    Assert.Equal(XSignSignatureValidationResult.OK, signature.Validate());
                    Assert.Equal(cert.Thumbprint, signature.Certificate.Thumbprint);
                    Assert.False(pdf.HasModification());
                    pdf.DeleteLastVersion();
                    Assert.Empty(pdf.GetSignatures());
                    Assert.Equal(File.ReadAllBytes(path), pdf.Save());
                }
            }
        }

        [Fact]
        public void AsicContainerWithADocumentSignsSavesAndReopens()
        {
            string path = Path.Combine(mDir, "tarolo.asice");
            using (XSignSession session = Open())
            {
                UseSigner(session, SignerCertificate("CN=ASiC Aláíró"));
                using (ASiCContainer container = session.NewASiCContainer())
                {
                    IASiCDocument document = container.AddDocument(Encoding.UTF8.GetBytes("tartalom"), "szerzodes.txt");
                    container.Sign(new[] { document }, null, XS_SIG_TYPE.XS_SIG_TYPE_XADES, NoProperties());
                    container.Save(path);
                }
                using (ASiCContainer container = session.OpenASiCContainer(path))
                {
                    Assert.Equal("szerzodes.txt", container.GetAllDocuments().Single().PathInContainer);
                    IASiCSignature signature = container.GetAllSignatures().Single();
                    signature.Verify();
                    Assert.Equal("szerzodes.txt", signature.GetSignedDocuments().Single().PathInContainer);
                }
            }
        }

        [Fact]
        public void AcknowledgementChecksAgainstItsFileOnly()
        {
            string file = WriteFile("level.txt", "átadott tartalom");
            using (XSignSession session = Open())
            {
                UseSigner(session, SignerCertificate("CN=Átvevő"));
                var ack = session.CreateAcknowledgement(file, AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1);
                ack.CheckAcknowledgement(file);
                Assert.Throws<CorruptSignatureException>(() => ack.CheckAcknowledgement(WriteFile("masik.txt", "más tartalom")));
            }
        }
    }
}

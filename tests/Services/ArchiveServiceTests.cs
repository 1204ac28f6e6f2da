/*
 * Runs the archive service host on two free loopback ports and drives it with the archive client.
 * The first test covers HTTP uploads, acknowledgements read back over POP3, catalogue queries, the
 * encrypted download and the acknowledgement file. The second covers a remote signing session.
 * Each test starts a ServiceHost and an XSignSession, and XSSTUB_AcceptRegistration is called
 * before the session is initialised with a registration file in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.Common;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Services;
using Xunit;

namespace Security.Tests.Services
{
    /// <summary>
    /// The archive service stand-in (stubs/Services) on free 127.0.0.1 ports, through the archive
    /// client's own upload and protocol clients, its POP3 acknowledgement source and the engine
    /// stand-in behind its licence check (in the engine tests' collection: one session at a time).
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class ArchiveServiceTests : IDisposable
    {
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void XSSTUB_AcceptRegistration();

        readonly string mDir = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));

        public ArchiveServiceTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Binding to port 0 lets the system choose an unused loopback port. The port is read back
        /// and the listener stopped so the host can bind it.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(mDir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void UploadIsAcknowledgedByMailCataloguedAndDownloadable()
        {
            // HTTP and POP3 ports come from separate calls. The user and password are what the
            // POP3 client below must present.
            var options = new ServiceOptions { Port = FreePort(), Pop3Port = FreePort(), User = "archiv", Password = "titok", DataDirectory = Path.Combine(mDir, "server") };
            using (ServiceHost host = ServiceHost.Start(options))
            using (XSignSession session = new XSignSession())
            {
                XSSTUB_AcceptRegistration();
                session.Initialize(mDir, Write("reg.xml", "<registration/>"), "");
                // The owner signs the e-file; the archive encrypts the download for the signer.
                var owner = host.Keys.MobileCertificate;
                // The signer as the programs name it: a certificate of the user's store, by its thumbprint.
                var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                // The signing certificate is looked up by thumbprint in the user's My store. It is
                // therefore present only around SetSigningCertificate and removed again in
                // finally.
                store.Open(OpenFlags.ReadWrite);
                store.Add(owner);
                try
                {
                    session.SetSigningCertificate(owner, null, null);
                }
                finally
                {
                    store.Remove(owner);
                    store.Close();
                }
                string efile = Path.Combine(mDir, "szerzodes.es3");
                using (ES3Dossier dossier = session.NewDossier())
                {
                    // One document, then a signature with only the comment type set, saved as the
                    // e-file to upload.
                    dossier.InsertDocument(Encoding.UTF8.GetBytes("archiválandó szerződés"), "szerzodes.txt", Transformations.Base64);
                    dossier.Sign(new SignProperties(null, null, null, null, null, null, null, SignatureCommentType.CT_COMMENT), null);
                    dossier.Save(efile);
                }
                string plain = Write("jegyzet.txt", "nem e-akta");

                // Three posts in order: the e-file, a plain text file, then the e-file again. The
                // mailbox answers each with one message in the same order.
                var upload = new HttpPreArchivesClient(options.BaseUrl + "submit", null);
                upload.PostFile(new FileInfo(efile), null);
                upload.PostFile(new FileInfo(plain), null);
                upload.PostFile(new FileInfo(efile), null);

                var xsign = new Dalbetec.ArchivesClient.Mass.Misc.XSign(session, new DirectoryInfo(Path.Combine(mDir, "work")));
                var meta = new FileMeta(1) { FileInfo = new FileInfo(efile) };
                // The enumerator logs in when constructed, which is why a wrong password throws
                // DownloadException from the constructor.
                using (var mails = new EMailAcknowledgementEnumerator("127.0.0.1", options.Pop3Port, "archiv", "titok", false, xsign, new DirectoryInfo(Path.Combine(mDir, "acktmp"))))
                {
                    Assert.Equal(3, mails.Count);
                    Acknowledgement ack = mails.Next(null);
                    Assert.Equal(AcknowledgementType.Et3Dossier, ack.Type);
                    Assert.True(ack.Positive);
                    // Acknowledgements refer to uploads by the SHA-256 digest of the uploaded
                    // file.
                    Assert.Equal(efile.Hash(HashAlgorithms.SHA256), ack.ReferencedFileHash);
                    xsign.ValidateAcknowledgement(ack, meta);
                    // Only the processed message is removed, so two of the three remain in the
                    // mailbox afterwards.
                    mails.SetProcessed(ack);

                    Acknowledgement refused = mails.Next(null);
                    Assert.Equal(AcknowledgementType.Html, refused.Type);
                    Assert.False(refused.Positive);
                    Assert.False(refused.RetryNotice);
                    Assert.Equal(plain.Hash(HashAlgorithms.SHA256), refused.ReferencedFileHash);

                    // Re-uploading the same e-file yields a retry notice instead of a second
                    // acknowledgement.
                    Acknowledgement retry = mails.Next(null);
                    Assert.True(retry.RetryNotice);
                    Assert.Equal(efile.Hash(HashAlgorithms.SHA256), retry.ReferencedFileHash);
                    // Null marks the end of the messages.
                    Assert.Null(mails.Next(null));
                }
                Assert.Equal(2, host.Mailbox.Messages().Count);
                Assert.Throws<DownloadException>(() => new EMailAcknowledgementEnumerator("127.0.0.1", options.Pop3Port, "archiv", "rossz", false, xsign, new DirectoryInfo(Path.Combine(mDir, "acktmp"))));

                var client = new HttpArchivesClient(options.BaseUrl, null) { Timeout = 30 };
                var catalog = new List<CatalogEntry>();
                // The window from yesterday to tomorrow holds a single entry. The plain file was
                // refused and the repeat upload was not catalogued again.
                var entries = client.GetCatalog(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
                while (entries.MoveNext()) catalog.Add(entries.Current);
                CatalogEntry entry = Assert.Single(catalog);
                Assert.Equal(efile.Hash(HashAlgorithms.SHA256), entry.Hash.HashValue);
                Assert.NotNull(entry.AcknowledgementDate);
                Assert.False(client.GetCatalog(DateTime.Today.AddDays(1), DateTime.Today.AddDays(2)).MoveNext());
                // A SHA-1 hex digest also finds the entry, and the entry then reports SHA1 as its
                // algorithm.
                CatalogEntry bySha1 = client.GetCatalogEntry(efile.Hash(HashAlgorithms.SHA1).ByteArrayToHexString());
                Assert.Equal(entry.Es3Azon, bySha1.Es3Azon);
                Assert.Equal(HashAlgorithms.SHA1, bySha1.Hash.HashAlgorithm);
                // The refused file has neither a catalogue entry nor a download, and both calls
                // return null.
                Assert.Null(client.GetCatalogEntry(plain.Hash(HashAlgorithms.SHA256).ByteArrayToHexString()));
                Assert.Null(client.GetFile(plain.Hash(HashAlgorithms.SHA256).ByteArrayToHexString()));

                // The download: an e-dossier holding the e-file, encrypted for its signer.
                string downloaded = Path.Combine(mDir, "letoltott.es3");
                using (Stream file = client.GetFile(entry.Hash.HashValue.ByteArrayToHexString()))
                using (FileStream output = File.Create(downloaded))
                {
                    file.CopyTo(output);
                }
                using (ES3Dossier dossier = session.OpenDossier(downloaded))
                {
                    ES3Document document = Assert.Single(dossier.GetDocuments());
                    // The single document carries the Encrypt transformation for one recipient,
                    // the owner certificate. Saving it gives back the original e-file bytes.
                    Assert.Equal(Transformations.Encrypt, document.Transformations & Transformations.Encrypt);
                    Assert.Equal(owner.RawData, Assert.Single(document.GetRecipientCertificates()).CertificateInDER);
                    string saved = Path.Combine(mDir, "kicsomagolt.es3");
                    document.Save(saved);
                    Assert.Equal(File.ReadAllBytes(efile), File.ReadAllBytes(saved));
                }

                string et3 = Path.Combine(mDir, "letoltott.et3");
                using (Stream stream = client.GetAcknowledgement(entry.Es3Azon))
                {
                    // The cast requires GetAcknowledgement to return a MemoryStream.
                    File.WriteAllBytes(et3, ((MemoryStream)stream).ToArray());
                }
                Assert.True(xsign.Parse(new FileInfo(et3)).Positive);
                // An unknown identifier surfaces as a WebException.
                Assert.Throws<WebException>(() => client.GetAcknowledgement("nincs"));
            }
        }
        [Fact]
        public void RemoteSigningServiceSignsTheHashesOnceThePhoneApproves()
        {
            var options = new ServiceOptions { Port = FreePort(), Pop3Port = FreePort(), DataDirectory = Path.Combine(mDir, "server") };
            using (ServiceHost host = ServiceHost.Start(options))
            using (XSignSession session = new XSignSession())
            {
                XSSTUB_AcceptRegistration();
                session.Initialize(mDir, Write("reg.xml", "<registration/>"), "");
                string url = options.BaseUrl + "esign/";
                var poll = new ESignPollSettings(true, 1, 3);
                string json, uri;
                byte[] qr;
                // Returns the JSON session handle used by every later call, the QR bytes, and a
                // URI that opens the session.
                ESign.XSignStartSession(url + "newSigningSession", new List<string> { "szerzodes.pdf" }, out json, out qr, out uri);
                Assert.Equal(0x42, qr[0]);
                // Until the phone opens the session, the certificate is not there.
                Assert.ThrowsAny<Exception>(() => ESign.XSignGetCertificate(json, poll, url + "getCertificate"));

                // Downloading the URI acts as the phone opening the session. The page must name
                // the document, and only after this does the certificate become available.
                Assert.Contains("szerzodes.pdf", new WebClient().DownloadString(uri), StringComparison.Ordinal);
                var certificate = new X509Certificate2(ESign.XSignGetCertificate(json, poll, url + "getCertificate"));
                Assert.Equal(host.Keys.MobileCertificate.Thumbprint, certificate.Thumbprint);
                byte[] hash = new byte[32];
                // 32 bytes from a fixed seed serve as the digest to sign, matching the SHA-256
                // used for verification below.
                new Random(1).NextBytes(hash);
                List<string> signed = ESign.XSignGetSignedHashes(json, poll, url + "setUnsignedHashes", url + "getSignedHashes", new List<string> { Convert.ToBase64String(hash) }, false);
                var rsa = (System.Security.Cryptography.RSA)certificate.PublicKey.Key;
                // The returned Base64 signature must verify against the returned certificate's
                // public key with PKCS#1 padding.
                Assert.True(rsa.VerifyHash(hash, Convert.FromBase64String(Assert.Single(signed)), System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1));

                ESign.XSignCancelSession(json);
                // After the session is cancelled, asking for the certificate must fail again.
                Assert.ThrowsAny<Exception>(() => ESign.XSignGetCertificate(json, poll, url + "getCertificate"));
            }
        }
    }
}

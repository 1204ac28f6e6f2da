/*
 * Tests the archive client's XSign wrapper and upload path on a native xsign session opened by
 * Open, which accepts the registration and then initializes the session in a per-test temporary
 * directory. The first test creates an acknowledgement for a document, parses it, and checks it
 * against the document before and after a change. The second builds a shell dossier, registers it
 * once, finds it by metadata, and uploads it with an ArchivesUploader to an HttpListener, while a
 * broken .es3 file is marked as an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Searching;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using Xunit;

namespace Security.Tests.Archives
{
    /// <summary>
    /// The archive client's XSign (parsers by extension and the acknowledgement check) over the
    /// xsign.dll stand-in, behind its licence check; in the engine tests' collection, as the
    /// engine keeps one session at a time.
    /// </summary>
    [Collection("Test collection for Security.Tests.XSignEngine.XSignEngineTests")]
    public class XSignAcknowledgementTests : IDisposable
    {
        /// <summary>
        /// Must be called before Initialize so the session's registration check passes; the Cdecl
        /// convention must match the native export.
        /// </summary>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void XSSTUB_AcceptRegistration();

        readonly string mDir = Path.Combine(Path.GetTempPath(), "xsignack-" + Guid.NewGuid().ToString("N"));

        public XSignAcknowledgementTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// The order matters: construct the session, accept the registration, then Initialize with
        /// the work directory and a freshly written registration file.
        /// </summary>
        XSignSession Open()
        {
            XSignSession session = new XSignSession();
            XSSTUB_AcceptRegistration();
            session.Initialize(mDir, EArchivumTests.Write(mDir, "reg.xml", "<registration/>"), "");
            return session;
        }

        [Fact]
        public void XSignReadsAndChecksTheArchiveAcknowledgement()
        {
            string document = EArchivumTests.Write(mDir, "doc.es3", "archived dossier");
            // Disposing the session at the end frees the single engine session for the next test.
            using (XSignSession session = Open())
            {
                string et3 = Path.Combine(mDir, "nyugta.et3");
                // The acknowledgement object is disposed as soon as it has been saved to the .et3
                // file that Parse reads.
                using (var created = session.CreateAcknowledgement(document, AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1))
                {
                    created.Save(et3);
                }
                var xsign = new Dalbetec.ArchivesClient.Mass.Misc.XSign(session, new DirectoryInfo(Path.Combine(mDir, "work")));

                // The parser is chosen by extension, so the .et3 file yields an Et3Dossier
                // acknowledgement.
                Acknowledgement ack = xsign.Parse(new FileInfo(et3));
                Assert.Equal(AcknowledgementType.Et3Dossier, ack.Type);
                Assert.True(ack.Positive);
                Assert.Equal(HashAlgorithms.SHA256, ack.HashAlgorithm);
                // The referenced hash must equal the document's SHA256 digest.
                Assert.Equal(document.Hash(HashAlgorithms.SHA256), ack.ReferencedFileHash);
                var meta = new FileMeta(1) { FileInfo = new FileInfo(document) };
                // Validation passes while the document is unchanged; after the append its hash no
                // longer matches and an XSignException is thrown.
                xsign.ValidateAcknowledgement(ack, meta);
                File.AppendAllText(document, " changed");
                Assert.ThrowsAny<XSignException>(() => xsign.ValidateAcknowledgement(ack, meta));

                // An .html file whose meta tag names a digest is parsed as the Html
                // acknowledgement type.
                string html = EArchivumTests.Write(mDir, "adatlap.html", "<meta name=\"digest\" algorithm=\"SHA1\" content=\"00ff\">");
                Assert.Equal(AcknowledgementType.Html, xsign.Parse(new FileInfo(html)).Type);
                // An .es3 file without dossier content is rejected with NotADossierException.
                Assert.Throws<NotADossierException>(() => xsign.Parse(new FileInfo(EArchivumTests.Write(mDir, "plain.es3", "no dossier"))));
            }
        }

        [Fact]
        public void ShellDossierIsRegisteredOnceFoundByMetadataAndUploaded()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            // This register has no backup file; it lives in this class's own temporary directory.
            var fileManager = new FileManager(new FileInfo(Path.Combine(mDir, "filemeta.xml")), null, new DirectoryInfo(Path.Combine(mDir, "acks")), new FileNameGenerator());
            ServicePointManager.ServerCertificateValidationCallback = null;
            var documents = new[] { EArchivumTests.Write(mDir, "a.txt", "first"), EArchivumTests.Write(mDir, "b.txt", "second") };
            using (XSignSession session = Open())
            {
                var shell = new ShellDossier(session);
                shell.Documents.AddRange(documents.Select(d => new FileInfo(d)));
                shell.DossierMetaData.Creator = "Kiss Anna";
                // The shell wraps both text files and carries a creator, and it is saved as an
                // .es3 file with the title "Burok".
                shell.Save(Path.Combine(mDir, "burok.es3"), "Burok");
                var row = fileManager.AddShellDossier(shell);
                Assert.Equal(FileStatus.Sendable, row.Status);

                var same = new ShellDossier(session);
                same.Documents.AddRange(documents.Select(d => new FileInfo(d)));
                // With a null title, Title falls back to the saved file's name.
                same.Save(Path.Combine(mDir, "burok2.es3"), null);
                Assert.Equal("burok2.es3", same.Title);
                // A second shell over the same two documents is rejected as already added,
                // although its file name and title differ.
                Assert.Throws<FileAlreadyAddedException>(() => fileManager.AddShellDossier(same));

                // The session lets the search read dossier metadata: DCTitle matches the title's
                // start and Words matches the creator.
                var search = new SearchParameters(session) { DCTitle = "Bur", Words = "Anna" };
                Assert.True(search.Match(row));
                search.Words = "Béla";
                Assert.False(search.Match(row));

                // Upload: the dossier validates and is posted; a file that is no dossier is marked as an error.
                fileManager.Add(EArchivumTests.Write(mDir, "broken.es3", "no dossier"));
                var xsign = new Dalbetec.ArchivesClient.Mass.Misc.XSign(session, new DirectoryInfo(Path.Combine(mDir, "work")));
                // The listener takes a free port from ArchivesClientTests and records each request
                // body so the posted file name can be checked.
                var listener = new HttpListener();
                string url = "http://127.0.0.1:" + ArchivesClientTests.FreePort() + "/";
                listener.Prefixes.Add(url);
                listener.Start();
                var posted = new List<string>();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // GetContext blocks until a request arrives; once the listener is
                            // closed it throws, and the empty catch ends the loop.
                            var context = listener.GetContext();
                            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                                lock (posted) posted.Add(reader.ReadToEnd());
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
                try
                {
                    var uploader = new ArchivesUploader(new HttpPreArchivesClient(url + "submit", null), xsign, fileManager, FileManager.UsedHashAlgorithms);
                    // Both sendable rows are passed in, the shell and the broken file, and only
                    // one upload succeeds.
                    Assert.Equal(1, uploader.UploadAll(fileManager.GetFiles(FileStatus.Sendable).Select(r => r.CreateFileMeta()).ToList(), null));
                }
                finally
                {
                    listener.Close();
                }
                // The single multipart body must name the shell's file.
                Assert.Contains("filename=\"burok.es3\"", posted.Single());
                var sent = fileManager.GetFileMeta(row.FileId);
                Assert.Equal(FileStatus.Sent, sent.Status);
                Assert.NotNull(sent.SentDate);
                // The sent row must hold two stored digests.
                Assert.Equal(2, sent.Hash.Count);
                var broken = fileManager.GetFiles(FileStatus.Error).Single();
                // The row that failed is now in Error status, and its comment names the broken
                // file.
                Assert.Contains("broken.es3", broken.Comment);
            }
        }
    }
}

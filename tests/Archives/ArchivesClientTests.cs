/*
 * Tests for the acknowledgement parsers, the confirmer, the HTTP archive clients and the POP3
 * acknowledgement enumerator. Each test works in its own temporary directory or against a loopback
 * server. The nested Parser and Validator fakes let a test choose what each acknowledgement file
 * parses to and which file fails validation. The HTTP and POP3 fakes answer on background threads
 * and record what they received, so the tests check both the client's results and the traffic it
 * produced. Dispose removes the directory and clears the process-wide certificate callback, so
 * nothing carries over into the next test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.Common;
using Dalbetec.eArchivum;
using Dalbetec.Security.Cryptography;
using Xunit;

namespace Security.Tests.Archives
{
    /// <summary>
    /// Acknowledgement parsing and confirmation, the archive protocol client and the POP3
    /// acknowledgement source.
    /// </summary>
    public class ArchivesClientTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test object its own directory; it is created in the
        /// constructor and deleted recursively, with all its contents, in Dispose.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "acktests-" + Guid.NewGuid().ToString("N"));

        public ArchivesClientTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            // ServicePointManager's callback is static and shared by the whole process, so it is
            // reset here in case it was set during a test.
            ServicePointManager.ServerCertificateValidationCallback = null;
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Builds the smallest acknowledgement the HTML parser accepts: a digest meta tag carrying
        /// the hex hash, plus the message meta tag when retry is true; for example HtmlAck("0aff",
        /// true) is expected to parse to the hash bytes 0x0a, 0xff with RetryNotice set.
        /// </summary>
        static string HtmlAck(string hashHex, bool retry)
        {
            return "<html><head><meta name=\"digest\" algorithm=\"SHA256\" content=\"" + hashHex + "\">"
                + (retry ? "<meta message=\"Ismételt archiválási kérelem\">" : "") + "</head><body>adatlap</body></html>";
        }

        string WriteAck(string name, string html)
        {
            string path = Path.Combine(mDir, name);
            // The retry notice has non-ASCII letters, so the parser recognises it only if it
            // decodes the file as ISO-8859-2, the encoding it is written in here.
            File.WriteAllText(path, html, Encoding.GetEncoding("ISO-8859-2"));
            return path;
        }

        /// <summary>
        /// Binding to port 0 makes the operating system pick an unused port; the listener is
        /// stopped at once, so only the number is kept.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Parse only forwards to Body, so each test decides per file which Acknowledgement comes
        /// back, or lets Body throw.
        /// </summary>
        class Parser : IAcknowledgementParser
        {
            public Func<FileInfo, Acknowledgement> Body;
            public Acknowledgement Parse(FileInfo file) { return Body(file); }
        }

        /// <summary>
        /// Records the name of every file it validates, in call order, and throws only for the file
        /// named by Failing; acting as the archive checker, it never finds a file.
        /// </summary>
        class Validator : IAcknowledgementValidator, IArchivesChecker
        {
            public List<string> Validated = new List<string>();
            public string Failing;
            public void ValidateAcknowledgement(Acknowledgement acknowledgement, FileMeta fileMeta)
            {
                Validated.Add(fileMeta.FileInfo.Name);
                if (fileMeta.FileInfo.Name == Failing) throw new AcknowledgementValidationException("mismatch");
            }
            public bool CheckAFile(FileMeta file) { return false; }
        }

        /// <summary>
        /// The HTML parser accepts two tag forms and reports a missing digest and an unknown
        /// algorithm with two different exception types.
        /// </summary>
        [Fact]
        public void HtmlAckParserReadsTheDigestAndTheRetryNotice()
        {
            var ack = new HtmlAckParser().Parse(new FileInfo(WriteAck("a.html", HtmlAck("0aff", true))));
            Assert.Equal(HashAlgorithms.SHA256, ack.HashAlgorithm);
            Assert.Equal(new byte[] { 0x0a, 0xff }, ack.ReferencedFileHash);
            Assert.True(ack.RetryNotice);
            // With the retry notice present, the acknowledgement is expected to be non-positive
            // even though it carries a valid digest.
            Assert.False(ack.Positive);
            // The notice is kept when the digest comes after it.
            Assert.True(new HtmlAckParser().Parse(new FileInfo(WriteAck("e.html", "<meta message=\"Ismételt archiválási kérelem\"><meta name=\"digest\" algorithm=\"SHA256\" content=\"01\">"))).RetryNotice);
            Assert.Equal(AcknowledgementType.Html, ack.Type);

            // The older form gives the algorithm and hash as es3mdtip and es3md; the uppercase
            // "AB01" is expected to decode to 0xab, 0x01.
            var old = new HtmlAckParser().Parse(new FileInfo(WriteAck("b.html", "<meta es3mdtip=\"sha1\" es3md=\"AB01\">")));
            Assert.Equal(HashAlgorithms.SHA1, old.HashAlgorithm);
            Assert.Equal(new byte[] { 0xab, 0x01 }, old.ReferencedFileHash);
            Assert.False(old.RetryNotice);

            // A page with no digest tag at all is a bad acknowledgement, while a digest with an
            // unsupported algorithm raises the separate UnknownHashAlgorithmException.
            Assert.Throws<BadAcknowledgementException>(() => new HtmlAckParser().Parse(new FileInfo(WriteAck("c.html", "<meta name=\"x\">"))));
            Assert.Throws<UnknownHashAlgorithmException>(() => new HtmlAckParser().Parse(new FileInfo(WriteAck("d.html", "<meta name=\"digest\" algorithm=\"MD5\" content=\"00\">"))));
        }

        [Fact]
        public void CompositeAckParserDispatchesByExtension()
        {
            var composite = new CompositeAckParser();
            composite.Add(".html", new HtmlAckParser());
            composite.Add(".et3", new Parser { Body = f => new Acknowledgement(f, HashAlgorithms.SHA1, new byte[] { 1 }, true, false, AcknowledgementType.Et3Dossier) });
            // The extension is matched without regard to case: "a.HTML" goes to the parser
            // registered for ".html".
            Assert.Equal(AcknowledgementType.Html, composite.Parse(new FileInfo(WriteAck("a.HTML", HtmlAck("01", false)))).Type);
            // x.et3 does not exist; that works only because the fake parser never opens the file.
            Assert.Equal(AcknowledgementType.Et3Dossier, composite.Parse(new FileInfo(Path.Combine(mDir, "x.et3"))).Type);
            // An extension with no registered parser is reported as a bad acknowledgement.
            Assert.Throws<BadAcknowledgementException>(() => composite.Parse(new FileInfo(Path.Combine(mDir, "x.pdf"))));
        }

        /// <summary>
        /// Four files are sent, and six files in the collection meet the confirmer: a matching
        /// positive one, a negative HTML one, one that fails validation, one whose hash matches no
        /// file, a retry notice and a file that is not an acknowledgement.
        /// </summary>
        [Fact]
        public void ConfirmerConfirmsOnPositiveAcknowledgementsAndMarksErrorsOnNegativeOnes()
        {
            var fileManager = new FileManager(new FileInfo(Path.Combine(mDir, "filemeta.xml")), null, new DirectoryInfo(Path.Combine(mDir, "acks")), new FileNameGenerator());
            // Each file is registered, then moved to the Sent state and saved, so the assertions
            // below check the state each one reaches.
            var metas = new[] { "good.es3", "bad.es3", "mismatch.es3", "retried.es3" }.Select(name =>
            {
                var meta = fileManager.GetFileMeta(fileManager.Add(EArchivumTests.Write(mDir, name, name)).FileId);
                meta.Status = FileStatus.Sent;
                fileManager.Save(meta);
                return meta;
            }).ToArray();
            // The acknowledgements name their file by the hex SHA-256 of its content, so this is
            // what every matching acknowledgement carries.
            string Hex(FileMeta m) { return m.FileInfo.Hash(HashAlgorithms.SHA256).ByteArrayToHexString(); }

            var acks = new List<string>
            {
                WriteAck("ack1.et3", Hex(metas[0])),
                WriteAck("ack2.html", HtmlAck(Hex(metas[1]), false)),
                WriteAck("ack3.et3", Hex(metas[2])),
                WriteAck("ack4.et3", "00ff"),
                // A retry notice whose file the archive check does not find.
                WriteAck("ack5.html", HtmlAck(Hex(metas[3]), true)),
                WriteAck("notes.txt", "not an acknowledgement"),
            };
            var html = new HtmlAckParser();
            // HTML files go to the real parser; any other file is read as hex text and turned into
            // a positive SHA-256 acknowledgement, so notes.txt, which is not hex, cannot become a
            // usable one.
            var parser = new Parser { Body = f => f.Extension == ".html" ? html.Parse(f)
                : new Acknowledgement(f, HashAlgorithms.SHA256, ConvertEx.HexStringToByteArray(File.ReadAllText(f.FullName)), true, false, AcknowledgementType.Et3Dossier) };
            // The third acknowledgement does not match its file.
            var validator = new Validator { Failing = "mismatch.es3" };
            using (var enumerator = new AcknowledgementFileEnumerator(acks, parser))
            {
                // The expected counts are one confirmation, one non-confirmation and no errors,
                // even though three files end in the Error state.
                var result = new ArchivesConfirmer(fileManager, validator, validator).Confirm(enumerator, null);
                Assert.Equal(1, result.ConfirmCount);
                Assert.Equal(1, result.NotConfirmCount);
                Assert.Equal(0, result.ErrorCount);
            }
            // Processed acknowledgements leave the collection; the unknown one stays for a later run.
            Assert.Equal(new[] { "ack4.et3", "notes.txt" }, acks.Select(Path.GetFileName).OrderBy(n => n));
            // Only the two positive, matching acknowledgements reach the validator, in collection
            // order; the negative one and the retry notice are never validated.
            Assert.Equal(new[] { "good.es3", "mismatch.es3" }, validator.Validated);

            var good = fileManager.GetFileMeta(metas[0].FileId);
            Assert.Equal(FileStatus.Confirmed, good.Status);
            Assert.NotNull(good.ConfirmedDate);
            // The kept acknowledgement is named from the acknowledgement's base name, "__", the
            // dossier's file name and the acknowledgement's extension: ack1.et3 for good.es3
            // becomes ack1__good.es3.et3.
            Assert.Equal("ack1__good.es3.et3", Path.GetFileName(good.AcknowledgementPath));
            Assert.True(File.Exists(good.AcknowledgementPath));
            var bad = fileManager.GetFileMeta(metas[1].FileId);
            Assert.Equal(FileStatus.Error, bad.Status);
            // A negative acknowledgement is kept on disk as well, next to the Error state.
            Assert.True(File.Exists(bad.AcknowledgementPath));
            Assert.Equal(FileStatus.Error, fileManager.GetFileMeta(metas[2].FileId).Status);
            Assert.Equal(FileStatus.Error, fileManager.GetFileMeta(metas[3].FileId).Status);
        }


        /// <summary>
        /// A tiny HTTP server on 127.0.0.1 answering with the given handler and recording the requests.
        /// </summary>
        class Server : IDisposable
        {
            readonly HttpListener mListener = new HttpListener();
            /// <summary>
            /// The prefix needs a concrete port, taken from FreePort when the object is built, and
            /// the trailing slash that HttpListener prefixes require.
            /// </summary>
            public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";
            public readonly List<string> Requests = new List<string>();

            /// <summary>
            /// The handler gets the method, the raw URL (path and query, still percent-encoded) and
            /// the request body, and returns the status code and the response bytes; requests are
            /// served one at a time on a single background thread.
            /// </summary>
            public Server(Func<string, string, byte[], KeyValuePair<int, byte[]>> handler)
            {
                mListener.Prefixes.Add(Url);
                mListener.Start();
                new Thread(() =>
                {
                    while (mListener.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContext throws once Dispose closes the listener, which ends the
                        // thread.
                        try { context = mListener.GetContext(); } catch { return; }
                        var body = new MemoryStream();
                        context.Request.InputStream.CopyTo(body);
                        string pathAndQuery = context.Request.RawUrl;
                        // The list is locked because the server thread adds to it while the test
                        // thread may read it.
                        lock (Requests) Requests.Add(context.Request.HttpMethod + " " + pathAndQuery);
                        var answer = handler(context.Request.HttpMethod, pathAndQuery, body.ToArray());
                        context.Response.StatusCode = answer.Key;
                        context.Response.OutputStream.Write(answer.Value, 0, answer.Value.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { mListener.Close(); }
        }

        static KeyValuePair<int, byte[]> Answer(int status, string body)
        {
            return new KeyValuePair<int, byte[]>(status, Encoding.UTF8.GetBytes(body));
        }

        [Fact]
        public void ProtocolClientReadsCatalogFilesAndAcknowledgementsAndUploads()
        {
            string document = EArchivumTests.Write(mDir, "doc.es3", "archived dossier");
            string sha256 = document.Hash(HashAlgorithms.SHA256).ByteArrayToHexString();
            string entry = "<entry id=\"A 1\" title=\"doc.es3\" category=\"e-akta\" hashAlgorithm=\"SHA256\" hash=\"" + sha256
                + "\" archived=\"2024-05-01T10:00:00\" acknowledged=\"2024-05-02T11:30:00\"/>";
            byte[] uploaded = null;
            // Routes: the upload, the catalog entry and file for the document's hash, 404 for any
            // other entry lookup and for hash 00, the acknowledgement for id "A 1" and one exact
            // catalog query; everything else gets 500.
            using (var server = new Server((method, path, body) =>
            {
                if (method == "POST" && path == "/submit") { uploaded = body; return Answer(200, "OK"); }
                if (path == "/archive/catalog/entry?hash=" + sha256) return Answer(200, entry);
                if (path.StartsWith("/archive/catalog/entry") || path.StartsWith("/archive/file?hash=00")) return Answer(404, "");
                if (path == "/archive/file?hash=" + sha256) return Answer(200, "encrypted dossier");
                // The space in the id "A 1" must reach the server percent-encoded as %20.
                if (path == "/archive/acknowledgement?id=A%201") return Answer(200, sha256);
                // The dates are expected in the query as yyyy-MM-ddTHH:mm:ss with the colons
                // escaped as %3A; the second entry has no archived or acknowledged dates.
                if (path == "/archive/catalog?from=2024-01-01T00%3A00%3A00&to=2024-12-31T00%3A00%3A00")
                    return Answer(200, "<catalog>" + entry + "<entry id=\"2\" title=\"t\" category=\"c\" hashAlgorithm=\"SHA1\" hash=\"ab\"/></catalog>");
                return Answer(500, "");
            }))
            {
                // The base URL ends with "archive/", so the client's relative paths such as
                // catalog/entry resolve below it.
                var client = new HttpArchivesClient(server.Url + "archive/", null) { Timeout = 30 };
                var catalog = new List<CatalogEntry>();
                // GetCatalog returns an enumerator rather than a list, so it is drained by hand.
                var enumerator = client.GetCatalog(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
                while (enumerator.MoveNext()) catalog.Add(enumerator.Current);
                Assert.Equal(new[] { "A 1", "2" }, catalog.Select(e => e.Es3Azon));
                // AcknowledgementDate comes from the acknowledged attribute; the missing archived
                // attribute of entry "2" gives a null ArchivedDate, and its hash "ab" decodes to
                // one byte.
                Assert.Equal(new DateTime(2024, 5, 2, 11, 30, 0), catalog[0].AcknowledgementDate);
                Assert.Equal(HashAlgorithms.SHA1, catalog[1].Hash.HashAlgorithm);
                Assert.Equal(new byte[] { 0xab }, catalog[1].Hash.HashValue);
                Assert.Null(catalog[1].ArchivedDate);

                // A 404 answer is expected to come back as null, not as an exception.
                Assert.Null(client.GetCatalogEntry("00"));
                Assert.Null(client.GetFile("00"));
                Assert.Equal("encrypted dossier".Length, client.GetFile(sha256).Length);
                // "unknown" matches no route, so the server answers 500 and the client raises
                // WebException.
                Assert.Throws<WebException>(() => client.GetAcknowledgement("unknown"));

                // The check finds the entry by the second hash, downloads and validates the acknowledgement.
                var fileManager = new FileManager(new FileInfo(Path.Combine(mDir, "filemeta.xml")), null, new DirectoryInfo(Path.Combine(mDir, "acks")), new FileNameGenerator());
                var meta = fileManager.GetFileMeta(fileManager.Add(document).FileId);
                // The server sends the document's hex hash as the acknowledgement body, so the
                // parsed hash equals the file's own hash.
                var parser = new Parser { Body = f => new Acknowledgement(f, HashAlgorithms.SHA256, ConvertEx.HexStringToByteArray(File.ReadAllText(f.FullName)), true, false, AcknowledgementType.Et3Dossier) };
                var validator = new Validator();
                var checker = new ArchivesChecker(client, fileManager, validator, parser, new DirectoryInfo(Path.Combine(mDir, "tmp")));
                Assert.True(checker.CheckAFile(meta));
                Assert.Equal(FileStatus.Confirmed, fileManager.GetFileMeta(meta.FileId).Status);
                // The confirmation date is the catalog's acknowledgement time, 2024-05-02 11:30,
                // not the time of the check.
                Assert.Equal(new DateTime(2024, 5, 2, 11, 30, 0), fileManager.GetFileMeta(meta.FileId).ConfirmedDate);
                Assert.Equal(sha256, File.ReadAllText(fileManager.GetFileMeta(meta.FileId).AcknowledgementPath));

                // PostFile is expected to send a multipart form with the file in the uplTheFile
                // field under its own name.
                new HttpPreArchivesClient(server.Url + "submit", null).PostFile(new FileInfo(document), null);
                string form = Encoding.UTF8.GetString(uploaded);
                Assert.Contains("name=\"uplTheFile\"; filename=\"doc.es3\"", form);
                Assert.Contains("archived dossier", form);
                // A POST to /archive/x matches none of the routes and gets 500, which PostFile
                // turns into a WebException.
                Assert.Throws<WebException>(() => new HttpPreArchivesClient(server.Url + "archive/x", null).PostFile(new FileInfo(document), null));
            }
        }

        /// <summary>
        /// A tiny POP3 server on 127.0.0.1 (USER/PASS, STAT, LIST, UIDL, RETR, DELE, QUIT) over a
        /// fixed mailbox, recording the commands.
        /// </summary>
        static List<string> ServePop3(TcpListener listener, string[] messages)
        {
            // Accepts a single connection and answers from the fixed messages; DELE only
            // acknowledges, so the recorded commands are the only trace of what the client asked
            // for.
            var commands = new List<string>();
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("+OK ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Every line is recorded before it is answered, including PASS with its
                        // password; the lock matters because the test reads the list from another
                        // thread.
                        lock (commands) commands.Add(line);
                        string[] parts = line.Split(' ');
                        switch (parts[0].ToUpperInvariant())
                        {
                            case "CAPA": writer.WriteLine("+OK\r\nUSER\r\nUIDL\r\n."); break;
                            case "USER": writer.WriteLine("+OK"); break;
                            // The password is the text after the first space, and only "secret"
                            // logs in.
                            case "PASS": writer.WriteLine(parts[1] == "secret" ? "+OK" : "-ERR [AUTH] invalid login"); break;
                            case "STAT": writer.WriteLine("+OK " + messages.Length + " " + messages.Sum(m => m.Length)); break;
                            case "LIST": writer.WriteLine("+OK\r\n" + string.Concat(messages.Select((m, i) => (i + 1) + " " + m.Length + "\r\n")) + "."); break;
                            // UIDL ids count from zero (id0, id1) while message numbers count from
                            // one.
                            case "UIDL": writer.WriteLine("+OK\r\n" + string.Concat(messages.Select((m, i) => (i + 1) + " id" + i + "\r\n")) + "."); break;
                            // No dot-stuffing is done, which is enough because the test messages
                            // have no line starting with "."; since Mail ends without a line
                            // break, "\r\n." starts the terminator on a new line.
                            case "RETR": writer.WriteLine("+OK\r\n" + messages[int.Parse(parts[1]) - 1] + "\r\n."); break;
                            case "DELE": case "NOOP": writer.WriteLine("+OK"); break;
                            case "QUIT": writer.WriteLine("+OK bye"); return;
                            default: writer.WriteLine("-ERR unknown"); break;
                        }
                    }
                }
            }) { IsBackground = true }.Start();
            return commands;
        }

        static string Mail(string subject, string attachmentName, string content)
        {
            // The attachment is ISO-8859-2 bytes in base64, the same encoding WriteAck uses for
            // acknowledgement files.
            return "From: archive@example.org\r\nSubject: " + subject + "\r\nMIME-Version: 1.0\r\n"
                + "Content-Type: multipart/mixed; boundary=\"b\"\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nlevél\r\n"
                + "--b\r\nContent-Type: application/octet-stream\r\nContent-Disposition: attachment; filename=\"" + attachmentName + "\"\r\n"
                + "Content-Transfer-Encoding: base64\r\n\r\n" + Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-2").GetBytes(content)) + "\r\n--b--";
        }

        [Fact]
        public void EMailEnumeratorReadsAcknowledgementAttachmentsFromAPop3Box()
        {
            // The listener starts before the enumerator is created, so the port is known and the
            // client's connection waits in the queue until the server thread accepts it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The first mail carries notes.txt and the second an HTML acknowledgement, so only
            // message 2 should produce an acknowledgement.
            var commands = ServePop3(listener, new[] { Mail("hello", "notes.txt", "x"), Mail("nyugta", "nyugta.html", HtmlAck("0aff", false)) });
            var ackDir = new DirectoryInfo(Path.Combine(mDir, "acktmp"));
            Acknowledgement ack;
            using (var enumerator = new EMailAcknowledgementEnumerator("127.0.0.1", port, "user", "secret", false, new HtmlAckParser(), ackDir))
            {
                // Count covers both messages in the box, not only the ones with acknowledgements.
                Assert.Equal(2, enumerator.Count);
                ack = enumerator.Next(null);
                Assert.Equal(new byte[] { 0x0a, 0xff }, ack.ReferencedFileHash);
                Assert.Equal(".html", ack.File.Extension);
                Assert.True(ack.File.Exists);
                // Only the processed acknowledgement should be deleted from the box: DELE 2 is
                // expected and DELE 1 is not.
                enumerator.SetProcessed(ack);
                Assert.Null(enumerator.Next(null));
            }
            // FileInfo caches Exists, so Refresh is needed to see that the saved attachment was
            // removed when the enumerator was disposed.
            ack.File.Refresh();
            Assert.False(ack.File.Exists);
            // The server thread records QUIT on its own schedule, so the test waits up to five
            // seconds for it; the wait's result is not checked, and the assertions below decide.
            SpinWait.SpinUntil(() => { lock (commands) return commands.Contains("QUIT"); }, 5000);
            lock (commands)
            {
                Assert.Contains("DELE 2", commands);
                Assert.DoesNotContain("DELE 1", commands);
            }
            listener.Stop();

            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            ServePop3(listener, new string[0]);
            // The server answers PASS wrong with -ERR, and the constructor itself is expected to
            // fail with DownloadException, so the login happens when the enumerator is built.
            Assert.Throws<DownloadException>(() => new EMailAcknowledgementEnumerator("127.0.0.1", port, "user", "wrong", false, new HtmlAckParser(), ackDir));
            listener.Stop();
        }
    }
}

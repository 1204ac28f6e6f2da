/*
 * Stand-in services: the HTTP side (HttpListener on http://127.0.0.1:PORT/).
 *
 *   Archive (protocol at the top of 013 Http/HttpArchivesClient.cs):
 *     POST /submit                 multipart upload (any file part: "uplTheFile" from the archive
 *                                  client and the e-signature client, "stdin" from the engine)
 *     GET  /catalog/entry?hash=  /catalog?from=&to=  /file?hash=  /acknowledgement?id=
 *   GET  /expired_netlock_tsa_certs/expired_tsa_list.html   the certificate list: links to the
 *                                  files of <data>/trusted_certs (the archive's certificate first)
 *   GET  /update/client/version    the highest version among <data>/updates/client/*-<version>.msi
 *   GET  /update/client/installer  that installer
 *   GET  /update/schema/version    "<N> <zip url> <xsd paths>" for the highest <data>/updates/schema/*-<N>.zip,
 *                                  "0 <url>" (nothing newer) when there is none
 *   GET  /update/schema/<file>     a schema zip
 *   POST /send                     online send target: the file is kept in <data>/received, the
 *                                  answer is an HTML receipt
 *   GET  /certsearch?func=search&query=  /certsearch?func=getcert&dn=   encryption-certificate
 *                                  search over the certificates in <data>/directory (JSON)
 *   POST /esign/...                remote (mobile) signing service (MobileSigning.cs)
 *   GET  /ceginfo?key=&outformat=xml6   company information over <data>/ceginfo.txt (CompanyRegister.cs)
 *   POST /registration             registration server: always refuses (403)
 *   POST /statistics/report.php    usage statistics: kept in <data>/statistics when the HMAC matches
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;

namespace Services
{
    public class HttpServer : IDisposable
    {
        private const string CERT_LIST_DIR = "/expired_netlock_tsa_certs/";
        private const int MAX_SEARCH_RESULTS = 50;
        private readonly HttpListener mListener = new HttpListener();
        private readonly ServiceOptions mOptions;
        private readonly Archive mArchive;
        private readonly Keys mKeys;
        private readonly MobileSigning mMobile;
        private readonly string mData;

        public HttpServer(ServiceOptions options, Archive archive, Keys keys)
        {
            mOptions = options;
            mArchive = archive;
            mKeys = keys;
            mData = options.DataDirectory;
            mMobile = new MobileSigning(options.BaseUrl + "esign/", keys);
            foreach (string dir in new[] { "trusted_certs", "directory", "received", "statistics", "updates/client", "updates/schema" })
            {
                Directory.CreateDirectory(Path.Combine(mData, dir));
            }
            // The archive publishes its own certificate in the list; the mobile user's is in the directory.
            File.WriteAllBytes(Path.Combine(mData, "trusted_certs", "archive.cer"), keys.ArchiveCertificate.RawData);
            File.WriteAllBytes(Path.Combine(mData, "directory", "mobile.cer"), keys.MobileCertificate.RawData);
            mListener.Prefixes.Add(options.BaseUrl);
            mListener.Start();
            new Thread(Accept) { IsBackground = true, Name = "HTTP" }.Start();
        }

        private void Accept()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        public void Dispose()
        {
            mListener.Close();
        }

        private class Answer
        {
            public int Status = 200;
            public string Type = "text/plain; charset=utf-8";
            public byte[] Body;

            public Answer(int status, string type, byte[] body) { Status = status; Type = type; Body = body; }
            public Answer(int status, string text) : this(status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text)) { }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Answer answer;
            try
            {
                byte[] body;
                using (MemoryStream m = new MemoryStream())
                {
                    request.InputStream.CopyTo(m);
                    body = m.ToArray();
                }
                answer = Route(request.HttpMethod, request.Url.AbsolutePath, request.QueryString, request.ContentType, body);
            }
            catch (Exception e)
            {
                answer = new Answer(500, e.Message);
            }
            Console.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, answer.Status);
            try
            {
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = answer.Type;
                context.Response.ContentLength64 = answer.Body.Length;
                context.Response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private Answer Route(string method, string path, NameValueCollection query, string contentType, byte[] body)
        {
            if (method == "POST")
            {
                switch (path)
                {
                    case "/submit": return Submit(contentType, body);
                    case "/send": return Send(contentType, body);
                    case "/registration": return new Answer(403, "text/html", Encoding.UTF8.GetBytes("<html><body>A regisztrációs kérelem elutasítva: ez a kiszolgáló nem regisztrál.</body></html>"));
                    case "/statistics/report.php": return Statistics(body);
                }
                if (path.StartsWith("/esign/"))
                {
                    KeyValuePair<int, string> r = mMobile.Post(path.Substring(7), Encoding.UTF8.GetString(body));
                    return new Answer(r.Key, r.Key == 200 && r.Value.StartsWith("{") ? "application/json" : "text/plain", Encoding.UTF8.GetBytes(r.Value));
                }
            }
            else if (method == "GET")
            {
                switch (path)
                {
                    case "/catalog/entry": return CatalogEntry(query["hash"]);
                    case "/catalog": return Catalog(query["from"], query["to"]);
                    case "/file": return ArchivedFile(query["hash"]);
                    case "/acknowledgement":
                        Archive.Entry entry = mArchive.FindById(query["id"]);
                        return entry == null ? new Answer(404, "Nincs ilyen azonosító.") : new Answer(200, "application/octet-stream", mArchive.Acknowledgement(entry));
                    case "/update/client/version": return ClientVersion(false);
                    case "/update/client/installer": return ClientVersion(true);
                    case "/update/schema/version": return SchemaVersion();
                    case "/certsearch": return CertSearch(query["func"], query["query"], query["dn"]);
                    case "/ceginfo":
                        return query["outformat"] != "xml6" ? new Answer(400, "outformat: xml6")
                            : Xml(w => CompanyRegister.Write(w, Path.Combine(mData, "ceginfo.txt"), query["key"]));
                }
                if (path == CERT_LIST_DIR + "expired_tsa_list.html")
                {
                    return CertificateList();
                }
                if (path.StartsWith(CERT_LIST_DIR))
                {
                    return StaticFile(Path.Combine(mData, "trusted_certs"), path.Substring(CERT_LIST_DIR.Length));
                }
                if (path.StartsWith("/update/schema/"))
                {
                    return StaticFile(Path.Combine(mData, "updates", "schema"), path.Substring(15));
                }
                if (path.StartsWith("/esign/session/"))
                {
                    KeyValuePair<int, string> r = mMobile.Phone(path.Substring(15));
                    return new Answer(r.Key, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(r.Value));
                }
            }
            return new Answer(404, "Not found");
        }

        // ---- archive ----

        private Answer Submit(string contentType, byte[] body)
        {
            Multipart.Part file = Multipart.Parse(contentType, body).FirstOrDefault(p => p.FileName != null);
            if (file == null)
            {
                return new Answer(400, "Nincs feltöltött fájl.");
            }
            Archive.UploadResult result = mArchive.Upload(file.FileName, file.Data);
            string text = result.AlreadyArchived ? "Ez az e-akta már archiválva van: " + result.Entry.Id
                : result.Error != null ? "Az e-akta átvéve, de archiválása elutasítva: " + result.Error
                : "Az e-akta archiválva: " + result.Entry.Id;
            return Receipt("Archiválás", file.FileName, file.Data.Length, result.Sha256, text + " Az elismervényt e-mailben küldjük.");
        }

        private Answer CatalogEntry(string hash)
        {
            Archive.Entry entry = mArchive.FindByHash(hash);
            if (entry == null)
            {
                return new Answer(404, "Nem archivált.");
            }
            return Xml(w => Archive.WriteEntry(w, entry, hash.Length == 40));
        }

        private Answer Catalog(string from, string to)
        {
            DateTime start, end;
            if (!DateTime.TryParseExact(from, Archive.TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                || !DateTime.TryParseExact(to, Archive.TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
            {
                return new Answer(400, "from és to: " + Archive.TIME_FORMAT);
            }
            return Xml(w =>
            {
                w.WriteStartElement("catalog");
                foreach (Archive.Entry e in mArchive.Catalog(start, end))
                {
                    Archive.WriteEntry(w, e, false);
                }
                w.WriteEndElement();
            });
        }

        private Answer ArchivedFile(string hash)
        {
            Archive.Entry entry = mArchive.FindByHash(hash);
            return entry == null ? new Answer(404, "Nem archivált.") : new Answer(200, "application/octet-stream", mArchive.FileDossier(entry));
        }

        private static Answer Xml(Action<XmlWriter> write)
        {
            MemoryStream m = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(m, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                write(w);
            }
            return new Answer(200, "text/xml; charset=utf-8", m.ToArray());
        }

        private static Answer Receipt(string title, string fileName, long size, string sha256, string text)
        {
            string html = string.Format("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><title>{0}</title></head>"
                + "<body><h1>{0}</h1><p>{1}</p><table><tr><td>Fájl</td><td>{2}</td></tr><tr><td>Méret</td><td>{3}</td></tr>"
                + "<tr><td>SHA-256</td><td>{4}</td></tr><tr><td>Időpont</td><td>{5}</td></tr></table></body></html>",
                title, Archive.Escape(text), Archive.Escape(fileName), size, sha256, DateTime.Now.ToString(Archive.TIME_FORMAT));
            return new Answer(200, "text/html", Encoding.UTF8.GetBytes(html));
        }

        // ---- certificate list ----

        private Answer CertificateList()
        {
            StringBuilder html = new StringBuilder("<html><head><title>Tanúsítványok</title></head><body><ul>");
            foreach (string file in Directory.GetFiles(Path.Combine(mData, "trusted_certs")).OrderBy(f => f, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(file);
                html.AppendFormat("<li><a href=\"{0}\">{1}</a></li>", Uri.EscapeDataString(name), Archive.Escape(name));
            }
            html.Append("</ul></body></html>");
            return new Answer(200, "text/html", Encoding.UTF8.GetBytes(html.ToString()));
        }

        private static Answer StaticFile(string dir, string name)
        {
            name = Uri.UnescapeDataString(name);
            string path = Path.Combine(dir, name);
            if (name.Contains("/") || name.Contains("\\") || name.StartsWith(".") || !File.Exists(path))
            {
                return new Answer(404, "Not found");
            }
            return new Answer(200, "application/octet-stream", File.ReadAllBytes(path));
        }

        // ---- updates ----

        /// <summary>The file of the directory whose name ends in "-<version>.<ext>" with the highest version.</summary>
        private static string Newest<T>(string dir, string extension, Func<string, T> parse, out T version) where T : IComparable<T>
        {
            string best = null;
            version = default(T);
            Regex pattern = new Regex("-([0-9][0-9.]*)" + Regex.Escape(extension) + "$", RegexOptions.IgnoreCase);
            foreach (string file in Directory.GetFiles(dir))
            {
                Match m = pattern.Match(file);
                if (!m.Success) continue;
                T v = parse(m.Groups[1].Value);
                if (best == null || v.CompareTo(version) > 0)
                {
                    best = file;
                    version = v;
                }
            }
            return best;
        }

        private Answer ClientVersion(bool installer)
        {
            Version version;
            string file = Newest(Path.Combine(mData, "updates", "client"), ".msi", s => new Version(s), out version);
            if (file == null)
            {
                return new Answer(404, "Nincs telepítő.");
            }
            return installer ? new Answer(200, "application/octet-stream", File.ReadAllBytes(file)) : new Answer(200, version.ToString());
        }

        private Answer SchemaVersion()
        {
            int version;
            string file = Newest(Path.Combine(mData, "updates", "schema"), ".zip", s => int.Parse(s), out version);
            if (file == null)
            {
                // Nothing newer than any client has (LastSchemaUpdate starts at 0); the client reads
                // a zip address after the version.
                return new Answer(200, "0 " + mOptions.BaseUrl + "update/schema/");
            }
            StringBuilder text = new StringBuilder();
            text.Append(version).Append(' ').Append(mOptions.BaseUrl).Append("update/schema/").Append(Uri.EscapeDataString(Path.GetFileName(file)));
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.FullName.EndsWith(".xsd", StringComparison.OrdinalIgnoreCase)))
                {
                    text.Append('\n').Append(e.FullName);
                }
            }
            return new Answer(200, text.ToString());
        }

        // ---- online send target ----

        private Answer Send(string contentType, byte[] body)
        {
            List<Multipart.Part> parts = Multipart.Parse(contentType, body);
            Multipart.Part file = parts.FirstOrDefault(p => p.FileName != null);
            if (file == null)
            {
                return new Answer(400, "Nincs elküldött fájl.");
            }
            string stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
            File.WriteAllBytes(Path.Combine(mData, "received", stamp + "_" + file.FileName), file.Data);
            StringBuilder fields = new StringBuilder();
            foreach (Multipart.Part p in parts.Where(p => p.FileName == null))
            {
                fields.Append(p.Name).Append('=').Append(Encoding.UTF8.GetString(p.Data)).Append("; ");
            }
            File.WriteAllText(Path.Combine(mData, "received", stamp + "_" + file.FileName + ".fields"), fields.ToString());
            return Receipt("Átvételi igazolás", file.FileName, file.Data.Length, Dossier.Sha256Hex(file.Data), "A küldemény megérkezett. " + fields);
        }

        // ---- encryption-certificate search ----

        private Answer CertSearch(string function, string query, string dn)
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();
            foreach (string file in Directory.GetFiles(Path.Combine(mData, "directory")))
            {
                try
                {
                    certificates.Add(new X509Certificate2(File.ReadAllBytes(file)));
                }
                catch (CryptographicException)
                {
                }
            }
            StringBuilder json = new StringBuilder("{\"ver\":\"1\",\"session\":\"\",\"func\":");
            json.Append(Json(function ?? ""));
            if (function == "search")
            {
                string q = (query ?? "").Trim();
                List<X509Certificate2> found = certificates.Where(c => q.Length > 0
                    && ((c.GetNameInfo(X509NameType.SimpleName, false) ?? "").IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0
                        || (c.GetNameInfo(X509NameType.EmailName, false) ?? "").IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
                // As a directory server does, too many hits are refused rather than listed.
                bool tooMany = found.Count > MAX_SEARCH_RESULTS;
                json.Append(",\"results\":[");
                json.Append(string.Join(",", (tooMany ? new List<X509Certificate2>() : found).Select(c => "{\"cn\":" + Json(c.GetNameInfo(X509NameType.SimpleName, false) ?? "")
                    + ",\"email\":" + Json(c.GetNameInfo(X509NameType.EmailName, false) ?? "") + ",\"dn\":" + Json(c.Subject) + "}")));
                json.Append(']');
                if (tooMany)
                {
                    json.Append(",\"error\":\"sizelimit_exceeded\"");
                }
            }
            else if (function == "getcert")
            {
                X509Certificate2 c = certificates.FirstOrDefault(x => x.Subject == dn);
                string pem = c == null ? "" : "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(c.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----";
                json.Append(",\"pem_cert\":").Append(Json(pem));
            }
            else
            {
                return new Answer(400, "func: search vagy getcert");
            }
            json.Append('}');
            return new Answer(200, "application/json", Encoding.UTF8.GetBytes(json.ToString()));
        }

        public static string Json(string s)
        {
            StringBuilder b = new StringBuilder("\"");
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') b.Append('\\').Append(c);
                else if (c < 0x20) b.AppendFormat("\\u{0:x4}", (int)c);
                else b.Append(c);
            }
            return b.Append('"').ToString();
        }

        // ---- usage statistics ----

        private Answer Statistics(byte[] body)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(Encoding.ASCII.GetString(body));
            string data = form["data"] ?? "";
            string hash;
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes("HMAC_KEY_PLACEHOLDER")))
            {
                hash = BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
            if (hash != form["hash"])
            {
                return new Answer(400, "Hibás ellenőrzőösszeg.");
            }
            File.WriteAllText(Path.Combine(mData, "statistics", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".json"), data);
            return new Answer(200, "OK");
        }
    }

    /// <summary>multipart/form-data bodies.</summary>
    public static class Multipart
    {
        public class Part
        {
            public string Name, FileName;
            public byte[] Data;
        }

        public static List<Part> Parse(string contentType, byte[] body)
        {
            List<Part> parts = new List<Part>();
            Match b = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!b.Success)
            {
                return parts;
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + b.Groups[1].Value);
            int p = IndexOf(body, delimiter, 0);
            while (p >= 0)
            {
                int start = p + delimiter.Length;
                if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-') break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headerEnd < 0) break;
                int next = IndexOf(body, delimiter, headerEnd + 4);
                if (next < 0) break;
                int end = next;
                if (end >= 2 && body[end - 2] == '\r' && body[end - 1] == '\n') end -= 2;
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                Match name = Regex.Match(headers, "(?<!file)name=\"([^\"]*)\"");
                Match file = Regex.Match(headers, "filename=\"([^\"]*)\"");
                Part part = new Part { Name = name.Success ? name.Groups[1].Value : null };
                if (file.Success)
                {
                    // The e-signature client sends the whole local path as the file name.
                    string f = file.Groups[1].Value;
                    part.FileName = f.Substring(Math.Max(f.LastIndexOf('/'), f.LastIndexOf('\\')) + 1);
                }
                part.Data = new byte[Math.Max(0, end - headerEnd - 4)];
                Array.Copy(body, headerEnd + 4, part.Data, 0, part.Data.Length);
                parts.Add(part);
                p = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j]) j++;
                if (j == what.Length) return i;
            }
            return -1;
        }
    }
}

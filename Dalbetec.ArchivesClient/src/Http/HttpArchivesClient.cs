/*
 * The archive service protocol, as this client speaks it (plain HTTP(S), HttpWebRequest; the
 * optional TLS client certificate is sent with every request):
 *
 *   Archive server, base = ServerUrl without a trailing '/':
 *     GET {base}/catalog/entry?hash={hex}      200: <entry .../>                404: not archived (null)
 *     GET {base}/catalog?from={time}&to={time} 200: <catalog><entry .../>*</catalog>, the entries
 *                                              whose acknowledgement time falls in [from, to]
 *     GET {base}/file?hash={hex}               200: the archived e-file, an e-dossier holding the
 *                                              document encrypted for the owner   404: null
 *     GET {base}/acknowledgement?id={id}       200: the .et3 acknowledgement of the entry
 *   {hex} is the lowercase hex SHA-256 or SHA-1 of the document, {time} is yyyy-MM-ddTHH:mm:ss,
 *   every value URL-encoded. An entry is
 *     <entry id="Es3Azon" title="Es3Title" category="Es3Category" hashAlgorithm="SHA256|SHA1"
 *            hash="{hex}" archived="{time}" acknowledged="{time}"/>
 *   (archived and acknowledged may be left out). Any other status is an error (WebException).
 *
 *   Upload (Protocol.HttpPreArchivesClient), to the upload URL:
 *     POST {uploadUrl}  multipart/form-data, one file part named "uplTheFile" holding the e-file
 *                       under its own file name. 2xx: accepted; the acknowledgement comes later
 *                       by e-mail (POP3) and from GET {base}/acknowledgement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using log4net;
using Dalbetec.Common;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Http
{
    /// <summary>
    /// Az archívum szolgáltatásainak HTTP(S) kliense.
    /// </summary>
    public class HttpArchivesClient : IArchivesClient
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HttpArchivesClient));
        private const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        private string mServerUrl;
        private X509Certificate2 mClientCertificate;

        /// <param name="serverUrl">Az archívum kiszolgáló címe.</param>
        /// <param name="clientCertificate">TLS kliens tanúsítvány, vagy null.</param>
        public HttpArchivesClient(string serverUrl, X509Certificate2 clientCertificate)
        {
            mServerUrl = serverUrl.TrimEnd('/');
            mClientCertificate = clientCertificate;
            Timeout = 600;
        }

        /// <summary>
        /// Időkorlát másodpercben; 0 vagy kevesebb: nincs időkorlát.
        /// </summary>
        public int Timeout { get; set; }

        public Stream GetFile(string hashValue)
        {
            return Get("/file?hash=" + Uri.EscapeDataString(hashValue), true);
        }

        public Stream GetAcknowledgement(string es3Azon)
        {
            return Get("/acknowledgement?id=" + Uri.EscapeDataString(es3Azon), false);
        }

        public CatalogEntry GetCatalogEntry(string hashValue)
        {
            using (Stream stream = Get("/catalog/entry?hash=" + Uri.EscapeDataString(hashValue), true))
            {
                if (stream == null)
                {
                    return null;
                }
                List<CatalogEntry> entries = ReadEntries(stream);
                return entries.Count == 0 ? null : entries[0];
            }
        }

        public IEnumerator<CatalogEntry> GetCatalog(DateTime startDate, DateTime endDate)
        {
            string query = string.Format("/catalog?from={0}&to={1}",
                Uri.EscapeDataString(startDate.ToString(TIME_FORMAT)), Uri.EscapeDataString(endDate.ToString(TIME_FORMAT)));
            using (Stream stream = Get(query, false))
            {
                return ReadEntries(stream).GetEnumerator();
            }
        }

        /// <summary>
        /// Sends a GET and returns the whole body in memory (so its Length is known); null for 404
        /// when notFoundIsNull is set.
        /// </summary>
        private Stream Get(string pathAndQuery, bool notFoundIsNull)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mServerUrl + pathAndQuery);
            request.Method = "GET";
            if (mClientCertificate != null)
            {
                request.ClientCertificates.Add(mClientCertificate);
            }
            if (Timeout > 0)
            {
                request.Timeout = Timeout * 1000;
                request.ReadWriteTimeout = Timeout * 1000;
            }
            log.DebugFormat("GET {0}", request.RequestUri);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream body = response.GetResponseStream())
                {
                    MemoryStream result = new MemoryStream();
                    body.CopyTo(result);
                    result.Position = 0;
                    return result;
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (notFoundIsNull && response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    response.Close();
                    log.DebugFormat("Not found: {0}", request.RequestUri);
                    return null;
                }
                throw;
            }
        }

        private static List<CatalogEntry> ReadEntries(Stream stream)
        {
            List<CatalogEntry> entries = new List<CatalogEntry>();
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(stream);
            foreach (XmlElement element in document.SelectNodes("//entry"))
            {
                CatalogEntry entry = new CatalogEntry();
                entry.Es3Azon = element.GetAttribute("id");
                entry.Es3Title = element.GetAttribute("title");
                entry.Es3Category = element.GetAttribute("category");
                entry.Hash = new Hash(
                    (HashAlgorithms)Enum.Parse(typeof(HashAlgorithms), element.GetAttribute("hashAlgorithm"), true),
                    ConvertEx.HexStringToByteArray(element.GetAttribute("hash")));
                entry.ArchivedDate = ReadTime(element, "archived");
                entry.AcknowledgementDate = ReadTime(element, "acknowledged");
                entries.Add(entry);
            }
            return entries;
        }

        private static DateTime? ReadTime(XmlElement element, string name)
        {
            if (!element.HasAttribute(name))
            {
                return null;
            }
            return DateTime.ParseExact(element.GetAttribute(name), TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

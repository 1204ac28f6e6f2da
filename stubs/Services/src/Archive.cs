/*
 * Stand-in services: the archive. An upload is checked (an e-dossier of the engine whose
 * signatures cover their documents unchanged), then kept in <data>/archive as <id>.bin with its
 * SHA-1, SHA-256, title, owner certificates and dates in catalog.xml; its acknowledgement (an
 * acknowledgement dossier, <id>.et3) is made at once and mailed into the POP3 box. A rejected
 * upload gets an HTML error sheet by mail instead, and a file already archived a retry notice.
 * A download is encrypted for the file's signers and the account's certificate (if given).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Services
{
    public class Archive
    {
        public const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        public const string ACK_CATEGORY = "elektronikus átvételi elismervény";
        private static readonly Encoding SHEET_ENCODING = Encoding.GetEncoding("ISO-8859-2");

        public class Entry
        {
            public string Id, Title, Category, FileName, Sha1, Sha256;
            public DateTime Archived, Acknowledged;
            public List<string> Owners = new List<string>();
        }

        private readonly string mDir;
        private readonly Keys mKeys;
        private readonly Mailbox mMailbox;
        private readonly string mMailTo;
        private readonly string mAccountCertificate;
        private readonly List<Entry> mEntries = new List<Entry>();
        private int mNextNumber = 1;

        public Archive(string directory, Keys keys, Mailbox mailbox, string mailTo, System.Security.Cryptography.X509Certificates.X509Certificate2 accountCertificate)
        {
            mAccountCertificate = accountCertificate == null ? null : Convert.ToBase64String(accountCertificate.RawData);
            mDir = directory;
            mKeys = keys;
            mMailbox = mailbox;
            mMailTo = mailTo;
            Directory.CreateDirectory(mDir);
            Load();
        }

        private string CatalogPath { get { return Path.Combine(mDir, "catalog.xml"); } }

        /// <summary>What the upload came to: the entry, or null with the reason it was refused.</summary>
        public class UploadResult
        {
            public Entry Entry;
            public string Error;
            public bool AlreadyArchived;
            public string Sha256;
        }

        public UploadResult Upload(string fileName, byte[] data)
        {
            lock (mEntries)
            {
                UploadResult result = new UploadResult();
                result.Sha256 = Dossier.Sha256Hex(data);
                string sha1 = Dossier.Hex(SHA1.Create().ComputeHash(data));
                Entry existing = mEntries.Find(e => e.Sha256 == result.Sha256);
                if (existing != null)
                {
                    result.Entry = existing;
                    result.AlreadyArchived = true;
                    MailSheet(fileName, result.Sha256, "Ismételt archiválási kérelem",
                        "Ez az e-akta már archiválva van (azonosító: " + existing.Id + ", " + existing.Archived.ToString(TIME_FORMAT) + ").");
                    return result;
                }
                Dossier dossier = Dossier.Parse(data);
                result.Error = dossier == null ? "A fájl nem e-akta." : dossier.Documents.Count == 0 ? "Az e-akta nem tartalmaz dokumentumot." : dossier.CheckSignatures();
                if (result.Error != null)
                {
                    MailSheet(fileName, result.Sha256, null, "Az e-akta archiválása elutasítva: " + result.Error);
                    return result;
                }
                DateTime now = DateTime.Now;
                now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                Entry entry = new Entry
                {
                    Id = string.Format("ARCH-{0:yyyyMMdd}-{1:D6}", now, mNextNumber++),
                    Title = string.IsNullOrEmpty(dossier.Title) ? fileName : dossier.Title,
                    Category = dossier.Kind == Dossier.KIND_ACKNOWLEDGEMENT ? ACK_CATEGORY : (string.IsNullOrEmpty(dossier.Type) ? "e-akta" : dossier.Type),
                    FileName = fileName,
                    Sha1 = sha1,
                    Sha256 = result.Sha256,
                    Archived = now,
                    Acknowledged = now,
                };
                foreach (Dossier.Signature s in dossier.Signatures)
                {
                    if (!string.IsNullOrEmpty(s.CertificateBase64) && !entry.Owners.Contains(s.CertificateBase64))
                    {
                        entry.Owners.Add(s.CertificateBase64);
                    }
                }
                File.WriteAllBytes(FilePath(entry.Id), data);
                byte[] ack = MakeAcknowledgement(entry, data.Length);
                File.WriteAllBytes(AckPath(entry.Id), ack);
                mEntries.Add(entry);
                Save();
                mMailbox.Add(Mail.Build(mMailTo, "Átvételi elismervény: " + fileName,
                    "Az e-akta archiválva.\r\nAzonosító: " + entry.Id + "\r\nSHA-256: " + entry.Sha256 + "\r\n",
                    entry.Id + ".et3", ack));
                result.Entry = entry;
                return result;
            }
        }

        /// <summary>The acknowledgement dossier: a receipt of the file, signed by the archive.</summary>
        private byte[] MakeAcknowledgement(Entry entry, long size)
        {
            Dossier ack = new Dossier
            {
                Kind = Dossier.KIND_ACKNOWLEDGEMENT,
                Title = "Elismervény",
                Type = "elismervény",
                Ident = "urn:services:" + entry.Id,
                Created = Dossier.IsoNow(),
                AckName = entry.FileName,
                AckHash = entry.Sha256,
            };
            StringBuilder receipt = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><acknowledgement");
            receipt.AppendFormat(" file=\"{0}\" size=\"{1}\" sha256=\"{2}\" time=\"{3}\" id=\"{4}\"/>",
                Escape(entry.FileName), size, entry.Sha256, ack.Created, Escape(entry.Id));
            ack.AddDocument("elismerveny.xml", "text/xml", "xml", Encoding.UTF8.GetBytes(receipt.ToString())).Transformations = 0;
            ack.Sign(mKeys.ArchiveKey, Convert.ToBase64String(mKeys.ArchiveCertificate.RawData));
            return ack.Serialize();
        }

        /// <summary>An HTML data sheet naming the file by its digest: an error message, or a retry notice.</summary>
        private void MailSheet(string fileName, string sha256, string notice, string text)
        {
            StringBuilder html = new StringBuilder("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-2\">");
            html.AppendFormat("<meta name=\"digest\" algorithm=\"SHA256\" content=\"{0}\">", sha256);
            if (notice != null)
            {
                html.AppendFormat("<meta message=\"{0}\">", notice);
            }
            html.AppendFormat("<title>{0}</title></head><body><p>{1}</p><p>{2}</p></body></html>",
                notice ?? "Archiválási hibaüzenet", Escape(fileName), Escape(text));
            string name = "adatlap_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".html";
            mMailbox.Add(Mail.Build(mMailTo, (notice ?? "Hibaüzenet") + ": " + fileName, text + "\r\n", name, SHEET_ENCODING.GetBytes(html.ToString())));
        }

        public Entry FindByHash(string hex)
        {
            hex = (hex ?? "").ToLowerInvariant();
            lock (mEntries)
            {
                return mEntries.Find(e => e.Sha256 == hex || e.Sha1 == hex);
            }
        }

        public Entry FindById(string id)
        {
            lock (mEntries)
            {
                return mEntries.Find(e => e.Id == id);
            }
        }

        /// <summary>The entries whose acknowledgement time falls in [from, to].</summary>
        public List<Entry> Catalog(DateTime from, DateTime to)
        {
            lock (mEntries)
            {
                return mEntries.Where(e => e.Acknowledged >= from && e.Acknowledged <= to).ToList();
            }
        }

        public byte[] Acknowledgement(Entry entry)
        {
            return File.ReadAllBytes(AckPath(entry.Id));
        }

        /// <summary>The archived file as an e-dossier holding it, encrypted for its owners (the signers and the account).</summary>
        public byte[] FileDossier(Entry entry)
        {
            Dossier d = new Dossier { Title = entry.Title, Type = "e-akta", Ident = "urn:services:" + entry.Id + ":file", Created = Dossier.IsoNow() };
            string extension = Path.GetExtension(entry.FileName).TrimStart('.');
            Dossier.Document doc = d.AddDocument(entry.FileName, "application/octet-stream", extension, File.ReadAllBytes(FilePath(entry.Id)));
            doc.Recipients.AddRange(entry.Owners);
            if (mAccountCertificate != null && !doc.Recipients.Contains(mAccountCertificate))
            {
                doc.Recipients.Add(mAccountCertificate);
            }
            if (doc.Recipients.Count > 0)
            {
                doc.Transformations |= Dossier.TRF_ENCRYPT;
            }
            return d.Serialize();
        }

        /// <summary>One entry as the archive client reads it; the hash in the algorithm asked for.</summary>
        public static void WriteEntry(XmlWriter w, Entry e, bool sha1)
        {
            w.WriteStartElement("entry");
            w.WriteAttributeString("id", e.Id);
            w.WriteAttributeString("title", e.Title);
            w.WriteAttributeString("category", e.Category);
            w.WriteAttributeString("hashAlgorithm", sha1 ? "SHA1" : "SHA256");
            w.WriteAttributeString("hash", sha1 ? e.Sha1 : e.Sha256);
            w.WriteAttributeString("archived", e.Archived.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
            w.WriteAttributeString("acknowledged", e.Acknowledged.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }

        private string FilePath(string id) { return Path.Combine(mDir, id + ".bin"); }
        private string AckPath(string id) { return Path.Combine(mDir, id + ".et3"); }

        private void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("catalog");
            root.SetAttribute("next", mNextNumber.ToString());
            doc.AppendChild(root);
            foreach (Entry e in mEntries)
            {
                XmlElement x = doc.CreateElement("entry");
                x.SetAttribute("id", e.Id);
                x.SetAttribute("title", e.Title);
                x.SetAttribute("category", e.Category);
                x.SetAttribute("file", e.FileName);
                x.SetAttribute("sha1", e.Sha1);
                x.SetAttribute("sha256", e.Sha256);
                x.SetAttribute("archived", e.Archived.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
                x.SetAttribute("acknowledged", e.Acknowledged.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
                foreach (string owner in e.Owners)
                {
                    x.AppendChild(doc.CreateElement("owner")).InnerText = owner;
                }
                root.AppendChild(x);
            }
            doc.Save(CatalogPath);
        }

        private void Load()
        {
            if (!File.Exists(CatalogPath))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(CatalogPath);
            mNextNumber = int.Parse(doc.DocumentElement.GetAttribute("next"));
            foreach (XmlElement x in doc.DocumentElement.SelectNodes("entry"))
            {
                Entry e = new Entry
                {
                    Id = x.GetAttribute("id"), Title = x.GetAttribute("title"), Category = x.GetAttribute("category"),
                    FileName = x.GetAttribute("file"), Sha1 = x.GetAttribute("sha1"), Sha256 = x.GetAttribute("sha256"),
                    Archived = DateTime.ParseExact(x.GetAttribute("archived"), TIME_FORMAT, CultureInfo.InvariantCulture),
                    Acknowledged = DateTime.ParseExact(x.GetAttribute("acknowledged"), TIME_FORMAT, CultureInfo.InvariantCulture),
                };
                foreach (XmlElement owner in x.SelectNodes("owner"))
                {
                    e.Owners.Add(owner.InnerText);
                }
                mEntries.Add(e);
            }
        }

        public static string Escape(string s)
        {
            return System.Security.SecurityElement.Escape(s ?? "");
        }
    }
}

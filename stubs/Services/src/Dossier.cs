/*
 * Stand-in services: the e-dossier file format of the signing engine stand-in (stubs/xsign,
 * core.c): a first line "XSIGNSTUB-DOSSIER 1", then records "<key> <length>\n<bytes>\n"; "doc"
 * and "sig" open a document or a signature, the "d.*" / "s.*" records after them belong to it.
 * The archive reads uploaded dossiers with it and writes its acknowledgements (kind 1, receipt
 * document, signed by the archive) and its downloads (one document encrypted for the owners).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Services
{
    public class Dossier
    {
        public const string MAGIC = "XSIGNSTUB-DOSSIER 1\n";
        public const int KIND_DOSSIER = 0, KIND_ACKNOWLEDGEMENT = 1;
        public const int TRF_BASE64 = 1, TRF_ENCRYPT = 4;

        public class Document
        {
            public string Title, Mime, Extension, Created, Ident;
            public int Transformations;
            public List<string> Recipients = new List<string>();
            public byte[] Data;
        }

        public class Signature
        {
            public string Ident, Time, CertificateBase64, UnsignedHash, SignedHash;
            public bool Pending;
            public List<KeyValuePair<string, string>> References = new List<KeyValuePair<string, string>>(); // (ident, sha256 hex)
        }

        public int Kind;
        public string Title, Type, Ident, Created, AckName, AckHash;
        public int Sequence;
        public List<Document> Documents = new List<Document>();
        public List<Signature> Signatures = new List<Signature>();

        /// <summary>The dossier in the bytes, or null when they are not one of the engine's dossiers.</summary>
        public static Dossier Parse(byte[] data)
        {
            byte[] magic = Encoding.ASCII.GetBytes(MAGIC);
            if (data.Length < magic.Length || !Equal(data, 0, magic))
            {
                return null;
            }
            Dossier d = new Dossier();
            Document doc = null;
            Signature sig = null;
            int p = magic.Length;
            while (p < data.Length)
            {
                int nl = Array.IndexOf(data, (byte)'\n', p);
                if (nl < 0) break;
                string[] head = Encoding.ASCII.GetString(data, p, nl - p).Split(' ');
                int n;
                if (head.Length != 2 || !int.TryParse(head[1], out n) || nl + 1 + n > data.Length) break;
                byte[] raw = new byte[n];
                Array.Copy(data, nl + 1, raw, 0, n);
                p = nl + 1 + n + 1;
                string v = Encoding.UTF8.GetString(raw);
                switch (head[0])
                {
                    case "doc": doc = new Document(); d.Documents.Add(doc); sig = null; break;
                    case "sig": sig = new Signature(); d.Signatures.Add(sig); doc = null; break;
                    case "kind": d.Kind = ToInt(v); break;
                    case "title": d.Title = v; break;
                    case "type": d.Type = v; break;
                    case "ident": d.Ident = v; break;
                    case "ackname": d.AckName = v; break;
                    case "ackhash": d.AckHash = v; break;
                    case "d.title": if (doc != null) doc.Title = v; break;
                    case "d.ext": if (doc != null) doc.Extension = v; break;
                    case "d.ident": if (doc != null) doc.Ident = v; break;
                    case "d.recip": if (doc != null) doc.Recipients.Add(v); break;
                    case "d.data": if (doc != null) doc.Data = raw; break;
                    case "s.pending": if (sig != null) sig.Pending = ToInt(v) != 0; break;
                    case "s.cert": if (sig != null) sig.CertificateBase64 = v; break;
                    case "s.ref":
                        if (sig != null && v.Length > 65) sig.References.Add(new KeyValuePair<string, string>(v.Substring(65), v.Substring(0, 64)));
                        break;
                }
            }
            return d;
        }

        /// <summary>
        /// Null when every signature is complete and covers its documents unchanged, otherwise
        /// the reason.
        /// </summary>
        public string CheckSignatures()
        {
            foreach (Signature s in Signatures)
            {
                if (s.Pending)
                {
                    return "Az aláírás nem teljes (a mobil aláírás nem fejeződött be).";
                }
                foreach (KeyValuePair<string, string> reference in s.References)
                {
                    Document doc = Documents.Find(x => x.Ident == reference.Key);
                    if (doc == null || Sha256Hex(doc.Data ?? new byte[0]) != reference.Value)
                    {
                        return "Az aláírt dokumentum (" + reference.Key + ") megváltozott vagy hiányzik.";
                    }
                }
            }
            return null;
        }

        /// <summary>A signature by the key over every document, as the engine records one.</summary>
        public void Sign(RSA key, string certificateBase64)
        {
            Signature s = new Signature { Ident = "Signature" + (++Sequence), Time = IsoNow(), CertificateBase64 = certificateBase64 };
            StringBuilder covered = new StringBuilder();
            foreach (Document doc in Documents)
            {
                string hash = Sha256Hex(doc.Data);
                s.References.Add(new KeyValuePair<string, string>(doc.Ident, hash));
                covered.Append(hash).Append(' ').Append(doc.Ident).Append('\n');
            }
            covered.Append(certificateBase64).Append(s.Time);
            byte[] digest;
            using (SHA256 sha = SHA256.Create())
            {
                digest = sha.ComputeHash(Encoding.UTF8.GetBytes(covered.ToString()));
            }
            s.UnsignedHash = Convert.ToBase64String(digest);
            s.SignedHash = Convert.ToBase64String(Keys.SignHash(key, digest));
            Signatures.Add(s);
        }

        public Document AddDocument(string title, string mime, string extension, byte[] data)
        {
            Document doc = new Document { Title = title, Mime = mime, Extension = extension, Data = data, Created = IsoNow(), Ident = "Object" + (++Sequence), Transformations = TRF_BASE64 };
            Documents.Add(doc);
            return doc;
        }

        public byte[] Serialize()
        {
            MemoryStream b = new MemoryStream();
            byte[] magic = Encoding.ASCII.GetBytes(MAGIC);
            b.Write(magic, 0, magic.Length);
            Put(b, "kind", Kind.ToString());
            Put(b, "title", Title);
            Put(b, "type", Type);
            Put(b, "ident", Ident);
            Put(b, "created", Created);
            Put(b, "seq", Sequence.ToString());
            Put(b, "ackname", AckName);
            Put(b, "ackhash", AckHash);
            foreach (Document doc in Documents)
            {
                Put(b, "doc", "");
                Put(b, "d.title", doc.Title);
                Put(b, "d.mime", doc.Mime);
                Put(b, "d.ext", doc.Extension);
                Put(b, "d.created", doc.Created);
                Put(b, "d.ident", doc.Ident);
                Put(b, "d.trf", doc.Transformations.ToString());
                Put(b, "d.hidden", "0");
                foreach (string recipient in doc.Recipients)
                {
                    Put(b, "d.recip", recipient);
                }
                Put(b, "d.data", doc.Data);
            }
            foreach (Signature s in Signatures)
            {
                Put(b, "sig", "");
                Put(b, "s.type", "0");
                Put(b, "s.ades", "1");
                Put(b, "s.pending", "0");
                Put(b, "s.ident", s.Ident);
                Put(b, "s.time", s.Time);
                Put(b, "s.cert", s.CertificateBase64);
                Put(b, "s.uh", s.UnsignedHash);
                Put(b, "s.sh", s.SignedHash);
                Put(b, "s.ctype", "0");
                foreach (KeyValuePair<string, string> reference in s.References)
                {
                    Put(b, "s.ref", reference.Value + " " + reference.Key);
                }
            }
            return b.ToArray();
        }

        private static void Put(Stream b, string key, string value)
        {
            if (value != null)
            {
                Put(b, key, Encoding.UTF8.GetBytes(value));
            }
        }

        private static void Put(Stream b, string key, byte[] value)
        {
            byte[] head = Encoding.ASCII.GetBytes(key + " " + value.Length + "\n");
            b.Write(head, 0, head.Length);
            b.Write(value, 0, value.Length);
            b.WriteByte((byte)'\n');
        }

        public static string IsoNow()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string Sha256Hex(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(data));
            }
        }

        public static string Hex(byte[] data)
        {
            StringBuilder s = new StringBuilder(data.Length * 2);
            foreach (byte x in data) s.Append(x.ToString("x2"));
            return s.ToString();
        }

        private static int ToInt(string v)
        {
            int i;
            return int.TryParse(v, out i) ? i : 0;
        }

        private static bool Equal(byte[] data, int offset, byte[] what)
        {
            for (int i = 0; i < what.Length; i++)
            {
                if (data[offset + i] != what[i]) return false;
            }
            return true;
        }
    }
}

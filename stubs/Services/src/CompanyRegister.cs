/*
 * Stand-in services: the company information service of the company register (ceginfo), which
 * 009 CeginfoDownloader asks for the name and seat of a registered company:
 *   GET /ceginfo?key=<register number (10 digits) or tax number>&outformat=xml6
 *     -> the company's extract in the XmlOccsz v6 (2014) namespace: cg:Kiadmány with the register
 *        number and cg:CégformátólFüggetlenAdatok/cg:Cégnév and cg:CégSzékhelye, each with one
 *        cg:Alrovat (sorszám, állapot) per entry of the company, holding cg:Név or cg:ÖsszetettCím;
 *        an unknown key -> cg:Hibajegyzék with a cg:Hiba (kód 1, not found).
 * The register is <data>/ceginfo.txt, read at each lookup: one entry a line, tab-separated
 *   register number (01-09-123456)  tax number (12345678-2-41)  name  seat  [state, else Hatályos]
 * A company's lines in their order are its entries (sorszám 1, 2 ...): a later line is a new name
 * and seat, the earlier ones keep their own state (e.g. Törölt).
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Services
{
    public static class CompanyRegister
    {
        public const string NAMESPACE = "http://occsz.e-cegjegyzek.hu/info/page/schema/2006/XmlOccsz_v6_20140315#";

        private static string Digits(string text)
        {
            return new string((text ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>The register's entries of the company the key names, in their order.</summary>
        public static string[][] Find(string registerFile, string key)
        {
            string digits = Digits(key);
            if (digits.Length == 0 || !File.Exists(registerFile))
            {
                return new string[0][];
            }
            return File.ReadAllLines(registerFile, Encoding.UTF8).Select(l => l.Split('\t')).Where(f => f.Length >= 4
                && (Digits(f[0]) == digits || Digits(f[1]) == digits || (Digits(f[1]).Length >= 8 && Digits(f[1]).Substring(0, 8) == digits))).ToArray();
        }

        public static void Write(XmlWriter w, string registerFile, string key)
        {
            string[][] entries = Find(registerFile, key);
            w.WriteStartElement("cg", "Cégadatok", NAMESPACE);
            if (entries.Length == 0)
            {
                w.WriteStartElement("Hibajegyzék", NAMESPACE);
                w.WriteStartElement("Hiba", NAMESPACE);
                w.WriteAttributeString("kód", "1");
                w.WriteString("A megadott kulccsal (" + key + ") nem található cég a cégnyilvántartásban.");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            else
            {
                w.WriteStartElement("Kiadmány", NAMESPACE);
                w.WriteElementString("Cégjegyzékszám", NAMESPACE, entries[0][0]);
                w.WriteStartElement("CégformátólFüggetlenAdatok", NAMESPACE);
                WriteRovat(w, "Cégnév", "Név", entries, 2);
                WriteRovat(w, "CégSzékhelye", "ÖsszetettCím", entries, 3);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteRovat(XmlWriter w, string rovat, string element, string[][] entries, int field)
        {
            w.WriteStartElement(rovat, NAMESPACE);
            for (int i = 0; i < entries.Length; i++)
            {
                w.WriteStartElement("Alrovat", NAMESPACE);
                w.WriteAttributeString("sorszám", (i + 1).ToString());
                w.WriteAttributeString("állapot", entries[i].Length > 4 && entries[i][4].Length > 0 ? entries[i][4] : "Hatályos");
                w.WriteElementString(element, NAMESPACE, entries[i][field]);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}

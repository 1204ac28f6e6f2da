/*
 * Queries the company information service over HTTP for one registration number and reads either
 * an error list or the company's name and registered seat from the XML reply. Callers construct
 * CeginfoDownloader, call Download, then read Cegnev, CegSzekhely and ErrorList. Problems are not
 * thrown but collected as Hiba entries, whose ToString gives the display text. The reply may use
 * either of two schema namespaces, which are tried in order. LocalizedString loads two resource
 * strings once and serves them through a shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// Hiba
    /// </summary>
    public class Hiba
    {
        #region - Member -
        /// <summary>
        /// 0 means no code; ToString then shows only the text.
        /// </summary>
        private int mKod;
        private string mSzoveg;
        #endregion

        #region - Konstruktor -
        public Hiba(int kod, string szoveg)
        {
            mKod = kod;
            mSzoveg = szoveg;
        }
        #endregion

        #region - Properties -
        private int Kod
        {
            get { return mKod; }
        }

        private string Szoveg
        {
            get { return mSzoveg; }
        }
        #endregion

        #region - Metódusok -
        /// <summary>
        /// Code 12 with text "x" gives "[12] x"; code 0 gives just "x".
        /// </summary>
        public override string ToString()
        {
            string text;
            if (mKod != 0)
            {
                text = String.Format("[{0}] {1}", mKod, mSzoveg);
            }
            else
            {
                text = mSzoveg;
            }

            return text;
        }
        #endregion
    }


    /// <summary>
    /// CeginfoDowloader
    /// </summary>
    public class CeginfoDownloader
    {
        #region - Konstansok -
        /// <summary>
        /// Default base address, used when the settings hold no other value; the registration
        /// number is appended directly to its end.
        /// </summary>
        private static string CEGINFO_URL = "https://mediator.e-cegjegyzek.hu/info/ceginfo?key=";

        /// <summary>
        /// Older and newer reply namespaces: the error list is looked up only with the first, and
        /// company data with both, in this order.
        /// </summary>
        private static string NAMESPACE_CG = "http://occsz.e-cegjegyzek.hu/info/page/schema/2006/XmlOccsz_v6_20140315#";
        private static string NAMESPACE_CG2 = "http://occsz.e-cegjegyzek.hu/info/page/schema/2006/XmlOccsz_v6_20250101#";
        private static string NAMESPACE_XS = "http://www.w3.org/2001/XMLSchema-instance";
        #endregion

        #region - Member -
        string mCegjegyzekszam;
        /// <summary>
        /// Never cleared, so a second Download on the same instance appends to the earlier
        /// messages.
        /// </summary>
        List<Hiba> mErrorList;
        /// <summary>
        /// Stays null until FillCegadatok finds a value, and also when the reply has an error list
        /// or the download fails.
        /// </summary>
        string mCegnev;
        string mCegSzekhely;
        #endregion

        #region - Konstruktor -
        /// <summary>
        /// The number is stored as given and sent unchanged in the query.
        /// </summary>
        public CeginfoDownloader(string cegjegyzekszam)
        {
            mCegjegyzekszam = cegjegyzekszam;
            mErrorList = new List<Hiba>();
        }
        #endregion

        #region - Properties -
        public List<Hiba> ErrorList
        {
            get { return mErrorList; }
        }

        public string Cegnev
        {
            get { return mCegnev; }
        }

        public string CegSzekhely
        {
            get { return mCegSzekhely; }
        }
        #endregion

        #region - Metódusok -

        /// <summary>
        /// Letölti a céginformációs szervertől a cégadatokat
        /// </summary>
        public void Download()
        {
            // Any exception from settings, network, parsing or the lookups below becomes a single
            // code-0 entry with its message, so callers check ErrorList instead of catching.
            try
            {
                Uri url;
                using (CegeljarasSettings settings = new CegeljarasSettings(false))
                {
                    // The base address comes from settings, with CEGINFO_URL as default; the
                    // number and a fixed output-format parameter are appended to it.
                    url = new Uri(settings.GetStringValue(CegeljarasSettings.REG_KEY_CEGINFO_URL, CEGINFO_URL) + mCegjegyzekszam + "&outformat=xml6");
                }

                HttpDownloader downloader = new HttpDownloader();
                XmlDocument doc = null;
                // The stream is disposed right after the document is loaded.
                using (Stream stream = downloader.Download(url, true))
                {
                    doc = new XmlDocument();
                    doc.Load(stream);
                }

                // először a hibajegyzéket nézzük meg
                if (!FillErrorList(doc))
                {
                    // When an error list is present the company data is not read, so Cegnev and
                    // CegSzekhely stay null.
                    FillCegadatok(doc);
                }
            }
            catch (Exception e)
            {
                mErrorList.Add(new Hiba(0, "Sikertelen az adatlekérés a céginformációs szerverről.\n\n" +
                    "A továbblépéshez kérjük adja meg a cég nevét és székhelyét.\n\n" +
                    "A hiba technikai részletei:\n" + e.Message));
            }
        }

        /// <summary>
        /// Returns true as soon as the root has an error-list element, even an empty one. Before
        /// that it adds a header line, one entry per error with its numeric code attribute, and a
        /// closing instruction. A non-numeric or Int16-overflowing code throws here and ends in
        /// Download's catch.
        /// </summary>
        private bool FillErrorList(XmlDocument document)
        {
            XmlNamespaceManager xmlnsManager = CreateXmlNamespaceManager(document, NAMESPACE_CG);
            XmlNode errorListNode = document.DocumentElement.SelectSingleNode("cg:Hibajegyzék", xmlnsManager);
            if (errorListNode == null)
                return false;

            XmlNodeList errorNodeList = errorListNode.SelectNodes("cg:Hiba", xmlnsManager);
            mErrorList.Add(new Hiba(0, "A lekérdezés eredménye a következő:"));
            foreach (XmlNode n in errorNodeList)
            {
                Int16 errorCode = Convert.ToInt16(n.Attributes.GetNamedItem("kód").Value);
                mErrorList.Add(new Hiba(errorCode, n.InnerText + Environment.NewLine));
            }

            mErrorList.Add(new Hiba(0, "A továbblépéshez kérjük adja meg a cég nevét és székhelyét!"));
            return true;
        }

        /// <summary>
        /// The name query keeps the first namespace that matches; the seat query below reuses that
        /// namespace manager, or the last one tried if neither matched.
        /// </summary>
        private void FillCegadatok(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            XmlNamespaceManager xmlnsManager = null;
            XmlNode node = null;

            // próbálkozás a 2014-es és 2025-ös sémával is
            string[] namespaces = new[] { NAMESPACE_CG, NAMESPACE_CG2 };
            foreach (string ns in namespaces)
            {
                xmlnsManager = CreateXmlNamespaceManager(document, ns);
                // The predicate picks an Alrovat in one of three accepted states that also has no
                // sibling Alrovat with a higher sorszám, i.e. the highest-numbered one; if that
                // one is in any other state, nothing matches.
                node = root.SelectSingleNode("cg:Kiadmány/cg:CégformátólFüggetlenAdatok/cg:Cégnév/cg:Alrovat[@állapot='Hatályos'" +
                    " or @állapot='Bejegyzés alatt'" +
                    " or @állapot='Törlés alatt']" +
                    "[not(@sorszám < preceding-sibling::cg:Alrovat/@sorszám) and not(@sorszám < following-sibling::cg:Alrovat/@sorszám)]", xmlnsManager);

                if (node != null)
                    break;
            }

            if (node != null)
            {
                // A matched entry without a Név child throws here, and Download's catch reports
                // it.
                mCegnev = node.SelectSingleNode("cg:Név", xmlnsManager).InnerText;
            }
            if (string.IsNullOrEmpty(mCegnev))
            {
                mErrorList.Add(new Hiba(0, "Nincs hatályos vagy bejegyzés alatt lévő név!"));
            }
            node = root.SelectSingleNode("cg:Kiadmány/cg:CégformátólFüggetlenAdatok/cg:CégSzékhelye/cg:Alrovat[@állapot='Hatályos'" +
                 " or @állapot='Bejegyzés alatt'" +
                 " or @állapot='Törlés alatt']" +
                "[not(@sorszám < preceding-sibling::cg:Alrovat/@sorszám) and not(@sorszám < following-sibling::cg:Alrovat/@sorszám)]", xmlnsManager);
            if (node != null)
            {
                // The single-field address is preferred; the split address is assembled only when
                // it is missing or empty.
                mCegSzekhely = GetInnerText(node, xmlnsManager, "cg:ÖsszetettCím");
                if (string.IsNullOrEmpty(mCegSzekhely))
                {
                    string irsz = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Irsz");
                    string telepules = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Hely");
                    string terület = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Terület");
                    string közteruletJellege = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Jelleg");
                    string hsz = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Hsz");
                    string epulet = GetInnerText(node, xmlnsManager, "cg:TagoltCím/cg:Épület");


                    // The format is postcode, place, a comma, then area, type and house number,
                    // followed by "/building" if present and a final dot. Missing parts become
                    // empty text, so even with none of them the result is not empty.
                    mCegSzekhely = irsz + " " + telepules + ", " + terület + " " + közteruletJellege + " " + hsz;

                    if (!string.IsNullOrEmpty(epulet))
                    {
                        mCegSzekhely = mCegSzekhely + "/" + epulet;
                    }
                    mCegSzekhely = mCegSzekhely + ".";
                }

            }
            if (string.IsNullOrEmpty(mCegSzekhely))
            {
                mErrorList.Add(new Hiba(0, "Nincs hatályos vagy bejegyzés alatt lévő székhely!"));
            }
            // The closing instruction is added whenever any message is in the list.
            if (mErrorList.Count != 0)
            {
                mErrorList.Add(new Hiba(0, "\nA továbblépéshez kérjük adja meg a cég nevét és székhelyét!"));
            }
        }
        // gyűjtőfüggvény a node szerinti keresésre
        private string GetInnerText(XmlNode node, XmlNamespaceManager xmlnsManager, string path)
        {
            XmlNode elementNode = node.SelectSingleNode(path, xmlnsManager);
            if (elementNode == null)
                return null;
            return elementNode.InnerText;
        }

        /// <summary>
        /// The cg and xs prefixes must match those in the XPath strings; cg is bound to whichever
        /// namespace the caller passes.
        /// </summary>
        private XmlNamespaceManager CreateXmlNamespaceManager(XmlDocument document, string namespaceCG)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(document.NameTable);
            xmlnsManager.AddNamespace("cg", namespaceCG);
            xmlnsManager.AddNamespace("xs", NAMESPACE_XS);
            return xmlnsManager;
        }

        #endregion
    }

    /// <summary>
    /// LocalizedString
    /// </summary>
    class LocalizedString
    {
        /// <summary>
        /// Read once from resources; null when the key is absent.
        /// </summary>
        public readonly string e_company_registration;
        public readonly string e_dossier_schema;

        /// <summary>
        /// Private, so only the static instance exists; LanguageManager.Init is called before the
        /// resource lookup.
        /// </summary>
        private LocalizedString()
        {
            Dalbetec.Localization.LanguageManager.Init();

            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Dalbetec.eSzigno.Client.Cegeljaras.LocalizedString", typeof(LocalizedString).Assembly);

            e_company_registration = rm.GetString("e_company_registration");
            e_dossier_schema = rm.GetString("e_dossier_schema");
        }

        #region Members
        /// <summary>
        /// Created during type initialization on first use of the class; an exception here surfaces
        /// as a TypeInitializationException.
        /// </summary>
        private static readonly LocalizedString mInstance = new LocalizedString();
        #endregion

        #region - Properties -
        public static LocalizedString Instance
        {
            get { return mInstance; }
        }
        #endregion
    }
}

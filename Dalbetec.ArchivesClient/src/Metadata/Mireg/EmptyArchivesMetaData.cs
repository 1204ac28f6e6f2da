using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.ArchivesClient.Metadata.Mireg
{
    /// <summary>
    /// Absztrakt ósMireg metaadat.
    /// </summary>
    [Serializable()]
    public abstract class EmptyArchivesMetaData
    {
        /// <summary>
        /// A dc névtér prefixe.
        /// </summary>
        protected const string DC_PREFIX = "dc";
        
        /// <summary>
        /// A dc névtér címe.
        /// </summary>
        protected const string DC_URL = @"http://purl.org/dc/elements/1.1/";
        
        /// <summary>
        /// A mireg névtér prefixe.
        /// </summary>
        protected const string MIREG_PREFIX = "mireg";
        
        /// <summary>
        /// A mireg névtér címe.
        /// </summary>
        protected const string MIREG_URL = @"http://mireg.org/schema/1.0/";
        
        /// <summary>
        /// A dcterms névtér prefixe.
        /// </summary>
        protected const string DCTERMS_PREFIX = "dcterms";
        
        /// <summary>
        /// A dcterms névtér címe.
        /// </summary>
        protected const string DCTERMS_URL = @"http://purl.org/dc/terms/";

        /// <summary>
        /// A valid szöveg reguláris kifejezése.
        /// </summary>
        private static readonly Regex VALID_TEXT_REGEX = new Regex(@"^(?:start=)([0-9TZ+-:]+)(?:;(?:[\s]*end=)([0-9TZ+-:]+))?");

        /// <summary>
        /// Az XML Schema Instance névtér prefixe.
        /// </summary>
        protected const string XSI_PREFIX = "xsi";

        /// <summary>
        /// Az XML Schema Instance névtér címe.
        /// </summary>
        protected const string XSI_URL = @"http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Az Identifier XML csúcspont neve.
        /// </summary>
        private const string IDENTIFIER_NODE = "identifier";

        /// <summary>
        /// A SUBJECT XML csúcspont neve.
        /// </summary>
        private const string SUBJECT_NODE = "subject";

        /// <summary>
        /// A TYPE XML csúcspont neve.
        /// </summary>
        private const string TYPE_NODE = "type";

        /// <summary>
        /// A RIGHTS XML csúcspont neve.
        /// </summary>
        private const string RIGHTS_NODE = "rights";

        /// <summary>
        /// A SOURCE XML csúcspont neve.
        /// </summary>
        private const string SOURCE_NODE = "source";

        /// <summary>
        /// A VALID XML csúcspont neve.
        /// </summary>
        private const string VALID_NODE = "valid";

        /// <summary>
        /// A COVERAGE XML csúcspont neve.
        /// </summary>
        private const string COVERAGE_NODE = "coverage";

        /// <summary>
        /// A PUBLISHER XML csúcspont neve.
        /// </summary>
        private const string PUBLISHER_NODE = "publisher";

        /// <summary>
        /// A RELATION XML csúcspont neve.
        /// </summary>
        private const string RELATION_NODE = "relation";

        /// <summary>
        /// A TITLE XML csúcspont neve.
        /// </summary>
        private const string TITLE_NODE = "title";

        /// <summary>
        /// A EXTENT XML csúcspont neve.
        /// </summary>
        private const string EXTENT_NODE = "extent";

        /// <summary>
        /// A CREATOR XML csúcspont neve.
        /// </summary>
        private const string CREATOR_NODE = "creator";
        /// <summary>
        /// A DESCRIPTION XML csúcspont neve.
        /// </summary>
        private const string DESCRIPTION_NODE = "description";

        /// <summary>
        /// A CONTRIBUTOR XML csúcspont neve.
        /// </summary>
        private const string CONTRIBUTOR_NODE = "contributor";

        /// <summary>
        /// A FORMAT XML csúcspont neve.
        /// </summary>
        private const string FORMAT_NODE = "format";

        /// <summary>
        /// A LANGUAGE XML csúcspont neve.
        /// </summary>
        private const string LANGUAGE_NODE = "language";

        /// <summary>
        /// Az AVAILABLE XML csúcspont neve.
        /// </summary>
        private const string AVAILABLE_NODE = "available";

        /// <summary>
        /// Az Idetifier állítása.
        /// </summary>
        /// <param name="identifierValue">Az Idetifier tartalma.</param>
        protected abstract void SetIdentifier(string identifierValue);

        /// <summary>
        /// A subject állítása.
        /// </summary>
        /// <param name="subjectValue">A subject tartalma.</param>
        protected abstract void SetSubject(string subjectValue);

        /// <summary>
        /// Az type állítása.
        /// </summary>
        /// <param name="typeValue">A type tartalma.</param>
        protected abstract void SetType(string typeValue);

        /// <summary>
        /// A rigths állítása.
        /// </summary>
        /// <param name="rightsValue">A rights tartalma.</param>
        protected abstract void SetRights(string rightsValue);

        /// <summary>
        /// A source állítása.
        /// </summary>
        /// <param name="sourceValue">A source tartalma.</param>
        protected abstract void SetSource(string sourceValue);

        /// <summary>
        /// A érvényességi intervallum állítása.
        /// </summary>
        /// <param name="validFrom">Az érvényesség kezdete.</param>
        /// <param name="validTo">Az érvényesség vége.</param>
        protected abstract void SetValid(DateTime? validFrom, DateTime? validTo);

        /// <summary>
        /// A coverage állítása.
        /// </summary>
        /// <param name="coverageValue">A coverage tartalma.</param>
        protected abstract void SetCoverage(string coverageValue);

        /// <summary>
        /// A publisher állítása.
        /// </summary>
        /// <param name="publisherValue">A publisher tartalma.</param>
        protected abstract void SetPublisher(string publisherValue);

        /// <summary>
        /// A relation állítása.
        /// </summary>
        /// <param name="relationValue">A relation tartalma.</param>
        protected abstract void SetRelation(string relationValue);

        /// <summary>
        /// A title állítása.
        /// </summary>
        /// <param name="titleValue">A Title XML tartalma.</param>
        protected abstract void SetTitle(string titleValue);

        /// <summary>
        /// Az available állítása.
        /// </summary>
        /// <param name="availableValue">Az available XML tartalma.</param>
        protected abstract void SetAvailable(DateTime? availableValue);

        /// <summary>
        /// Az extent állítása.
        /// </summary>
        /// <param name="extentValue">Az extent tartalma.</param>
        protected abstract void SetExtent(string extentValue);

        /// <summary>
        /// Az creator állítása.
        /// </summary>
        /// <param name="creatorValue">Az creator tartalma.</param>
        protected abstract void SetCreator(string creatorValue);

        /// <summary>
        /// Az description állítása.
        /// </summary>
        /// <param name="descriptionValue">A description tartalma.</param>
        protected abstract void SetDescription(string descriptionValue);

        /// <summary>
        /// A contributor állítása.
        /// </summary>
        /// <param name="contributorValue">A contributor tartalma.</param>
        protected abstract void SetContributor(string contributorValue);

        /// <summary>
        /// A format állítása.
        /// </summary>
        /// <param name="formatValue">A format tartalma.</param>
        protected abstract void SetFormat(string formatValue);

        /// <summary>
        /// A language állítása.
        /// </summary>
        /// <param name="languageValue">A language tartalma.</param>
        protected abstract void SetLanguage(string languageValue);

        /// <summary>
        /// Az osMireg metaadat összeállítása.
        /// </summary>
        /// <param name="document">Az XML document.</param>
        /// <param name="miregPart">Az Mireg csúcspont.</param>
        protected abstract void Build(XmlDocument document, XmlElement miregPart);

        /// <summary>
        /// Namespace attribútum készítése.
        /// </summary>
        /// <param name="document">Az XML dokumentum.</param>
        /// <param name="name">Az attribútum neve.</param>
        /// <param name="value">Az attribútum értéke.</param>
        /// <returns>A kreált attribútum.</returns>
        protected XmlAttribute CreateNamespaceAttrbiute(XmlDocument document, string name, String value)
        {
            // Binds the prefix to a namespace through an xmlns:name attribute on the element. The
            // xmlns namespace URI is fixed by the XML Namespaces standard, and XmlDocument rejects
            // an xmlns-prefixed attribute bound to any other URI.
            XmlAttribute xmlns = document.CreateAttribute("xmlns", name, "http://www.w3.org/2000/xmlns/");
            xmlns.Value = value;
            return xmlns;
        }

        #region Elem létrehozása

        /// <summary>
        /// Azonosító létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="indentifierValue">Az azonosító értéke.</param>
        /// <returns>A létrehozott azonosító.</returns>
        protected XmlElement CreateIdentifierElement(XmlDocument document, string indentifierValue)
        {
            // Every dc element is made the same way: prefix, local name and namespace, then a
            // single text child. Parse reads the value back through FirstChild, so the text must
            // stay the element's first child.
            XmlElement identifier = document.CreateElement(DC_PREFIX, IDENTIFIER_NODE, DC_URL);
            identifier.AppendChild(document.CreateTextNode(indentifierValue));
            return identifier;
        }

        /// <summary>
        /// A tartalom létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="subjectValue">A subject tartalma.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateSubjectElement(XmlDocument document, string subjectValue)
        {
            XmlElement subject = document.CreateElement(DC_PREFIX, SUBJECT_NODE, DC_URL);
            subject.AppendChild(document.CreateTextNode(subjectValue));
            return subject;
        }

        /// <summary>
        /// A típus létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="typeValue">A type tartalma.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateTypeElement(XmlDocument document, string typeValue)
        {
            // The name must stay "type" under the dc namespace, because Parse matches on local
            // name and prefix.
            XmlElement type = document.CreateElement(DC_PREFIX, TYPE_NODE, DC_URL);
            type.AppendChild(document.CreateTextNode(typeValue));
            return type;
        }

        /// <summary>
        /// A jogosultság létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="rightsValue">A jogi státuszt rögzüti.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateRightsElement(XmlDocument document, string rightsValue)
        {
            XmlElement rigths = document.CreateElement(DC_PREFIX, RIGHTS_NODE, DC_URL);
            rigths.AppendChild(document.CreateTextNode(rightsValue));
            return rigths;
        }

        /// <summary>
        /// A forrás létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="sourceValue">A source tartalma.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateSourceElement(XmlDocument document, string sourceValue)
        {
            XmlElement source = document.CreateElement(DC_PREFIX, SOURCE_NODE, DC_URL);
            source.AppendChild(document.CreateTextNode(sourceValue));
            return source;
        }

        /// <summary>
        /// Az érvényesség létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="from">Dátum.Az érvényesség kezdete.</param>
        /// <param name="to">Dátum.Az érvényesség vége.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateValidElement(XmlDocument document, DateTime from, DateTime? to)
        {
            // valid sits in dcterms, not dc. The text follows the form "start=...;end=..." that
            // VALID_TEXT_REGEX reads back, for example
            // "start=2020-01-01T00:00:00Z;end=2021-01-01T00:00:00Z".
            XmlElement valid = document.CreateElement(DCTERMS_PREFIX, VALID_NODE, DCTERMS_URL);
            // With no end date only "start=..." is written. The regex's optional end group then
            // fails to match, and Parse hands back a null validTo.
            if (to != null)
            {
                // Utc mode converts both dates to UTC and ends them with "Z". The regex character
                // class [0-9TZ+-:] covers that output, so a round trip through Parse keeps both
                // bounds.
                valid.AppendChild(document.CreateTextNode(String.Format("start={0};end={1}",
                    XmlConvert.ToString(from, XmlDateTimeSerializationMode.Utc),
                    XmlConvert.ToString((DateTime)to, XmlDateTimeSerializationMode.Utc))));
            }
            else
            {
                valid.AppendChild(document.CreateTextNode(String.Format("start={0}",
                    XmlConvert.ToString(from, XmlDateTimeSerializationMode.Utc))));
             }
            return valid;
        }

        /// <summary>
        /// A lefedettség létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="coverageValue">Az irat elkészülésének dátuma.</param>    
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateCoverageElement(XmlDocument document, DateTime coverageValue)
        {
            // Writes the date part only. For example, 2020-03-05 14:00 becomes "2020-03-05". Parse
            // keeps coverage as a plain string, so no time or zone comes back.
            return this.CreateCoverageElement(document, XmlConvert.ToString(coverageValue, "yyyy-MM-dd"));
        }

        /// <summary>
        /// A lefedettség létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="coverageValue">Az irat elkészülésének dátuma.</param>    
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateCoverageElement(XmlDocument document, string coverageValue)
        {
            XmlElement coverage = document.CreateElement(DC_PREFIX, COVERAGE_NODE, DC_URL);
            coverage.AppendChild(document.CreateTextNode(coverageValue));
            return coverage;
        }

        /// <summary>
        /// A kiadó létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="publisherValue">Az irat "kibocsátója".</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreatePublisherElement(XmlDocument document, string publisherValue)
        {
            XmlElement publisher = document.CreateElement(DC_PREFIX, PUBLISHER_NODE, DC_URL);
            publisher.AppendChild(document.CreateTextNode(publisherValue));
            return publisher;
        }

        /// <summary>
        /// A kapcsolat létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="relationValue">A relation tartalma.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateRelationElement(XmlDocument document, string relationValue)
        {
            XmlElement relation = document.CreateElement(DC_PREFIX, RELATION_NODE, DC_URL);
            relation.AppendChild(document.CreateTextNode(relationValue));
            return relation;
        }

        /// <summary>
        /// A név létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="titleValue">Konkrét megnevezése az iratnak.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateTitleElement(XmlDocument document, string titleValue)
        {
            XmlElement title = document.CreateElement(DC_PREFIX, TITLE_NODE, DC_URL);
            title.AppendChild(document.CreateTextNode(titleValue));
            return title;
        }

        /// <summary>
        /// Az elérhetőség létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="availableValue">A dokumentum elérhetőségének dátuma.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateAvailableElement(XmlDocument document, DateTime availableValue)
        {
            // available is written in Utc mode, and Parse reads it back in Utc mode, so the value
            // round-trips as UTC.
            XmlElement available = document.CreateElement(DCTERMS_PREFIX, AVAILABLE_NODE, DCTERMS_URL);
            available.AppendChild(document.CreateTextNode(XmlConvert.ToString(availableValue, XmlDateTimeSerializationMode.Utc)));
            return available;
        }

        /// <summary>
        /// A méret létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="extentValue">A dokumentum az irat formai mérete.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateExtentElement(XmlDocument document, string extentValue)
        {
            // extent belongs to dcterms. Parse accepts both the dc and dcterms prefixes, so the
            // prefix used here must stay in one of those two.
            XmlElement extent = document.CreateElement(DCTERMS_PREFIX, EXTENT_NODE, DCTERMS_URL);
            extent.AppendChild(document.CreateTextNode(extentValue));
            return extent;
        }

        /// <summary>
        /// A készítő létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="creatorValue">Az iratot létrehozó szerzői jogi alanyok.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateCreatorElement(XmlDocument document, string creatorValue)
        {
            XmlElement creator = document.CreateElement(DC_PREFIX, CREATOR_NODE, DC_URL);
            creator.AppendChild(document.CreateTextNode(creatorValue));
            return creator;
        }

        /// <summary>
        /// A leírás létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="descriptionValue">Az irattal szembeni jelentős kommentár.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateDescriptionElement(XmlDocument document, string descriptionValue)
        {
            XmlElement description = document.CreateElement(DC_PREFIX, DESCRIPTION_NODE, DC_URL);
            description.AppendChild(document.CreateTextNode(descriptionValue));
            return description;
        }

        /// <summary>
        /// A munkatárs létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="contributorValue">Az irat létralkotásán résztvevő organizáció vagy személy.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateContributorElement(XmlDocument document, string contributorValue)
        {
            XmlElement contributor = document.CreateElement(DC_PREFIX, CONTRIBUTOR_NODE, DC_URL);
            contributor.AppendChild(document.CreateTextNode(contributorValue));
            return contributor;
        }

        /// <summary>
        /// A formátum létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahova helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="formatValue">A file tartalmát megadó string a MIME type alapján.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateFormatElement(XmlDocument document, string formatValue)
        {
            XmlElement format = document.CreateElement(DC_PREFIX, FORMAT_NODE, DC_URL);
            format.AppendChild(document.CreateTextNode(formatValue));
            return format;
        }

        /// <summary>
        /// A nyelv létrehozása.
        /// </summary>
        /// <param name="document">A dokumentum ahová helyezzük a kreált elemet, attribútumot.</param>
        /// <param name="languageValue">Az irat nyelve.</param>
        /// <returns>Az XML dokumentumba fűzhelő XmlElement.</returns>
        protected XmlElement CreateLanguageElement(XmlDocument document, string languageValue)
        {
            XmlElement language = document.CreateElement(DC_PREFIX, LANGUAGE_NODE, DC_URL);
            language.AppendChild(document.CreateTextNode(languageValue));
            return language;
        }

        #endregion
        #region Build archives metadata

        /// <summary>
        /// Az archives metaadat összeállítása.
        /// </summary>
        /// <param name="aboutValue">A mireg csúcspont about paraméterének kezdőértéke.</param>
        /// <returns>Osmireg metaadat.</returns>
        public string BuildArchivesMeta(string aboutValue)
        {
            // Builds the shape Parse expects: a root mireg:metadata, then a single mireg child
            // whose children are the dc and dcterms elements. Parse reads only ChildNodes[0] of
            // the root, so the mireg element must be the root's first child.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(MIREG_PREFIX, "metadata", MIREG_URL);
            // The namespace declarations go on the root, so child elements that use the dc,
            // dcterms and xsi prefixes don't repeat them.
            root.Attributes.Append(CreateNamespaceAttrbiute(doc, DC_PREFIX, DC_URL));
            root.Attributes.Append(CreateNamespaceAttrbiute(doc, DCTERMS_PREFIX, DCTERMS_URL));
            root.Attributes.Append(CreateNamespaceAttrbiute(doc, XSI_PREFIX, XSI_URL));
            XmlAttribute xsi_schemaLocation = doc.CreateAttribute(XSI_PREFIX, "schemaLocation", XSI_URL);
            xsi_schemaLocation.Value = @"http://mireg.org/schema/1.0/ https://schemas.example/ds/metadata.xsd";
            root.Attributes.Append(xsi_schemaLocation);
            // about is created with no namespace, so it is serialized as a plain about attribute.
            XmlAttribute aboutAttrib = doc.CreateAttribute("about");
            aboutAttrib.Value = aboutValue;
            root.Attributes.Append(aboutAttrib);
            doc.AppendChild(root);
            // The subclass fills this element through Build after it is already attached to the
            // document.
            XmlElement mireg = doc.CreateElement(MIREG_PREFIX, MIREG_PREFIX, MIREG_URL);
            root.AppendChild(mireg);
            Build(doc, mireg);
            // A StringWriter is UTF-16, so the XML declaration that Save writes says
            // encoding="utf-16" whatever encoding is used to send the text later.
            StringWriter sw = new StringWriter();
            doc.Save(sw);
            return sw.ToString();
        }

        #endregion

        #region Parse archives metadata

        /// <summary>
        /// Archives metaadat elemzése.
        /// </summary>
        /// <param name="inputXml">Az Archives metaadat XML tartalma.</param>
        public void Parse(string inputXml)
        {
            // Parses untrusted receipt-side XML.
            XmlDocument doc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(inputXml);
            // Always reset values to preven use of old values
            this.SetIdentifier(null);
            this.SetSubject(null);
            this.SetType(null);
            this.SetRights(null);
            this.SetSource(null);
            this.SetValid(null, null);
            this.SetCoverage(null);
            this.SetPublisher(null);
            this.SetRelation(null);
            this.SetTitle(null);
            this.SetExtent(null);
            this.SetCreator(null);
            this.SetDescription(null);
            this.SetContributor(null);
            this.SetFormat(null);
            this.SetLanguage(null);
            this.SetAvailable(null);
            // Check null nodes
            if (doc.DocumentElement.ChildNodes.Count == 0)
            {
                return;
            }
            // Only the first child of the root is read, which Build writes as the mireg element.
            // Text or comment nodes placed before it would be read in its place. Items are matched
            // on prefix string and local name, not on namespace URI, so the same names under other
            // prefixes are ignored.
            foreach (XmlNode item in doc.DocumentElement.ChildNodes[0].ChildNodes)
            {
                if (item.Prefix == DC_PREFIX || item.Prefix == DCTERMS_PREFIX)
                {
                    String value = null;
                    try
                    {
                        // An empty element has no FirstChild, so the access throws. The catch
                        // turns that into "", which means an empty element sets the field to ""
                        // and not null.
                        value = item.FirstChild.Value;
                    }
                    catch (Exception)
                    {
                        value = "";
                    }
                    if (item.LocalName == IDENTIFIER_NODE)
                    {
                        this.SetIdentifier(value);
                    }
                    else if (item.LocalName == SUBJECT_NODE)
                    {
                        this.SetSubject(value);
                    }
                    else if (item.LocalName == TYPE_NODE)
                    {
                        this.SetType(value);
                    }
                    else if (item.LocalName == RIGHTS_NODE)
                    {
                        this.SetRights(value);
                    }
                    else if (item.LocalName == SOURCE_NODE)
                    {
                        this.SetSource(value);
                    }
                    else if (item.LocalName == VALID_NODE)
                    {
                        // An empty or null valid text leaves the earlier reset (null, null) in
                        // place.
                        if (!String.IsNullOrEmpty(value))
                        {
                            Match matches = VALID_TEXT_REGEX.Match(value);
                            // The regex has two capturing groups, so Groups.Count is always 3.
                            // What matters is whether group 1 matched. If the text does not start
                            // with "start=", valid is left unset.
                            if (matches.Groups.Count >= 3
                                && matches.Groups[1].Success)
                            {
                                // XmlConvert throws FormatException when the characters match the
                                // class but do not form a valid date, for example "start=+-". The
                                // exception leaves Parse, and fields after this node stay null.
                                DateTime vatidFrom = XmlConvert.ToDateTime(matches.Groups[1].Value, XmlDateTimeSerializationMode.Utc);
                                DateTime? validTo = null;
                                if (matches.Groups[2].Success)
                                    validTo = XmlConvert.ToDateTime(matches.Groups[2].Value, XmlDateTimeSerializationMode.Utc);
                                this.SetValid(vatidFrom, validTo);
                            }
                        }
                    }
                    else if (item.LocalName == COVERAGE_NODE)
                    {
                        this.SetCoverage(value);
                    }
                    else if (item.LocalName == PUBLISHER_NODE)
                    {
                        this.SetPublisher(value);
                    }
                    else if (item.LocalName == RELATION_NODE)
                    {
                        this.SetRelation(value);
                    }
                    else if (item.LocalName == TITLE_NODE)
                    {
                        this.SetTitle(value);
                    }
                    else if (item.LocalName == EXTENT_NODE)
                    {
                        this.SetExtent(value);
                    }
                    else if (item.LocalName == CREATOR_NODE)
                    {
                        this.SetCreator(value);
                    }
                    else if (item.LocalName == DESCRIPTION_NODE)
                    {
                        this.SetDescription(value);
                    }
                    else if (item.LocalName == CONTRIBUTOR_NODE)
                    {
                        this.SetContributor(value);
                    }
                    else if (item.LocalName == FORMAT_NODE)
                    {
                        this.SetFormat(value);
                    }
                    else if (item.LocalName == LANGUAGE_NODE)
                    {
                        this.SetLanguage(value);
                    }
                    else if (item.LocalName == AVAILABLE_NODE && !String.IsNullOrEmpty(value))
                    {
                        this.SetAvailable(XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc));
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Osmireg feldolgozásakor képződő kivétel ősosztálya.
    /// </summary>
    [Serializable()]
    public class MetadataParseException : Exception
    {
        /// <summary>
        /// A MetadataParseException osztály új példányosítása.
        /// </summary>
        public MetadataParseException()
        {
        }

        /// <summary>
        /// A MetadataParseException osztály új példányosítása.
        /// </summary>
        /// <param name="message"> A hibaüzenet.</param>
        public MetadataParseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// A MetadataParseException osztály új példányosítása.
        /// </summary>
        /// <param name="message"> A hibaüzenet.</param>
        /// <param name="innerException"> Belső kivétel.</param>
        public MetadataParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// A MetadataParseException osztály új példányosítása.
        /// Protected konstruktor.
        /// </summary>
        /// <param name="serializationInfo">Szerializáció info.</param>
        /// <param name="context">Szerializációs környezet.</param>
        protected MetadataParseException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context)
            : base(serializationInfo, context)
        { }
    }
}

/*
 * Holds the dossier metadata values as plain properties and turns them into and out of the mireg
 * XML through the base class. The base Parse first calls every Set override with null. It then
 * calls the matching override for each dc or dcterms child of the root's first child, so the
 * properties reflect only the most recently parsed document. Building goes the other way: the base
 * creates the root and mireg elements, then Build appends one element per filled property. Title,
 * available and extent values reach no property, so they are dropped when a parsed document is
 * built again.
 */
using System;
using System.Xml;

namespace Dalbetec.ArchivesClient.Metadata.Mireg
{
    /// <summary>
    /// Alapértelmezett dosszié metaadat.
    /// </summary>
    [Serializable()]
    public class DefaultDossierMetaData : EmptyArchivesMetaData
    {
        /// <summary>
        /// A metaadat kulcsneve.
        /// </summary>
        public const string KEY_NAME = "Metadata";

        /// <summary>
        /// A creator értéke.
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// A subject értéke.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// A description értéke.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// A contributor értéke.
        /// </summary>
        public string Contributor { get; set; }

        /// <summary>
        /// A type értéke.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// A format értéke.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Az identifier értéke.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// A source értéke.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// A language értéke.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// A coverage értéke.
        /// </summary>
        public string Coverage { get; set; }

        /// <summary>
        /// A rights értéke.
        /// </summary>
        public string Rights { get; set; }

        /// <summary>
        /// A relation értéke.
        /// </summary>
        public string Relation { get; set; }

        /// <summary>
        /// A publisher értéke.
        /// </summary>
        public string Publisher { get; set; }

        /// <summary>
        /// Az érvényesség kezdete.
        /// </summary>
        public DateTime? ArchiveFrom { get; set; }

        /// <summary>
        /// Az érvényesség vége.
        /// </summary>
        public DateTime? ArchiveTo { get; set; }

        /// <summary>
        /// Az archives metaadat összeállítása az alapértelmezett about értékkel.
        /// </summary>
        /// <returns>Osmireg metaadat.</returns>
        public string BuildArchivesMeta()
        {
            // Uses a fixed about value for the root; the public base overload accepts any other
            // value, and both paths end in the same Build call.
            return BuildArchivesMeta("#Object0");
        }

        /// <summary>
        /// Az osMireg metaadat összeállítása a kitöltött értékekből.
        /// </summary>
        /// <param name="document">Az XML document.</param>
        /// <param name="miregPart">Az Mireg csúcspont.</param>
        protected override void Build(XmlDocument document, XmlElement miregPart)
        {
            // Elements are appended in this fixed order, whatever order they were parsed in.
            // String.IsNullOrEmpty skips both unset and empty values. The base Parse turns an
            // element with no text into an empty string, so such an element is not written back:
            // an empty dc:format parsed in leaves Format as "" and produces no format element on
            // output.
            if (!String.IsNullOrEmpty(Creator))
            {
                miregPart.AppendChild(CreateCreatorElement(document, Creator));
            }
            if (!String.IsNullOrEmpty(Subject))
            {
                miregPart.AppendChild(CreateSubjectElement(document, Subject));
            }
            if (!String.IsNullOrEmpty(Description))
            {
                miregPart.AppendChild(CreateDescriptionElement(document, Description));
            }
            if (!String.IsNullOrEmpty(Contributor))
            {
                miregPart.AppendChild(CreateContributorElement(document, Contributor));
            }
            if (!String.IsNullOrEmpty(Type))
            {
                miregPart.AppendChild(CreateTypeElement(document, Type));
            }
            if (!String.IsNullOrEmpty(Format))
            {
                miregPart.AppendChild(CreateFormatElement(document, Format));
            }
            if (!String.IsNullOrEmpty(Identifier))
            {
                miregPart.AppendChild(CreateIdentifierElement(document, Identifier));
            }
            if (!String.IsNullOrEmpty(Source))
            {
                miregPart.AppendChild(CreateSourceElement(document, Source));
            }
            if (!String.IsNullOrEmpty(Language))
            {
                miregPart.AppendChild(CreateLanguageElement(document, Language));
            }
            if (!String.IsNullOrEmpty(Coverage))
            {
                miregPart.AppendChild(CreateCoverageElement(document, Coverage));
            }
            if (!String.IsNullOrEmpty(Rights))
            {
                miregPart.AppendChild(CreateRightsElement(document, Rights));
            }
            if (!String.IsNullOrEmpty(Relation))
            {
                miregPart.AppendChild(CreateRelationElement(document, Relation));
            }
            if (!String.IsNullOrEmpty(Publisher))
            {
                miregPart.AppendChild(CreatePublisherElement(document, Publisher));
            }
            // Only ArchiveFrom decides whether the validity element is written, so an ArchiveTo
            // set on its own is ignored. With ArchiveFrom set and ArchiveTo null, the text holds
            // only start= with the UTC date; with both set, it holds start=...;end=....
            if (ArchiveFrom.HasValue)
            {
                miregPart.AppendChild(CreateValidElement(document, ArchiveFrom.Value, ArchiveTo));
            }
        }

        /// <summary>
        /// Each Set override only stores its value, so when a document holds the same element twice
        /// the later one wins. The null reset at the start of parsing clears whatever an earlier
        /// parse left.
        /// </summary>
        protected override void SetIdentifier(string identifierValue)
        {
            Identifier = identifierValue;
        }

        protected override void SetSubject(string subjectValue)
        {
            Subject = subjectValue;
        }

        protected override void SetType(string typeValue)
        {
            Type = typeValue;
        }

        protected override void SetRights(string rightsValue)
        {
            Rights = rightsValue;
        }

        protected override void SetSource(string sourceValue)
        {
            Source = sourceValue;
        }

        /// <summary>
        /// The base parser passes real dates here only when the valid text matches its
        /// start=...;end=... pattern; text that does not match leaves both values at the null set
        /// by the reset.
        /// </summary>
        protected override void SetValid(DateTime? validFrom, DateTime? validTo)
        {
            ArchiveFrom = validFrom;
            ArchiveTo = validTo;
        }

        protected override void SetCoverage(string coverageValue)
        {
            Coverage = coverageValue;
        }

        protected override void SetPublisher(string publisherValue)
        {
            Publisher = publisherValue;
        }

        protected override void SetRelation(string relationValue)
        {
            Relation = relationValue;
        }

        /// <summary>
        /// Parsed title, available and extent values are discarded here, and Build has no property
        /// to write them from.
        /// </summary>
        protected override void SetTitle(string titleValue)
        {
        }

        protected override void SetAvailable(DateTime? availableValue)
        {
        }

        protected override void SetExtent(string extentValue)
        {
        }

        protected override void SetCreator(string creatorValue)
        {
            Creator = creatorValue;
        }

        protected override void SetDescription(string descriptionValue)
        {
            Description = descriptionValue;
        }

        protected override void SetContributor(string contributorValue)
        {
            Contributor = contributorValue;
        }

        protected override void SetFormat(string formatValue)
        {
            Format = formatValue;
        }

        protected override void SetLanguage(string languageValue)
        {
            Language = languageValue;
        }
    }
}

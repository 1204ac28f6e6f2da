/*
 * Decides whether one stored file row satisfies a set of search criteria. Match first applies the
 * cheap checks on the row itself (name, file-system creation time, sent and confirmed dates). Only
 * when a title or metadata criterion is set does it open the file locally as a dossier through the
 * session given to the constructor, compare the title, and parse the "Metadata" entry for
 * MatchByMetaData. Any exception on that path is logged and turns into a non-match. Word matching
 * uses SearchOption to require all or any of the space-separated words within a single metadata
 * field.
 */
using System;
using log4net;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Metadata.Mireg;
using Dalbetec.Common;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.eArchivum.Searching
{
    /// <summary>
    /// Kereses parameterosztalya.
    /// </summary>
    public class SearchParameters
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SearchParameters));

        public string FileName { get; set; }

        public Interval<DateTime> CreationDate { get; set; }

        public Interval<DateTime> SendDate { get; set; }

        public Interval<DateTime> ConfirmDate { get; set; }

        public string DCTitle { get; set; }

        public string DCType { get; set; }

        public string DCIdentifier { get; set; }

        /// <summary>
        /// Chooses AllOf or OneOf in ContainsWords. The default value is OneOf, the first enum
        /// member, and any value other than AllOf also behaves as OneOf.
        /// </summary>
        public SearchOption SearchOption { get; set; }

        /// <summary>
        /// Split on single spaces. A double space yields an empty item, and string.Contains("") is
        /// true, so under OneOf such an item matches any non-empty field.
        /// </summary>
        public string Words { get; set; }

        public Interval<DateTime> PreservationStartDate { get; set; }

        public Interval<DateTime> PreservationEndDate { get; set; }

        /// <summary>
        /// Used only by Match, to open a locally stored file as a dossier.
        /// </summary>
        private XSignSession mXSign;

        /// <summary>
        /// Every interval property starts as a fresh Interval instance. The match methods read
        /// these properties without null checks, so callers should replace them with other
        /// instances, never with null.
        /// </summary>
        public SearchParameters(XSignSession xSign)
        {
            mXSign = xSign;
            CreationDate = new Interval<DateTime>();
            SendDate = new Interval<DateTime>();
            ConfirmDate = new Interval<DateTime>();
            PreservationStartDate = new Interval<DateTime>();
            PreservationEndDate = new Interval<DateTime>();
        }

        /// <summary>
        /// Fajl adatbazis scemaja alapjan vizsgalja, hogy az adott fajl illeszthato a keresesi parameterekre.
        /// </summary>
        /// <param name="file">Fajl informacio.</param>
        /// <returns>Teljesul-e a kereses a fajlban tarolt informaciora.</returns>
        public bool MatchByFileMeta(DSFileMeta.FileMetaRow file)
        {
            // This is an ordinal, case-sensitive substring test. For example, FileName "2019"
            // keeps "tax_2019.es3" but drops "Tax_2O19.es3".
            if (!String.IsNullOrEmpty(FileName) && !file.FileName.Contains(FileName))
            {
                log.DebugFormat("File dropped because of filename mismatch: {0}", file.Path);
                return false;
            }

            //Atvetel datuma file system alapjan
            if (!CreationDate.Infinity && (!file.IsLocallyAvailable() || !CreationDate.InRange(file.FileInfo.CreationTime)))
            {
                // The creation time comes from the file system. So once a creation range is set, a
                // file that is not available locally is dropped, whatever its dates.
                log.DebugFormat("File dropped because of creation date is not in range: {0}", file.Path);
                log.DebugFormat("locally available: {0}", file.IsLocallyAvailable());
                if (file.IsLocallyAvailable())
                {
                    log.DebugFormat("locally available: {0}", file.FileInfo.CreationTime);
                }
                return false;
            }

            //Genaralas datuma
            if (!SendDate.Infinity)
            {
                // A row with no sent date never passes a set send-date range; it is dropped, not
                // skipped.
                if (file.IsSentDateNull())
                {
                    log.DebugFormat("File dropped because sent date is null: {0}", file.Path);
                    return false;
                }

                if (!SendDate.InRange(file.SentDate))
                {
                    log.DebugFormat("File dropped because sent date is not in range: {0} sent date={1}", file.Path, file.SentDate);
                    return false;
                }
            }

            //Megerosites datuma
            if (!ConfirmDate.Infinity)
            {
                // Likewise, an unconfirmed row never passes a set confirm-date range.
                if (file.IsConfirmedDateNull())
                {
                    log.DebugFormat("File dropped because confirm is null: {0}", file.Path);
                    return false;
                }

                if (!ConfirmDate.InRange(file.ConfirmedDate))
                {
                    log.DebugFormat("File dropped because confirm date is not in range: {0} confirmed date={1}", file.Path, file.ConfirmedDate);
                    return false;
                }
            }

            // Every row-level criterion that was set has passed. Title and metadata criteria are
            // left to Match.
            return true;
        }

        /// <summary>
        /// Megvizsgalja, hogy a fajlobjektum illeszthato a keresesi parameterekre.
        /// </summary>
        /// <param name="file">Keresendo file info.</param>
        /// <returns>Illeszkedik a fajlobjektumra.</returns>
        public bool MatchByMetaData(DefaultDossierMetaData metaData)
        {
            // Type and identifier are substring tests, like the file name. An empty criterion
            // disables the test.
            if (!String.IsNullOrEmpty(DCType) && !metaData.Type.Contains(DCType))
            {
                log.DebugFormat("File dropped because DCType mismatch. DCType={0}", DCType);
                return false;
            }

            if (!String.IsNullOrEmpty(DCIdentifier) && !metaData.Identifier.Contains(DCIdentifier))
            {
                log.DebugFormat("File dropped because DCIdentifier mismatch. DCIdentifier={0}", DCIdentifier);
                return false;
            }

            //Megorzes idotartama
            //kezdete
            if (!PreservationStartDate.Infinity)
            {
                // ArchiveFrom is nullable, so a missing start date fails any set start range.
                if (metaData.ArchiveFrom == null)
                {
                    log.Debug("File dropped because ArchiveFrom was not set.");
                    return false;
                }

                if (!PreservationStartDate.InRange(metaData.ArchiveFrom.Value))
                {
                    log.DebugFormat("File dropped because ArchiveFrom is not in range. ArchiveFrom={0}", metaData.ArchiveFrom.Value);
                    return false;
                }
            }

            //vege
            if (!PreservationEndDate.Infinity)
            {
                // The same rule applies to ArchiveTo and the end range.
                if (metaData.ArchiveTo == null)
                {
                    log.Debug("File dropped because ArchiveTo was not set.");
                    return false;
                }

                if (!PreservationEndDate.InRange(metaData.ArchiveTo.Value))
                {
                    log.DebugFormat("File dropped because ArchiveTo is not in range. ArchiveTo={0}", metaData.ArchiveTo.Value);
                    return false;
                }
            }

            //Szavak
            if (!String.IsNullOrEmpty(Words))
            {
                // For example, "tax 2019" becomes ["tax", "2019"]. The words are tested against
                // each field below.
                string[] words = Words.Split(' ');

                // Fields are tried in a fixed order, and the first one accepted by ContainsWords
                // includes the file. Each field is tested on its own, so under AllOf every word
                // must occur in the same field. For example, Creator "tax office" and Subject
                // "2019" do not match "tax 2019".
                if (ContainsWords(words, metaData.Creator))
                {
                    log.DebugFormat("File is included because of Creator: {0}", metaData.Creator);
                    return true;
                }

                if (ContainsWords(words, metaData.Subject))
                {
                    log.DebugFormat("File is included because of Subject: {0}", metaData.Subject);
                    return true;
                }

                if (ContainsWords(words, metaData.Description))
                {
                    log.DebugFormat("File is included because of Description: {0}", metaData.Description);
                    return true;
                }

                if (ContainsWords(words, metaData.Contributor))
                {
                    log.DebugFormat("File is included because of Contributor: {0}", metaData.Contributor);
                    return true;
                }

                if (ContainsWords(words, metaData.Format))
                {
                    log.DebugFormat("File is included because of Format: {0}", metaData.Format);
                    return true;
                }

                if (ContainsWords(words, metaData.Source))
                {
                    log.DebugFormat("File is included because of Source: {0}", metaData.Source);
                    return true;
                }

                if (ContainsWords(words, metaData.Language))
                {
                    log.DebugFormat("File is included because of Language: {0}", metaData.Language);
                    return true;
                }

                if (ContainsWords(words, metaData.Coverage))
                {
                    log.DebugFormat("File is included because of Coverage: {0}", metaData.Coverage);
                    return true;
                }

                if (ContainsWords(words, metaData.Rights))
                {
                    log.DebugFormat("File is included because of Rights: {0}", metaData.Rights);
                    return true;
                }

                if (ContainsWords(words, metaData.Relation))
                {
                    log.DebugFormat("File is included because of Relation: {0}", metaData.Relation);
                    return true;
                }

                if (ContainsWords(words, metaData.Publisher))
                {
                    log.DebugFormat("File is included because of Publisher: {0}", metaData.Publisher);
                    return true;
                }

                // No single field satisfied the word rule, so the file fails even though every
                // other criterion passed.
                log.DebugFormat("File is dropped because none of the metadata fields contains the specified words.");
                return false;
            }

            // Reached only when no words were given, after all set metadata criteria have passed.
            return true;
        }

        /// <summary>
        /// Metaadatok ellenorzese szukseges-e.
        /// </summary>
        private bool MustCheckMetadata
        {
            get
            {
                // True when any criterion needs the parsed metadata XML. DCTitle is not included
                // because it is checked against the dossier header, which needs no parsing.
                return (!String.IsNullOrEmpty(DCType) ||
                        !String.IsNullOrEmpty(DCIdentifier) ||
                        !String.IsNullOrEmpty(Words) ||
                        !PreservationStartDate.Infinity ||
                        !PreservationEndDate.Infinity);
            }
        }

        /// <summary>
        /// Adott fajl illeszkedik-e a keresesi kriteriumokra.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool Match(DSFileMeta.FileMetaRow file)
        {
            // Opening, reading or parsing a dossier can throw. The catch below logs the error and
            // excludes the file, so one unreadable file does not abort a whole search.
            try
            {
                //
                //Metaadatra nem vonatkozo keresesi kriteriumok elleorzese a
                //helyi adatbazis fajl attributumaival
                //
                if (!MatchByFileMeta(file))
                {
                    // Row-level failures end the test before any file is opened.
                    return false;
                }

                //
                //Metaadat is vonatkozik a keresesi kriterium(ok)ra, vagy DCTitle
                //
                if (!String.IsNullOrEmpty(DCTitle) || MustCheckMetadata)
                {
                    // Both the title and the metadata are read from the file content, so a file
                    // with no local copy cannot match these criteria.
                    if (!file.IsLocallyAvailable())
                    {
                        log.DebugFormat("File is dropped because DCTitle or metadata must be checked, but it is not available locally: {0}", file.IsLocallyAvailable());
                        return false; //dropped because is not available locally
                    }

                    //dokumentum metaadatok helyi kiolvasasa, lokalis XSignSession segítsegével
                    DefaultDossierMetaData metaData = new DefaultDossierMetaData();
                    // The XML is copied out inside the using block so that it can be parsed after
                    // the dossier has been disposed.
                    string xmlData = null;
                    // The using statement disposes the dossier on every return inside the block as
                    // well as on normal exit.
                    using (ES3Dossier dossier = mXSign.OpenDossier(file.FileInfo.FullName))
                    {
                        //DCTitle illeszkedik-e
                        if (!String.IsNullOrEmpty(DCTitle) && !dossier.Title.Contains(DCTitle))
                        {
                            // Title is a case-sensitive substring test on the dossier's own title,
                            // not on the file name.
                            log.DebugFormat("File is dropped because of DCTitle: {0} DCTitle={1}", file.Path, DCTitle);
                            return false;
                        }

                        //Minden keresesi kriteriumra tudtunk illeszkedni, mar csak metaadatot
                        //kell nezni
                        if (!MustCheckMetadata)
                        {
                            // Only DCTitle was set, and it matched, so the metadata is never
                            // parsed.
                            log.DebugFormat("File is included because metadata check is not necessary: {0}", file.Path);
                            return true;
                        }

                        // The entry is read under the key "Metadata", the same key
                        // ShellDossier.Save uses to store the dossier metadata.
                        xmlData = dossier.MetaData["Metadata"].Value;
                    }

                    if (String.IsNullOrEmpty(xmlData))
                    {
                        // A dossier without metadata fails every metadata criterion, even though
                        // the title check passed.
                        log.DebugFormat("File is dropped because metadata xml is empty or null: {0}", file.Path);
                        return false;
                    }

                    // This fills the empty metaData object created above, which MatchByMetaData
                    // then tests.
                    metaData.Parse(xmlData);

                    if (!MatchByMetaData(metaData))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Only the row id is logged here; the file is then treated as a non-match.
                log.Error(String.Format("Hiba a fajl adatainak olvasasa kozben. FajlId: {0}", file.FileId), e);
                return false;
            }

            log.DebugFormat("File is included {0}", file.Path);

            // The file passed every criterion that was set. With no criteria set at all, every row
            // reaches this point.
            return true;
        }

        /// <summary>
        /// A value-ban tartalmaza-e a words tomb minden ('AllOf') vagy
        /// legalabb egy ('OneOf') szoveget.
        /// </summary>
        /// <param name="words"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool ContainsWords(string[] words, string value)
        {
            // An empty or null field never matches, even when the word list is empty.
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            switch (SearchOption)
            {
                case SearchOption.AllOf:
                    {
                        // Example: words ["tax", "2019"] match "tax return 2019" but not "tax
                        // return".
                        foreach (string item in words)
                        {
                            if (!value.Contains(item))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                // Example: words ["tax", "2019"] match "return 2019" and fail only when neither
                // word occurs.
                case SearchOption.OneOf:
                default:
                    {
                        foreach (string item in words)
                        {
                            if (value.Contains(item))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
            }
        }
    }
}

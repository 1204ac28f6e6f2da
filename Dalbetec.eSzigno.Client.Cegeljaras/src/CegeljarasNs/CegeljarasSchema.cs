/*
 * Registers a dossier document type: it exposes one fixed SchemaInfo, collects the title and
 * metadata of a new document through modal dialogs, and creates the view for an opened dossier.
 * CreateDocument first asks for the procedure type and then, for some types, for company details.
 * It repeats from the type choice whenever the details dialog is not confirmed. Results are
 * written into the MetaDataEventArgs passed in by the caller.
 */
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Cegeljaras.Properties;
using Dalbetec.eSzigno.Client.Cegeljaras;
using Dalbetec.eSzigno.Client.Cegeljaras;
using log4net;
using LocalizedString = Dalbetec.eSzigno.Client.Cegeljaras.LocalizedString;

namespace Dalbetec.eSzigno.Client.CegeljarasNs
{
    public class CegeljarasSchema : IEFileSchema
    {
        #region Constants

        /// <summary>
        /// Requires a first character from the listed set, which has no space, then any number of
        /// characters from the same set plus space. A match therefore cannot start with a space,
        /// and an empty string does not match.
        /// </summary>
        public const string patternForValidity = "^[0-9A-Za-zÁÉÍÓÖŐÚÜŰáéíóöőúüű!\"\'&<>\\(\\)\\*\\+\\./,:;@\\?#$%=\\[\\]_\\{\\|\\}\\^~§äÄß-]"
           + "[ 0-9A-Za-zÁÉÍÓÖŐÚÜŰáéíóöőúüű!\"\'&<>\\(\\)\\*\\+\\./,:;@\\?#$%=\\[\\]_\\{\\|\\}\\^~§äÄß-]*$";
        #endregion

        #region Members
        /// <summary>
        /// Declared before sDocumentSchema because static initializers run in text order and
        /// sDocumentSchema reads its localized strings from it.
        /// </summary>
        private static LocalizedString sLoc = LocalizedString.Instance;
        /// <summary>
        /// A single instance shared by every CegeljarasSchema, returned by SchemaInfo and passed to
        /// each view.
        /// </summary>
        private static SchemaInfo sDocumentSchema = new SchemaInfo(sLoc.e_company_registration, sLoc.e_dossier_schema,
            "http://www.e-cegjegyzek.hu/2023/e-cegeljaras#", "http://www.e-cegjegyzek.hu/schema/2023/e-cegeljaras2023.xsd", DocumentType.ECEGELJARAS);
        #endregion

        #region ISchema implementation
        /// <summary>
        /// Dokumentum sématípusának lekérdezése.
        /// </summary>
        /// <returns>SchemaObject stuktúrában az xml dokumnetumhoz tartozó névtérnek a névtere, neve, verziója, url-je, a főoldal amivel a documentsBrowserben megnyílik.</returns>
        public SchemaInfo SchemaInfo
        {
            get
            {
                return sDocumentSchema;
            }
        }
        #endregion

        #region IEFileSchema implementation
        /// <summary>
        /// Létrehozza újonnan létrehozott dosszié esetén a adott dokumentumtípushoz tartozó dokumentumot.
        /// </summary>
        /// <param name="owner">Szülőablak.</param>
        /// <param name="eventArgs">Létrehozás paraméterei.</param>
        public void CreateDocument(IWin32Window owner, Dalbetec.eSzigno.Client.Shared.Schemas.MetaDataEventArgs eventArgs)
        {
            // Cancelling the type dialog sets eventArgs.Cancel and leaves without metadata.
            // Cancelling a details dialog returns to the type dialog, so the method ends only on a
            // cancelled type choice or a confirmed set of details.
            CegeljarasType selectedCegeljarasType;
            bool isDocumentValid;
            do 
            {
                isDocumentValid = false;
                using (CegeljarasTitleDialog dialog = new CegeljarasTitleDialog())
                {
                    eventArgs.Cancel = (dialog.ShowDialog(owner) != DialogResult.OK);
                    if (eventArgs.Cancel)
                        break;

                    selectedCegeljarasType = dialog.SelectedCegeljarasType;
                    // Title is overwritten on every pass, so it always matches the last chosen
                    // type.
                    eventArgs.Title = EnumHelper.GetDescriptionAttribute(selectedCegeljarasType);
                }
                switch (selectedCegeljarasType)
                {
                    case CegeljarasType.BEJEGYZESI_KERELEM:

                        using (CegeljarasBejegyzesiKerelemDialog bejegyzesiKerelemDialog = new CegeljarasBejegyzesiKerelemDialog())
                        {
                            isDocumentValid = (bejegyzesiKerelemDialog.ShowDialog(owner) == DialogResult.OK);
                            if (isDocumentValid)
                            {
                                // Example: a form whose enum value is 3 and whose description is
                                // "X" is stored as "3 - X".
                                eventArgs.MetaData.Add("Cégforma", new MetaDataValue { Value = ((int)bejegyzesiKerelemDialog.SelectedCegformaType).ToString() + " - " + EnumHelper.GetDescriptionAttribute(bejegyzesiKerelemDialog.SelectedCegformaType) });
                                eventArgs.MetaData.Add("Cégnév", new MetaDataValue { Value = bejegyzesiKerelemDialog.CegElnevezese });
                                eventArgs.MetaData.Add("Cégszékhely", new MetaDataValue { Value = bejegyzesiKerelemDialog.CegSzekhelye });
                            }
                        }
                        break;
                    // These four types share one details dialog and store the same three values.
                    case CegeljarasType.ISMETELT_BEJEGYZESI_KERELEM:
                    case CegeljarasType.VALTOZAS_BEJEGYZESI_KERELEM:
                    case CegeljarasType.EGYEB_BEADVANY:
                    case CegeljarasType.HIANYPOTLAS:
                        using (CegeljarasCegadatokCgtDialog cegeljarasCegadatokDialog = new CegeljarasCegadatokCgtDialog() )
                        {
                            isDocumentValid = (cegeljarasCegadatokDialog.ShowDialog(owner) == DialogResult.OK);
                            // Metadata is added once per call, because a confirmed dialog ends the
                            // loop.
                            if (isDocumentValid)
                            {
                                eventArgs.MetaData.Add("Cégjegyzékszám", new MetaDataValue { Value = cegeljarasCegadatokDialog.CegjegyzekszamDashed });
                                eventArgs.MetaData.Add("Cégnév", new MetaDataValue { Value = cegeljarasCegadatokDialog.CegElnevezese });
                                eventArgs.MetaData.Add("Cégszékhely", new MetaDataValue { Value = cegeljarasCegadatokDialog.CegSzekhelye });
                            }
                        }
                        break;
                    default:
                        // Other types need no extra details and finish right after the type
                        // choice.
                        isDocumentValid = true;
                        break;
                }
            } while (!isDocumentValid);
        }

        /// <summary>
        /// Létrehozza a séma nézetéhez kapcsolódó nézetet.
        /// </summary>
        /// <returns>A séma nézete.</returns>
        public ISchemaView CreateView(XSignSession session, ES3Dossier dossier, FileIconCache fileIconCache16x16,FileIconCache fileIconCache32x32)
        {
            // Each view gets the shared schema info together with the session, the dossier and
            // both icon caches.
            return new CegeljarasView(sDocumentSchema, session, dossier, fileIconCache16x16,fileIconCache32x32);
        }
        #endregion
    }
}

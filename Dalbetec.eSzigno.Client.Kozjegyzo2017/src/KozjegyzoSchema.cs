using System.Security;
using System.Windows.Forms;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eSzigno.Client.Kozjegyzo2017
{
    /// <summary>
    /// Közjegyzői akta séma: új aktánál az akta típusát (KozjegyzoType) kéri be, és a dosszié
    /// "Metadata" metaadatába dc:type elemként írja, ahonnan a KozjegyzoView a dokumentumcímek
    /// listáját választja.
    /// </summary>
    public class KozjegyzoSchema : IEFileSchema
    {
        private const string DC_NAMESPACE = "http://purl.org/dc/elements/1.1/";

        /// <summary>
        /// One shared instance; an opened dossier gets this view when its namespace equals this one.
        /// </summary>
        private static SchemaInfo sDocumentSchema = new SchemaInfo(
            // Title
            "Közjegyzői akta",
            // Description
            "e-akta közjegyzői sémával",
            // Namespace
            "http://www.e-kozjegyzo.hu/2017/kozjegyzoi_akta#",
            // Schema uri
            "http://www.e-kozjegyzo.hu/schema/2017/kozjegyzoi_akta.xsd",
            // Document type
            DocumentType.KOZJEGYZO);

        public SchemaInfo SchemaInfo
        {
            get { return sDocumentSchema; }
        }

        public void CreateDocument(IWin32Window owner, MetaDataEventArgs eventArgs)
        {
            using (DocTitleDialog<KozjegyzoType> dialog = new DocTitleDialog<KozjegyzoType>())
            {
                eventArgs.Cancel = (dialog.ShowDialog(owner) != DialogResult.OK);
                if (eventArgs.Cancel)
                {
                    return;
                }

                // The description is both the dossier title and the dc:type the view switches on.
                string type = EnumHelper.GetDescriptionAttribute(dialog.SelectedKozjegyzoType);
                eventArgs.Title = type;
                eventArgs.MetaData.Add("Metadata", new MetaDataValue
                {
                    Value = "<metadata xmlns:dc=\"" + DC_NAMESPACE + "\"><dc:type>" + SecurityElement.Escape(type) + "</dc:type></metadata>"
                });
            }
        }

        public ISchemaView CreateView(XSignSession session, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            return new KozjegyzoView(sDocumentSchema, session, dossier, fileIconCache16x16, fileIconCache32x32);
        }
    }
}

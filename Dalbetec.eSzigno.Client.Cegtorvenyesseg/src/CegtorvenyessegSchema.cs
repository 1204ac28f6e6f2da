using System.Windows.Forms;

using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// Cégtörvényességi akta séma: új aktánál a címet és a nem kötelező ügyszámot kéri be, a
    /// megnyitott aktát a CegtorvenyessegView jeleníti meg.
    /// </summary>
    public class CegtorvenyessegSchema : IEFileSchema
    {
        /// <summary>
        /// One shared instance; an opened dossier gets this view when its namespace equals this one.
        /// </summary>
        private static SchemaInfo sDocumentSchema = new SchemaInfo(
            // Title
            "Cégtörvényességi eljárás",
            // Description
            "e-akta cégtörvényességi sémával",
            // Namespace
            "http://www.e-cegjegyzek.hu/2007/cegtorvenyessegi_eljaras#",
            // Schema uri
            "http://www.e-cegjegyzek.hu/schema/2007/cegtorvenyessegi_eljaras.xsd",
            // Document type
            DocumentType.CEGTORVENYESSEG);

        public SchemaInfo SchemaInfo
        {
            get { return sDocumentSchema; }
        }

        public void CreateDocument(IWin32Window owner, MetaDataEventArgs eventArgs)
        {
            using (CegtorvenyessegTitleDialog dialog = new CegtorvenyessegTitleDialog())
            {
                eventArgs.Cancel = (dialog.ShowDialog(owner) != DialogResult.OK);
                if (eventArgs.Cancel)
                {
                    return;
                }

                eventArgs.Title = dialog.SelectedDossierTitle;
                // The case number is optional; when given it looks like "01-19-123456".
                if (dialog.CegtorvUgySzam.Length != 0)
                {
                    eventArgs.MetaData.Add("Ügyszám", new MetaDataValue { Value = dialog.CegtorvUgySzam });
                }
            }
        }

        public ISchemaView CreateView(XSignSession session, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            return new CegtorvenyessegView(sDocumentSchema, session, dossier, fileIconCache16x16, fileIconCache32x32);
        }
    }
}

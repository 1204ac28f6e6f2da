/*
 * Declares the company-information request schema and supplies the two steps the host needs for
 * it. CreateDocument asks for a company registration number before a new dossier is made.
 * CreateView builds the editing view for an open dossier. A single static SchemaInfo is shared by
 * every instance and passed into each view it creates.
 */
#region

using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

#endregion

namespace Dalbetec.eSzigno.Client.Ceginformacio
{
    public class CeginformacioSchema : IEFileSchema
    {
        /// <summary>
        /// Static and read-only in use: the same description object is returned by SchemaInfo and
        /// handed to every CeginformacioView.
        /// </summary>
        private static SchemaInfo sDocumentSchema = new SchemaInfo(
            // Title
            "Céginformáció kérés",
            // Description
            "e-akta céginformáció kéréses sémával",
            // Namespace
            "http://www.e-cegjegyzek.hu/2006/ceginformacio_keres#",
            // Schema uri
            "http://www.e-cegjegyzek.hu/schema/2006/ceginformacio_keres.xsd",
            // Document type
            DocumentType.CEGINFORMACIO);

        #region ISchema Members

        public SchemaInfo SchemaInfo
        {
            get { return sDocumentSchema; }
        }

        #endregion

        #region IEFileSchema Members

        public void CreateDocument(IWin32Window owner, MetaDataEventArgs eventArgs)
        {
            using (CeginformacioTitleDialog dialog = new CeginformacioTitleDialog())
            {
                // Any result other than OK, including closing the window, sets Cancel, and the
                // caller then skips creating the document.
                eventArgs.Cancel = (dialog.ShowDialog(owner) != DialogResult.OK);

                if (eventArgs.Cancel)
                {
                    return;
                }

                eventArgs.Title = "Céginformáció kérés a cégbíróságtól";

                // Read inside the using block, before the dialog is disposed; the value is always
                // 12 characters because the dialog only returns OK after its length check passes.
                eventArgs.MetaData.Add("Cégjegyzékszám", new MetaDataValue { Value = dialog.Cegjegyzekszam });
            }
        }

        public ISchemaView CreateView(XSignSession session, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            // Each call creates a new view, sharing this schema's info with the view while the
            // session, dossier and icon caches come from the caller.
            return new CeginformacioView(sDocumentSchema, session, dossier, fileIconCache16x16, fileIconCache32x32);
        }

        #endregion
    }
}

/*
 * Wraps a shared EFileView as the schema view for company-information dossiers. It limits which
 * files can be added, and it uses its own dialogs to name documents and edit metadata. Events from
 * the inner view are raised again with this control as the sender. Menu, toolbar, activation,
 * refresh and scanner insertion are all passed straight through to the inner view.
 */
#region

using System;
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
    public partial class CeginformacioView : UserControl, ISchemaView
    {
        #region Public events

        public event EventHandler ModelChangedEvent;
        public event EventHandler<FileChangeEventArgs> FileChangedEvent;
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        #endregion

        #region Constructors

        public CeginformacioView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the session, dossier and icon caches, which the designer leaves null. It then
        /// subscribes to the inner view's events and replaces the designer's generic file filter
        /// with the schema-specific one.
        /// </summary>
        public CeginformacioView(SchemaInfo schemaInfo, XSignSession xSignSession, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            InitializeComponent();

            // Set this fill
            this.Dock = DockStyle.Fill;

            eFileView1.FileIconCache16x16 = fileIconCache16x16;
            eFileView1.FileIconCache32x32 = fileIconCache32x32;

            eFileView1.Session = xSignSession;
            eFileView1.ES3Dossier = dossier;

            // Both metadata events share one handler, because dossier and document metadata are
            // edited with the same dialog.
            eFileView1.ModelChangedEvent += this.eFileView1_ModelChangedEvent;
            eFileView1.FileChangedEvent += this.eFileView1_FileChangedEvent;
            eFileView1.AcknowledgementCreateEvent += this.eFileView1_AcknowledgementCreateEvent;
            eFileView1.RenamingDocument += this.eFileView1_RenamingDocument;
            eFileView1.InsertingDoc += this.eFileView1_InsertingDoc;
            eFileView1.EditingDocumentMetaData += this.eFileView1_EditMetaDataEvent;
            eFileView1.EditingDossierMetaData += this.eFileView1_EditMetaDataEvent;

            // The Title comes from the SchemaInfo, so the schema name and filter label follow
            // whatever title the schema declares.
            eFileView1.SchemaName = schemaInfo.Title + " séma";
            eFileView1.AllowedDocumentFileFilters = schemaInfo.Title + " fájlok (.txt, .xml, .pdf, .es3, .nldossier, .dossier, .dosszie, .x132)|*.txt;*.xml;*.pdf;*.es3; *.nldossier; *.dossier; *.dosszie; *.x132";
            // The list repeats the extensions named in the filter string above, so a change to one
            // should be made to the other as well.
            eFileView1.AllowedDocumentExtensions = new string[] { ".txt", ".xml", ".pdf", ".es3", ".nldossier", ".dossier", ".dosszie", ".x132" };
            // Overrides the designer's value of true, so only one file can be chosen at a time.
            eFileView1.IsMultiSelectFiles = false;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Passes the original event args through unchanged, with only the sender replaced.
        /// </summary>
        private void eFileView1_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
        {
            if (AcknowledgementCreateEvent != null)
            {
                this.AcknowledgementCreateEvent(this, e);
            }
        }

        private void eFileView1_EditMetaDataEvent(object sender, MetaDataEventArgs e)
        {
            using (DossierMetaDataDialog eFileMetaDataDialog = new DossierMetaDataDialog(e.Type))
            {
                eFileMetaDataDialog.Title = e.Title;
                // The title is read-only, so users can change metadata here but not the title.
                eFileMetaDataDialog.TitleReadOnly = true;
                eFileMetaDataDialog.Metadata = e.MetaData;
                eFileMetaDataDialog.ReadOnly = e.ReadOnly;
                eFileMetaDataDialog.ObjectID = e.ObjectID;

                // The owner is looked up by form name among the open forms. Any result other than
                // OK cancels the edit, leaving e.Title untouched.
                if (eFileMetaDataDialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    e.Cancel = true;
                    return;
                }
                e.Title = eFileMetaDataDialog.Title;
            }
        }

        private void eFileView1_RenamingDocument(object sender, RenameDocumentEventArgs e)
        {
            // Renaming is limited to the fixed titles offered by CeginformacioDocumentDialog. Any
            // other result sets Cancel.
            using (CeginformacioDocumentDialog dialog = new CeginformacioDocumentDialog())
            {
                e.Cancel = (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK);

                if (e.Cancel == false)
                {
                    e.Title = dialog.SelectedDocumentTitle;
                }
            }
        }

        private void eFileView1_InsertingDoc(object sender, InsertDocumentEventArgs e)
        {
            // Inserting uses the same title choice as renaming, so every inserted document gets
            // one of the listed titles.
            using (CeginformacioDocumentDialog dialog = new CeginformacioDocumentDialog())
            {
                e.Cancel = (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK);

                if (e.Cancel == false)
                {
                    e.Title = dialog.SelectedDocumentTitle;
                }
            }
        }

        public void RefreshView()
        {
            eFileView1.RefreshView();
        }

        private void eFileView1_ModelChangedEvent(object sender, EventArgs e)
        {
            this.OnModelChanged();
        }

        private void eFileView1_FileChangedEvent(object sender, FileChangeEventArgs e)
        {
            if (FileChangedEvent != null)
            {
                this.FileChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Protected, so a subclass can raise ModelChangedEvent; subscribers always receive
        /// EventArgs.Empty.
        /// </summary>
        protected void OnModelChanged()
        {
            if (ModelChangedEvent != null)
            {
                this.ModelChangedEvent(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ISchemaView Members

        /// <summary>
        /// Returns the control itself, for the host to place in its layout.
        /// </summary>
        public Control ThisControl
        {
            get { return this; }
        }

        public MenuStrip Menu
        {
            // Menu and ToolStrip return the inner view's own instances.
            get { return eFileView1.Menu; }
        }

        public ToolStrip ToolStrip
        {
            get { return eFileView1.ToolStrip; }
        }

        public void Activate()
        {
            eFileView1.Activate();
        }

        public void InsertDocFromScanner(string path)
        {
            eFileView1.InsertDocFromScanner(path);
        }

        #endregion
    }
}

/*
 * Wraps an EFileView that fills the control and fits it to this schema. The full constructor hands
 * it the session, dossier and icon caches, limits inserts to single files of eight extensions, and
 * subscribes to its events. Model, file and acknowledgement events are re-raised with this view as
 * sender. Renaming and inserting a document ask for a title through CegtorvenyessegDocTitle, and
 * metadata editing opens DossierMetaDataDialog. Menu, toolbar, refresh, activation and scanner
 * insertion pass straight to the inner view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Sdk.Commons;

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// Cégtörvényességi akta fájlok megjelenítésére és szerkeztésére szolgáló UserControl.
    /// </summary>
    public partial class CegtorvenyessegView : UserControl, ISchemaView
    {
            
        /// <summary>
        /// Cegtorveny nézet létrehozása.
        /// </summary>
        public CegtorvenyessegView()
        {
            // Leaves eFileView1 with its designer defaults: no session, dossier or icon caches,
            // multi-select on, and none of the event handlers below subscribed.
            this.InitializeComponent();           
        }

        /// <summary>
        /// ModelChangedEvent, nézet megváltoztán kiváltott esemény.
        /// </summary>
        public event EventHandler ModelChangedEvent;

        /// <summary>
        /// FileChangedEvent, fájl hozzáadásakor, kivételekor, eltávolításakor kiváltott esemény.
        /// </summary>
        public event EventHandler<FileChangeEventArgs> FileChangedEvent;
        /// <summary>
        /// Raised with the inner view's own arguments when eFileView1 raises its acknowledgement
        /// event.
        /// </summary>
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;
        /// <summary>
        /// e-Szignó ES3 Schema nézet létrehozása.
        /// </summary>
        /// <param name="schemaInfo">SchemaInfo</param>
        /// <param name="xSignSession">XSignSession</param>
        /// <param name="dossier">ES3Dossier</param>
        /// <param name="fileIconCache16x16">FileIconCache 16x16+Small</param>
        /// <param name="fileIconCache32x32">FileIconCache 32x32+(48x48)+Large</param>
        public CegtorvenyessegView(SchemaInfo schemaInfo,
            XSignSession xSignSession,
            ES3Dossier dossier,
            FileIconCache fileIconCache16x16,
            FileIconCache fileIconCache32x32)
        {
            this.InitializeComponent();
            Dock = DockStyle.Fill;
            this.eFileView1.FileIconCache16x16 = fileIconCache16x16;
            this.eFileView1.FileIconCache32x32 = fileIconCache32x32;
            this.eFileView1.Session = xSignSession;
            this.eFileView1.ES3Dossier = dossier;
            // Without these subscriptions the handlers below never run.
            this.eFileView1.ModelChangedEvent
                += new EventHandler(eFileView1_ModelChangedEvent);
            this.eFileView1.FileChangedEvent 
                += new EventHandler<FileChangeEventArgs>(eFileView1_FileChangedEvent);
            this.eFileView1.AcknowledgementCreateEvent
                += new EventHandler<AcknowledgementCreateEventArgs>(eFileView1_AcknowledgementCreateEvent);
            this.eFileView1.RenamingDocument += eFileView1_RenamingDocument;
            this.eFileView1.InsertingDoc += eFileView1_InsertingDoc;
            // One handler serves both document and dossier metadata; e.Type is passed to the
            // dialog, which is how the two cases differ here.
            this.eFileView1.EditingDocumentMetaData += eFileView1_EditMetaDataEvent;
            this.eFileView1.EditingDossierMetaData += eFileView1_EditMetaDataEvent;
            // A schema titled "Minta" gives "Minta séma"; the file filter below is built from the
            // title the same way.
            this.eFileView1.SchemaName = schemaInfo.Title + " séma";
            this.eFileView1.AllowedDocumentFileFilters = schemaInfo.Title + " fájlok (.txt, .xml, .pdf, .es3, .nldossier, .dossier, .dosszie, .x132)|*.txt;*.xml;*.pdf;*.es3; *.nldossier; *.dossier; *.dosszie; *.x132";
            // The same eight extensions as the filter, each written with a leading dot, the form
            // Path.GetExtension returns.
            this.eFileView1.AllowedDocumentExtensions = new string[] { ".txt", ".xml", ".pdf", ".es3" , ".nldossier", ".dossier", ".dosszie", ".x132"};
            // Unlike the designer default, only one file can be chosen at a time.
            this.eFileView1.IsMultiSelectFiles = false;
        }

        private void eFileView1_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
        {
            // Re-raised with this view as sender, so subscribers see the schema view rather than
            // eFileView1; the null check skips raising when nobody is subscribed.
            if (AcknowledgementCreateEvent != null)
                AcknowledgementCreateEvent(this, e);
        }

        void eFileView1_EditMetaDataEvent(object sender, MetaDataEventArgs e)
        {
            // The dialog's owner is looked up among the open forms by the name "MainForm".
            using (DossierMetaDataDialog dlg  = new DossierMetaDataDialog(e.Type))
            {
                dlg.Title = e.Title;
                dlg.TitleReadOnly = true;
                dlg.Metadata = e.MetaData;
                dlg.ReadOnly = e.ReadOnly;
                dlg.ObjectID = e.ObjectID;
                // Only OK copies the title back into the event args; any other result sets
                // e.Cancel instead.
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    e.Title = dlg.Title;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        void eFileView1_RenamingDocument(object sender, RenameDocumentEventArgs e)
        {
            using (CegtorvenyessegDocTitle dlg = new CegtorvenyessegDocTitle())
            {
                // Any result other than OK cancels, and the title is only set when the user
                // confirmed.
                e.Cancel = dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK;
                if (!e.Cancel)
                {
                    // The chosen enum value becomes the title text through
                    // EnumHelper.GetDescriptionAttribute.
                    e.Title = EnumHelper.GetDescriptionAttribute(dlg.SelectedCegtorvDocTitle);
                }
            }
        }

        void eFileView1_InsertingDoc(object sender, InsertDocumentEventArgs e)
        {
            using (CegtorvenyessegDocTitle dlg = new CegtorvenyessegDocTitle())
            {
                e.Cancel = dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK;
                if (!e.Cancel)
                {
                    e.Title = EnumHelper.GetDescriptionAttribute(dlg.SelectedCegtorvDocTitle);
                }
                // Compares the enum member name with "URLAP", and the extension case-sensitively,
                // so "form.XML" yields ".XML", which differs from ".xml" and also triggers the
                // prompt.
                if (dlg.SelectedCegtorvDocTitle.ToString() == "URLAP" && Path.GetExtension(e.DocumentPath) != ".xml")
                {
                    if (MessageBox.Show(Application.OpenForms["MainForm"], "A beillesztendő dokumentum fájlkiterjesztés nem xml." +
                        "Kívánja folytatni a beillesztést?", dlg.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                    {
                        // No cancels the insert; Yes leaves e.Cancel as the title dialog set it.
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// RefreshView, a nézet frissítése.
        /// </summary>
        public void RefreshView()
        {
            eFileView1.RefreshView();
        }

        private void eFileView1_ModelChangedEvent(object sender, EventArgs e)
        {
            // Routed through OnModelChanged so a derived class raises the event the same way.
            this.OnModelChanged();
        }

        private void eFileView1_FileChangedEvent(object sender, FileChangeEventArgs e)
        {
            if (FileChangedEvent != null)
                FileChangedEvent(this, e);
        }

        /// <summary>
        /// OnModelChanged, nézet megváltozásakor kiváltott esemény publikálása.
        /// </summary>
        protected void OnModelChanged()
        {
            // The sender is this view and the args are always empty.
            if (ModelChangedEvent != null)
                ModelChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// ThisControl, a nézet SchemaView osztála.
        /// </summary>
        public System.Windows.Forms.Control ThisControl
        {
            get { return this; }
        }

        public MenuStrip Menu
        {
            // Menu and toolbar come from eFileView1, the only child control of this view.
            get { return this.eFileView1.Menu; }
        }

        public ToolStrip ToolStrip
        {
            get { return this.eFileView1.ToolStrip; }
        }

        /// <summary>
        /// Nézet aktiválása.
        /// </summary>
        public void Activate()
        {
            // Forwarded unchanged to the inner view, as InsertDocFromScanner is below.
            this.eFileView1.Activate();
        }

        public void InsertDocFromScanner(string path)
        {
            this.eFileView1.InsertDocFromScanner(path);
        }

    }
}

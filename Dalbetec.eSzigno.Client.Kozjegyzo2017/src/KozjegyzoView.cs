/*
 * Hosts a shared EFileView inside a UserControl that acts as an ISchemaView, and limits the files
 * it accepts to PDF. The argument-taking constructor hands the session, dossier and icon caches to
 * the inner view, subscribes to its events and hides the mobile-signing entries; its Menu and
 * ToolStrip are then exposed to the host unchanged. Model, file-change and acknowledgement events
 * are re-raised with this control as sender. Renaming and inserting a document read the dossier's
 * dc:type metadata to choose a title dialog, and the Description text of the chosen enum value
 * becomes the document title.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Dalbetec.XSign4Net;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.Kozjegyzo2017
{
    #region Enums
    /// <summary>
    /// The Description texts here are the same strings the rename and insert handlers compare
    /// against the dossier's dc:type value. Changing one without the other sends that dossier type
    /// to the default branch, where no title dialog is shown.
    /// </summary>
    public enum KozjegyzoType
    {
        [System.ComponentModel.Description("Nemperes eljárás")] NEMPERES_ELJARAS,
        [System.ComponentModel.Description("Közjegyzői okirat")] KOZJEGYZOI_OKIRAT,
        [System.ComponentModel.Description("Jegyzőkönyvi tanusítvány")] JEGYZOKONYVI_TANUSITVANY,
        [System.ComponentModel.Description("Záradéki tanusítvány")] ZARADEKI_TANUSITVANY
    }

    /// <summary>
    /// Used as the type argument of DocTitleDialog when dc:type is "Jegyzőkönyvi tanusítvány". The
    /// Description text of the selected value is what the handlers write as the document title, so
    /// editing a description changes the stored titles.
    /// </summary>
    public enum JegyzokonyviTanusitvanyForm
    {
        [System.ComponentModel.Description("Adattárolásra alkalmas eszköz tartalmának tanúsítása")] ADATTAROLASRA_ALKALMAS_ESZKOZ_TARTALMANAK_TANUSITASA = 1,
        [System.ComponentModel.Description("Adattárolásra alkalmas eszköz vagy internet tartalmának tanúsítása")] ADATTAROLASRA_ALKALMAS_ESZKOZ_VAGY_INTERNET_TARTALMANAK_TANUSITASA = 2,
        [System.ComponentModel.Description("Egyéb")] EGYEB = 3,
        [System.ComponentModel.Description("Életbenlét tanúsítása")] ELETBENLET_TANUSITASA = 4,
        [System.ComponentModel.Description("Felmondás tanúsítása")] FELMONDAS_TANUSITASA = 5,
        [System.ComponentModel.Description("Jegyzőkönyv nyilatkozat vagy értesítés közléséről (felmondásról)")] JEGYZOKONYV_NYILATKOZAT_VAGY_ÉRTÉKESITÉS_KOZLESEROL = 6,
        [System.ComponentModel.Description("Jegyzőkönyv okirat határozatlan idejű letétbe vételéről és visszaadásáról")] JEGYZOKONYV_OKIRAT_HATAROZATLAN_IDEJU_LETETBE_VETELEROL_ES_VISSZADASAROL = 7,
        [System.ComponentModel.Description("Jegyzőkönyv okirat határozott idejű letétbe vételéről és visszaadásáról")] JEGYZOKONYV_OKIRAT_HATAROZOTT_IDEJU_LETETBE_VETELEROL_ES_VISSZADASAROL = 8,
        [System.ComponentModel.Description("Jegyzőkönyv okirat letétbe vételéről és visszaadásáról")] JEGYZOKONYV_OKIRAT_LETETBE_VETELEROL_ES_VISSZADASAROL = 9,
        [System.ComponentModel.Description("Jegyzőkönyv végrendelet letétbe vételéről és visszaadásáról")] JEGYZOKONYV_VEGRENDELET_LETETBE_VETELEROL_ES_VISSZAADASAROL = 10,
        [System.ComponentModel.Description("Pályázatbontás")] PALYAZATBONTAS = 11,
        [System.ComponentModel.Description("Peren kívüli eskü tanúsítása")] PEREN_KIVULI_ESKU_TANUSITASA = 12,
        [System.ComponentModel.Description("Ténytanúsítás a Hbnytv. alapján")] TENYTANUSITAS_A_HBNYTV_ALAPJAN = 13,
        [System.ComponentModel.Description("Ténytanúsítás értékpapír fizikai megsemmisítéséről")] TENYTANUSITAS_ERTEKPAPIR_FIZIKAI_MEGSEMMISITESEROL = 14,
        [System.ComponentModel.Description("Ténytanúsítás közbeszerzési törvény alapján")] TENYTANUSITAS_KOZBESZERZESI_TORVENY_ALAPJAN = 15,
        [System.ComponentModel.Description("Ténytanúsítás közraktári törvény alapján")] TENYTANUSITAS_KOZRAKTARI_TORVENY_ALAPJAN = 16,
        [System.ComponentModel.Description("Ténytanúsítás sorsolásról")] TENYTANUSITAS_SORSOLASROL = 17,
        [System.ComponentModel.Description("Ténytanúsítás tanácskozásról, határozatról")] TENYTANUSITAS_TANACSKOZASROL_HATAROZATROL = 18,
        [System.ComponentModel.Description("Ténytanúsítás üzletrész árverésről")] TENYTANUSITAS_UZLETRESZ_ARVERESROL = 19,
        [System.ComponentModel.Description("Ténytanúsítása árverésről")] TENYTANUSITASA_ARVERESROL = 20,
        [System.ComponentModel.Description("Váltó- vagy csekkóvás")] VALTO_VAGY_CSEKKOVAS = 21,
        [System.ComponentModel.Description("Végrendelet letétbe vétele")] VEGRENDELET_LETETBE_VETELE = 22
    }
    #endregion
    public partial class KozjegyzoView : UserControl, ISchemaView
    {
        /// <summary>
        /// Set only by the argument-taking constructor and read by GetDossiersMetaData. With the
        /// parameterless constructor it stays null.
        /// </summary>
        ES3Dossier mDossier;

        /// <summary>
        /// Leaves the inner view with its designer defaults (null session and dossier) and attaches
        /// no handlers, so none of this control's events are raised.
        /// </summary>
        public KozjegyzoView()
        {
            InitializeComponent();
        }

        #region Events
        /// <summary>
        /// Ez a belső control hívja, hogy jelezze, hogy a modell állapota 
        /// megváltozott. 
        /// </summary>
        public event EventHandler ModelChangedEvent;

        /// <summary>
        /// Ez a belső control hívja, hogy jelezze, hogy valamely szerkezetarészen
        /// történt változtatás.
        /// </summary>
        public event EventHandler<FileChangeEventArgs> FileChangedEvent;


        /// <summary>
        /// Ez a belső control hívja, hogy jelezze, hogy igazolást kell kiállítani
        /// </summary>
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;
        #endregion
 
        public KozjegyzoView(SchemaInfo schemaInfo, XSignSession xSignSession, ES3Dossier dossier,
            FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            InitializeComponent();

            this.Dock = DockStyle.Fill;
            this.eFileView1.FileIconCache16x16 = fileIconCache16x16;
            this.eFileView1.FileIconCache32x32 = fileIconCache32x32;
            this.eFileView1.Session = xSignSession;
            this.eFileView1.ES3Dossier = dossier;
            mDossier = dossier;

            eFileView1.ModelChangedEvent += new EventHandler(eFileView1_ModelChangedEvent);
            eFileView1.FileChangedEvent += new EventHandler<FileChangeEventArgs>(eFileView1_FileChangedEvent);
            eFileView1.AcknowledgementCreateEvent += new EventHandler<AcknowledgementCreateEventArgs>(eFileView1_AcknowledgementCreateEvent);
            eFileView1.RenamingDocument += new EventHandler<RenameDocumentEventArgs>(eFileView1_RenamingDocument);
            eFileView1.InsertingDoc += new EventHandler<InsertDocumentEventArgs>(eFileView1_InsertingDoc);
            eFileView1.EditingDocumentMetaData += new EventHandler<MetaDataEventArgs>(eFileView1_EditMetaDataEvent);
            eFileView1.EditingDossierMetaData += new EventHandler<MetaDataEventArgs>(eFileView1_EditMetaDataEvent);
            // With a schema title of "X", the view shows "X séma" and the file dialog filter
            // becomes "X fájlok (.pdf)|*.pdf;".
            this.eFileView1.SchemaName = schemaInfo.Title + " séma";
            this.eFileView1.AllowedDocumentFileFilters = schemaInfo.Title + " fájlok (.pdf)|*.pdf;";
            // Together with the filter above, this limits insertable documents to the .pdf
            // extension.
            this.eFileView1.AllowedDocumentExtensions = new string[1] { ".pdf" };

            // Runs after InitializeComponent and the property setup, so the inner view's menu and
            // toolbar already exist when items are removed from them.
            RemoveMobieSignature();

        }

        /// <summary>
        /// A menükből eltávolítja a mobilos aláírás gombot
        /// </summary>
        private void RemoveMobieSignature()
        {

            // Eltávolítjuk onnan a mobilos aláírás gombot
            ToolStrip.Items.RemoveByKey("tsbtnMobileSign");
            // Searching with searchAllChildren set to true also finds entries nested in drop-down
            // menus. The entry is hidden only when exactly one match is found, so zero or
            // duplicate matches leave the menu unchanged. Setting Available to false hides the
            // entry and removes it from the layout.
            var items = Menu.Items.Find("tsmiMobile", true);

            if (items.Length == 1)
            {
                items[0].Available = false;
            }


        }

        #region EFileView
        private void eFileView1_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
        {
            // Re-raises the inner view's request with this control as sender. The null check skips
            // the call when nobody has subscribed.
            if (AcknowledgementCreateEvent != null)
            {
                AcknowledgementCreateEvent(this, e);
            }
        }
        /// <summary>
        /// Opens a dialog for editing dossier or document metadata
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eFileView1_EditMetaDataEvent(object sender, MetaDataEventArgs e)
        {
            // The using block disposes the dialog after it closes. e.Type selects dossier or
            // document mode.
            using (DossierMetaDataDialog metaDataDialog = new DossierMetaDataDialog(e.Type))
            {
                metaDataDialog.Title = e.Title;
                metaDataDialog.Metadata = e.MetaData;
                metaDataDialog.ReadOnly = e.ReadOnly;
                metaDataDialog.ObjectID = e.ObjectID;

                // The owner is looked up by form name among the open forms. Any result other than
                // OK cancels the edit.
                if (metaDataDialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Only the title is copied back into e here; e.MetaData is not reassigned by
                    // this handler.
                    e.Title = metaDataDialog.Title;
                }
            }
        }
        private void eFileView1_RenamingDocument(object sender, RenameDocumentEventArgs e)
        {


            // A missing or unreadable dc:type comes back as a single space, which matches no case.
            // The rename then goes ahead with no dialog and with its title unchanged.
            string MetaDataSchemaName = GetDossiersMetaData("dc:type");
            switch (MetaDataSchemaName)
            {
                case "Nemperes eljárás":

                    using (DocTitleDialog<NemperesEljarasForm> titleDialog = new DocTitleDialog<NemperesEljarasForm>())
                    {

                        // The dialog is put into renaming mode.
                        titleDialog.mRenaming = true;

                        if (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                        {

                            // e.Title is replaced only on OK. On any other result e.Cancel is not
                            // set, so the rename proceeds with whatever title e already carried.
                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }

                    }

                    break;

                case "Közjegyzői okirat":
                    using (DocTitleDialog<KozjegyzoiOkiratForm> titleDialog = new DocTitleDialog<KozjegyzoiOkiratForm>())
                    {
                        titleDialog.mRenaming = true;

                        if (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;

                case "Jegyzőkönyvi tanusítvány":
                    using (DocTitleDialog<JegyzokonyviTanusitvanyForm> titleDialog = new DocTitleDialog<JegyzokonyviTanusitvanyForm>())
                    {
                        titleDialog.mRenaming = true;

                        if (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;
                case "Záradéki tanusítvány":
                    using (DocTitleDialog<ZaradekiTanusitvanyForm> titleDialog = new DocTitleDialog<ZaradekiTanusitvanyForm>())
                    {

                        titleDialog.mRenaming = true;

                        if (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;
                default:

                    break;
            }
        }


        /// <summary>
        /// Lekérdezi a Dossiér metaadataiból a paraméterként átadott tag-hez tartozó értéket
        /// </summary>
        /// <param name="TagName"></param>
        /// <returns></returns>
        private string GetDossiersMetaData(string TagName)
        {
            // Parses the dossier's "Metadata" value as XML and returns the text of the first
            // element with the given name.
            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the metadata XML are not
            // fetched while parsing.
            xd.XmlResolver = null;
            MetaDataValue md = null;

            // A dossier with no "Metadata" entry leaves md null, the document stays empty, and the
            // lookup below finds nothing.
            mDossier.MetaData.TryGetValue("Metadata", out md);

            if (md != null)
            {
                // LoadXml throws XmlException on malformed metadata, and that exception reaches
                // the rename or insert handler.
                xd.LoadXml(md.Value);
            }



            // GetElementsByTagName compares against the qualified name as written, so "dc:type"
            // matches only elements that use the "dc" prefix, not the same namespace under another
            // prefix.
            var typeList = xd.GetElementsByTagName(TagName);
            // Only the first matching element is used, and only when it has children.
            if (typeList.Count > 0
                && typeList[0].HasChildNodes)
            {
                // For <dc:type>Közjegyzői okirat</dc:type> the first child is a text node, so this
                // returns "Közjegyzői okirat". If the first child is an element instead, its Value
                // is null.
                return typeList[0].FirstChild.Value;
            }

            // A single space rather than an empty string marks a missing value, and it falls to
            // the callers' default branch.
            return " ";
        }

        private void eFileView1_InsertingDoc(object sender, InsertDocumentEventArgs e)
        {

            // Every switch branch assigns this variable, which the final line needs in order to
            // decide cancellation.
            bool DialogResultIsOK;

            string MetaDataSchemaName = GetDossiersMetaData("dc:type");
            switch (MetaDataSchemaName)
            {
                case "Nemperes eljárás":

                    using (DocTitleDialog<NemperesEljarasForm> titleDialog = new DocTitleDialog<NemperesEljarasForm>())
                    {
                        // The insert dialogs are also opened in renaming mode, the same as in the
                        // rename handler.
                        titleDialog.mRenaming = true;

                        DialogResultIsOK = (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK);

                        if (DialogResultIsOK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }

                    }

                    break;

                case "Közjegyzői okirat":
                    using (DocTitleDialog<KozjegyzoiOkiratForm> titleDialog = new DocTitleDialog<KozjegyzoiOkiratForm>())
                    {
                        titleDialog.mRenaming = true;

                        DialogResultIsOK = (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK);

                        if (DialogResultIsOK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;

                case "Jegyzőkönyvi tanusítvány":
                    using (DocTitleDialog<JegyzokonyviTanusitvanyForm> titleDialog = new DocTitleDialog<JegyzokonyviTanusitvanyForm>())
                    {
                        titleDialog.mRenaming = true;

                        DialogResultIsOK = (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK);

                        if (DialogResultIsOK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;
                case "Záradéki tanusítvány":
                    using (DocTitleDialog<ZaradekiTanusitvanyForm> titleDialog = new DocTitleDialog<ZaradekiTanusitvanyForm>())
                    {

                        titleDialog.mRenaming = true;

                        DialogResultIsOK = (titleDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK);

                        if (DialogResultIsOK)
                        {

                            e.Title = EnumHelper.GetDescriptionAttribute(titleDialog.SelectedKozjegyzoType);
                        }
                    }
                    break;
                default:
                    // Dossiers of any other type insert the document without asking for a title.
                    DialogResultIsOK = true;
                    break;
            }

            // Unlike renaming, an insert is cancelled when the title dialog is not confirmed with
            // OK.
            e.Cancel = !DialogResultIsOK;
        }

        /// <summary>
        /// ISchemaView.RefreshView() implemenetációja.
        /// A stafa CONTENT részében levő file-lista frissítésre kerül.
        /// Az ISchemaView interfészen keresztül hívható a külső frissítés,
        /// például ha egy új ES3Dossier példány kerül beállításra.
        /// </summary>
        public void RefreshView()
        {
            // Delegates to the inner view, which reloads its file list from the dossier it already
            // holds.
            eFileView1.RefreshView();
        }

        private void eFileView1_ModelChangedEvent(object sender, EventArgs e)
        {
            // Re-raises the inner view's model change as this control's ModelChangedEvent.
            this.OnModelChanged();
        }
        private void eFileView1_FileChangedEvent(object sender, FileChangeEventArgs e)
        {
            // Passes the inner view's file-change arguments through unchanged, with this control
            // as sender.
            if (FileChangedEvent != null)
            {
                FileChangedEvent(this, e);
            }
        }
        #endregion
        /// <summary>
        /// Raises ModelChangedEvent with this control as sender and empty arguments. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        protected void OnModelChanged()
        {
            if (ModelChangedEvent != null)
            {
                ModelChangedEvent(this, EventArgs.Empty);
            }
        }
        #region ISchemaView Members

        /// <summary>
        /// Lets the host embed this control through the ISchemaView interface.
        /// </summary>
        public System.Windows.Forms.Control ThisControl
        {
            get { return this; }
        }

        /// <summary>
        /// The inner view's own menu, already stripped of the mobile-signing entry by the
        /// constructor, is handed to the host.
        /// </summary>
        public MenuStrip Menu
        {
            get { return eFileView1.Menu; }
        }

        /// <summary>
        /// The inner view's toolbar, without the mobile-signing button removed in the constructor.
        /// </summary>
        public ToolStrip ToolStrip
        {
            get
            {
                return this.eFileView1.ToolStrip;
            }
        }

        #endregion

        /// <summary>
        /// Activation is passed straight to the inner view.
        /// </summary>
        public void Activate()
        {
            this.eFileView1.Activate();
        }

        /// <summary>
        /// The scanned file's path is passed to the inner view, which handles the insertion.
        /// </summary>
        public void InsertDocFromScanner(string path)
        {
            eFileView1.InsertDocFromScanner(path);
        }
    }
}

/*
 * A user control hosts an EFileView set up for company registration filings and supplies the
 * dialogs and checks that the embedded view asks for through its events. The full constructor
 * subscribes the handlers. When a document is inserted or renamed, metadata is edited, signature
 * properties are loaded or saved, or sending is prepared, a handler shows a modal dialog owned by
 * the open form named MainForm. It then writes the result back into the event args, or sets Cancel
 * to stop the operation. Model, file and acknowledgement events from the inner view are raised
 * again with this control as sender. The schema path fields and the last validation result are
 * shared between IsFormAppropriate and the insert handler that reports its errors.
 */
using System;
using System.Windows.Forms;
using EFileView = Dalbetec.eSzigno.Client.Shared.EFile.EFileView;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.eSzigno.Client.Cegeljaras;
using System.Text.RegularExpressions;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using log4net;
using System.Reflection;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared;
using System.IO;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.CegeljarasNs
{
    public partial class CegeljarasView : UserControl, Shared.Schemas.ISchemaView
    {
		/// <summary>
		/// Used only to log the exception when validating an inserted request form fails.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised through OnModelChanged whenever the embedded view reports a model change.
        /// </summary>
        public event EventHandler ModelChangedEvent;
        public event EventHandler<FileChangeEventArgs> FileChangedEvent;
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        /// <summary>
        /// The label strings of two custom signature comment types. SavingSignProperties matches
        /// comment types by this exact text, so changing a label also changes which setting it is
        /// saved to.
        /// </summary>
        public const string CTT_HITELESITESI_ZARADEK = "Hitelesítési záradék";
        public const string CTT_HITELESITESI_ZARADEK_DEFAULT = "Az eredeti papírlalpú dokumentummal megegyező.\r\n 451/2016. (XII. 19.) Korm. rendelet";
        public const string CTT_NEM_BEJEGYZETT_IRAT = "Nem bejegyzett irat";
        public const string CTT_NEM_BEJEGYZETT_IRAT_DEFAULT = "Ezen okirat alapján a cégjegyzékbe bejegyzés nem történt.";
        private readonly string downloadedSchemaName = "cegnyomtatvany";
        /// <summary>
        /// Result of the last schema validation. IsFormAppropriate resets it to valid with no error
        /// list before checking, so the list is null when the failure is the extension check.
        /// </summary>
        private SchemaErrors schemaIsValid;
        private string mSchemaDirPath = null;
        private string mSchemaTxtPath = null;

        // Receiver types
        private readonly string[] ReceiverTypes = new string[] { "Változás bejegyzési kérelem", "Ismételt bejegyzési kérelem", "Egyéb beadvány", "Hiánypótlás" };

        // Receiver addresses belonging to receivernumbers
        private KeyValuePair<int, string>[] mailAddresses = new KeyValuePair<int, string>[] {
                new KeyValuePair<int, string>(1, "fovaros@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(13, "pest@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(2, "baranya@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(3, "bacs@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(4, "bekes@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(5, "borsod@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(6, "csongrad@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(7, "fejer@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(8, "gyor@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(9, "hajdu@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(10, "heves@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(11, "komarom@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(12, "nograd@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(14, "somogy@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(15, "szabolcs@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(16, "szolnok@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(17, "tolna@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(18, "vas@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(19, "veszprem@iroda.e-cegjegyzek.hu"),
                new KeyValuePair<int, string>(20, "zala@iroda.e-cegjegyzek.hu"),
        };

        /// <summary>
        /// Parameterless constructor. It only builds the controls and the schema paths, subscribes
        /// no handlers and gives the inner view no session or dossier.
        /// </summary>
        public CegeljarasView()
        {
            InitializeComponent();
            // For a work directory of C:\w this yields C:\w\schemas\cegnyomtatvany, and the next
            // line gives C:\w\schemas\cegnyomtatvany\cegnyomtatvany.txt.
            mSchemaDirPath = Shared.Folders.WorkDirectory.FullName + "\\schemas\\" + downloadedSchemaName;
            mSchemaTxtPath = mSchemaDirPath + "\\" + downloadedSchemaName + ".txt";
        }

        /// <summary>
        /// Working constructor. It hands the session, dossier and icon caches to the embedded view
        /// and subscribes every handler of this class, so the view only behaves as a filing editor
        /// when built this way.
        /// </summary>
        public CegeljarasView(SchemaInfo schemaInfo, XSignSession xSignSession, ES3Dossier dossier, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;

            eFileView1.FileIconCache16x16 = fileIconCache16x16;
            eFileView1.FileIconCache32x32 = fileIconCache32x32;
            eFileView1.Session = xSignSession;
            eFileView1.ES3Dossier = dossier;
            eFileView1.ModelChangedEvent += eFileView1_ModelChangedEvent;
            eFileView1.FileChangedEvent += eFileView1_FileChangedEvent;
            eFileView1.LoadingSignProperties += eFileView1_LoadingSignProperties;
            eFileView1.SavingSignProperties += eFileView1_SavingSignProperties;
            eFileView1.AcknowledgementCreateEvent += eFileView1_AcknowledgementCreateEvent;
            eFileView1.RenamingDocument += eFileView1_RenamingDocument;
            eFileView1.InsertingDoc += eFileView1_InsertingDoc;
            // Document and dossier metadata editing share one handler, and MetaDataEventArgs.Type
            // tells the dialog which kind it is.
            eFileView1.EditingDocumentMetaData += eFileView1_EditMetaDataEvent;
            eFileView1.EditingDossierMetaData += eFileView1_EditMetaDataEvent;

            // The schema title is reused both as the schema name shown by the view and as the
            // label of the file dialog filter.
            eFileView1.SchemaName = schemaInfo.Title + " séma";
            eFileView1.AllowedDocumentFileFilters = schemaInfo.Title + " fájlok (.txt, .xml, .pdf, .es3, .nldossier, .dossier, .dosszie, .x132, .asic, .asice, .asics)|*.txt;*.xml;*.pdf;*.es3; *.nldossier; *.dossier; *.dosszie; *.x132; *.asic; *.asice; *asics";
            // This list holds the same eleven extensions as the filter above.
            eFileView1.AllowedDocumentExtensions = new string[] { ".txt", ".xml", ".pdf", ".es3", ".nldossier", ".dossier", ".dosszie", ".x132", ".asic", ".asice", ".asics" };
            // Only one file can be selected or dragged at a time, so each InsertingDoc event
            // concerns a single document path.
            eFileView1.IsMultiSelectFiles = false;
            eFileView1.IsMultiDragFiles = false;
            eFileView1.FillDataForCegeljaras += eFileView1_FillSenderDataEvent;
            eFileView1.ModifyDataForCegeljaras += eFileView1_ModifyDataForCegeljaras;
            eFileView1.IsInCegeljaras = true;
			eFileView1.isCegeljaras = true;

			// This has to run after InitializeComponent, because it reaches the inner view's menu
			// and tool strip through the Menu and ToolStrip properties.
			RemoveMobieSignature();
			
            // Same path computation as in the parameterless constructor.
            mSchemaDirPath = Shared.Folders.WorkDirectory.FullName + "\\schemas\\" + downloadedSchemaName;
            mSchemaTxtPath = mSchemaDirPath + "\\" + downloadedSchemaName + ".txt";
        }

		/// <summary>
		/// Takes mobile signing out of the inner view's UI. The tool strip button is removed by
		/// key. The menu item is searched for through all nested drop-downs and hidden only when
		/// exactly one match exists, so zero or several matches leave the menu unchanged.
		/// </summary>
		private void RemoveMobieSignature()
		{
			ToolStrip.Items.RemoveByKey("tsbtnMobileSign");

			var mobileMenusArray = Menu.Items.Find("tsmiMobile", searchAllChildren: true);
			if(mobileMenusArray.Length == 1)
			{
				mobileMenusArray[0].Available = false;
			}
		}

		/// <summary>
		/// Lets the user edit a dossier's company name, seat and registration number. A missing key
		/// or a null value is passed to the dialog as an empty string. On OK the three entries are
		/// overwritten with the dialog's values, with the registration number in its dashed form,
		/// and the dictionary is assigned back through the MetaData property setter.
		/// </summary>
		private void eFileView1_ModifyDataForCegeljaras(object sender, CegeljarasEventArgs e)
        {
            string cegNev = "";
            string szekhely = "";
            string jegyzekszam = "";
            MetaDataValue metaData;

            // TryGetValue leaves metaData null when the key is missing, so the check below covers
            // both a missing key and a stored null.
            e.ES3Dossier.MetaData.TryGetValue("Cégnév", out metaData);
            if (metaData != null)
                cegNev = metaData.Value ?? "";

            e.ES3Dossier.MetaData.TryGetValue("Cégszékhely", out metaData);
            if (metaData != null)
                szekhely = metaData.Value ?? "";

            e.ES3Dossier.MetaData.TryGetValue("Cégjegyzékszám", out metaData);
            if (metaData != null)
                jegyzekszam = metaData.Value ?? "";

            using (var dlg = new CegeljarasCegadatokCgtDialog(cegNev, szekhely, jegyzekszam))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    IDictionary<string, MetaDataValue> mds = e.ES3Dossier.MetaData;
                    mds["Cégjegyzékszám"] = new MetaDataValue() { Value = dlg.CegjegyzekszamDashed };
                    mds["Cégnév"] = new MetaDataValue() { Value = dlg.CegElnevezese };
                    mds["Cégszékhely"] = new MetaDataValue() { Value = dlg.CegSzekhelye };
                    e.ES3Dossier.MetaData = mds;
                }
            }
        }

        /// <summary>
        /// Runs before a dossier is sent. If the dossier itself has no signature and any document
        /// is unsigned, or there are no documents at all, the user is asked whether to go on.
        /// Answering No throws OperationCanceledException, which aborts the send. The handler then
        /// derives the mail receiver and subject from the metadata.
        /// </summary>
        private void eFileView1_FillSenderDataEvent(object sender, EventArgs e)
        {
            if (eFileView1.ES3Dossier.GetSignatures().Count == 0)
            {
                bool alairatlanDok = false;
                if (eFileView1.ES3Dossier.GetDocuments().Count == 0)
                {
                    alairatlanDok = true;
                }
                else
                {
                    foreach (ES3Document dok in eFileView1.ES3Dossier.GetDocuments())
                    {
                        if (dok.GetSignatures().Count == 0)
                        {
                            alairatlanDok = true;
                            break;
                        }
                    }
                }

                if (alairatlanDok && MessageBox.Show(Application.OpenForms["MainForm"], "Nincs minden dokumentum aláírva! Kívánja folytatni a műveletet?", "Küldés", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    throw new OperationCanceledException();
                }
            }


            // These instances are replaced by TryGetValue, so a missing key ends up as null, not
            // as an empty value.
            MetaDataValue cegNev = new MetaDataValue();
            MetaDataValue jegyzekszam = new MetaDataValue();

            eFileView1.ES3Dossier.MetaData.TryGetValue("Cégnév", out cegNev);
            eFileView1.ES3Dossier.MetaData.TryGetValue("Cégjegyzékszám", out jegyzekszam);

            // The receiver is cleared first, so it stays empty unless a title and court code match
            // below.
            eFileView1.MailReceiverForCegeljaras = "";
            if (jegyzekszam != null)
            {
                // The dossier title must equal one of the ReceiverTypes strings exactly, using
                // case-sensitive ordinal equality. Other filing types get no receiver address.
                if (Array.IndexOf(ReceiverTypes, eFileView1.ES3Dossier.Title) != -1)
                {
                    // The first two characters of the registration number select the court. For
                    // example, "01-09-123456" gives "01", which parses to 1 and matches the pair
                    // with key 1. A prefix that isn't two digits makes Int32.Parse or Substring
                    // throw.
                    int receiverNumber = Int32.Parse(jegyzekszam.Value.Substring(0, 2));
                    foreach (KeyValuePair<int, string> pair in mailAddresses)
                    {
                        if (pair.Key == receiverNumber)
                        {
                            eFileView1.MailReceiverForCegeljaras = pair.Value;
                            break;
                        }
                    }
                }

                // The subject is assigned only when both the name and the number exist, so
                // otherwise it keeps its previous value.
                if (cegNev != null)
                {
                    // Names longer than 60 characters are cut to their first 60. With number
                    // 01-09-123456 the subject reads "(01-09-123456) " followed by that name.
                    String cegNevVege = cegNev.Value.Length > 60 ? cegNev.Value.Substring(0, 60) : cegNev.Value;
                    eFileView1.MailSubjectForCegeljaras = "(" + jegyzekszam.Value + ") " + cegNevVege;
                }
            }
        }

        /// <summary>
        /// Passes acknowledgement creation up to this control's subscribers.
        /// </summary>
        private void eFileView1_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e)
        {
            AcknowledgementCreateEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The title is shown read-only, so on OK only the title as returned by the dialog is
        /// copied back. Any other outcome sets Cancel so the caller discards the edit.
        /// </summary>
        private void eFileView1_EditMetaDataEvent(object sender, MetaDataEventArgs e)
        {
            using (var dlg = new Shared.DossierMetaDataDialog(e.Type))
            {
                dlg.Title = e.Title;
                dlg.TitleReadOnly = true;
                dlg.Metadata = e.MetaData;
                dlg.ReadOnly = e.ReadOnly;
                dlg.ObjectID = e.ObjectID;

                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    e.Cancel = true;
                    return;
                }

                e.Title = dlg.Title;
            }
        }

        /// <summary>
        /// The title dialog is seeded with the dossier's title. The rename goes ahead only on OK,
        /// with the title picked in the dialog.
        /// </summary>
        private void eFileView1_RenamingDocument(object sender, RenameDocumentEventArgs e)
        {
            using (var dlg = new CegeljarasDocumentTitleDialog(eFileView1.ES3Dossier.Title))
            {
                e.Cancel = !(dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK);

                if (!e.Cancel)
                {
                    e.Title = dlg.DocumentTitle;
                }
            }
        }

        /// <summary>
        /// Uses exceptions to signal that a file is not an acceptable request form, and the insert
        /// handler catches and reports them. A path with no dot makes LastIndexOf return -1 and
        /// Substring throw, and that is reported in the same way.
        /// </summary>
        private void IsFormAppropriate(string xmlFilePath)
        {
            schemaIsValid.Valid = true;
            schemaIsValid.listOfErrors = null;

            if (FileUtils.GetMimeTypeFromExtension(xmlFilePath.Substring(xmlFilePath.LastIndexOf("."))) != "text/xml")
            {
                throw new Exception("A dokumentum nem XML fájl.");
            }

            // Validates against the schema text stored in the downloaded schema folder built in
            // the constructor.
            SharedProcessUtils spu = new SharedProcessUtils(mSchemaDirPath, mSchemaTxtPath);
            schemaIsValid = spu.SchemaValidate(xmlFilePath);
            if (!schemaIsValid.Valid)
            {
                throw new Exception("A kérelem formanyomtatványa nem felel meg a Cégszolgálat honlapján közzétett XML sémadefiníciónak.");
            }
        }
        
        /// <summary>
        /// Decides the title of a document being inserted, in three stages. First, a signed dossier
        /// whose title mentions a fee or a cost is named automatically. Otherwise the user must
        /// pick a title. Finally, the request form is schema-checked, and signature declarations
        /// ask for the representative's name. Setting Cancel at any point stops the insertion.
        /// </summary>
        private void eFileView1_InsertingDoc(object sender, InsertDocumentEventArgs e)
        {
            try
            {
                // Files that can't be opened as a dossier throw here. The empty catch below
                // swallows this, so such files simply go on to the title dialog.
                using (ES3Dossier dossier = eFileView1.Session.OpenDossier(e.DocumentPath))
                {
                    if (dossier.GetSignatures().Count != 0)
                    {
                        string title = dossier.Title;
                        // The match is case-sensitive and "illeték" is tested first, so a title
                        // containing both words gets the fee-payment title.
                        if (Regex.Match(title, "illeték").Success)
                        {
                            e.Title = "Illeték megfizetésének igazolása";
                            return;
                        }

                        if (Regex.Match(title, "költség").Success)
                        {
                            e.Title = "Közzétételi költségtérítés megfizetésének igazolása";
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            using (CegeljarasDocumentTitleDialog dlg = new CegeljarasDocumentTitleDialog(eFileView1.ES3Dossier.Title))
            {
                bool attrCorrect = false;
                // The comparison is case-sensitive, so ".X132" is not treated as an x132 file.
                bool isX132 = Path.GetExtension(e.DocumentPath) == ".x132";
                // Repeats until an acceptable title is chosen or the dialog is cancelled. For
                // non-x132 files the two payment-proof titles are refused here, because only the
                // automatic detection above may assign them.
                do
                {
                    if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                    {
                        e.Title = dlg.DocumentTitle;
                        if (isX132)
                        {
                            attrCorrect = true;
                        }
                        else if (e.Title == "Közzétételi költségtérítés megfizetésének igazolása" || e.Title == "Illeték megfizetésének igazolása")
                        {
                            MessageBox.Show(Application.OpenForms["MainForm"], "A dokumentum, amit be szeretne illeszteni, nem \"" + e.Title + "\". Kérem, válasszon másik címet!", dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            attrCorrect = true;
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                } while (!attrCorrect);
            }


            if (e.Title == "A kérelem formanyomtatványa")
            {
                // A failed check doesn't reject the file outright: the user may still insert it by
                // answering Yes.
                try
                {
                    IsFormAppropriate(e.DocumentPath);
                }
                catch (Exception e1)
                {
	                log.Error("Error while validating " + e.DocumentPath, e1);
                    // The error list is the one from the last validation. It is null when the
                    // failure happened before the schema check ran.
                    using (SchemaErrorsDialog dialog = new SchemaErrorsDialog("A dokumentum a cégbíróság által nem támogatott formátumú." + Environment.NewLine +
                                                                          "A hiba leírása: " + e1.Message + Environment.NewLine + "Kívánja folytatni a beillesztést?",
                                                                          "Figyelmeztetés", System.Drawing.SystemIcons.Exclamation, schemaIsValid.listOfErrors))
                    {
                        if (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            else if (e.Title == "Hiteles cégaláírási nyilatkozat" || e.Title == "Ügyvéd által ellenjegyzett aláírás-minta")
            {
                // The dialog is also given the already inserted request form document, looked up
                // by its fixed title.
                using (CegeljarasCegkepviseloDialog dialog = new CegeljarasCegkepviseloDialog(e.Title, e.DocumentPath, eFileView1.GetDocByTitle("A kérelem formanyomtatványa")))
                {
                    if (dialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                    {
                        // A non-empty name is appended after " - ", so "Hiteles cégaláírási
                        // nyilatkozat" with representative X becomes "Hiteles cégaláírási
                        // nyilatkozat - X". An empty name leaves the title unchanged.
                        e.Title += dialog.RepresenterName == "" ? "" : " - " + dialog.RepresenterName;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        public void RefreshView()
        {
            eFileView1.RefreshView();
        }

        private void eFileView1_ModelChangedEvent(object sender, EventArgs e)
        {
            OnModelChanged();
        }

        private void eFileView1_FileChangedEvent(object sender, FileChangeEventArgs e)
        {
            FileChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Adds the two registration-specific comment types to the signature dialog, each with its
        /// stored value and its built-in default text. Settings are opened with false here and with
        /// true when saving.
        /// </summary>
        private void eFileView1_LoadingSignProperties(object sender, Shared.Signatures.SignPropertiesEventArgs e)
        {
            using (CegeljarasSettings settings = new CegeljarasSettings(false))
            {
                e.CustomCommentTypes.Add(new Shared.Signatures.CommentType(CegeljarasView.CTT_HITELESITESI_ZARADEK, settings.CommentHitelesitesiZaradek, CegeljarasView.CTT_HITELESITESI_ZARADEK_DEFAULT));
                e.CustomCommentTypes.Add(new Shared.Signatures.CommentType(CegeljarasView.CTT_NEM_BEJEGYZETT_IRAT, settings.CommentNemBejegyzettIrat, CegeljarasView.CTT_NEM_BEJEGYZETT_IRAT_DEFAULT));
            }
        }

        private void eFileView1_SavingSignProperties(object sender, Shared.Signatures.SignPropertiesEventArgs e)
        {
            using (CegeljarasSettings settings = new CegeljarasSettings(true))
            {
                foreach (Shared.Signatures.CommentType commentType in e.CustomCommentTypes)
                {
                    // Comment types whose text matches neither label are ignored, so only these
                    // two values are saved.
                    switch (commentType.Text)
                    {
                        case CegeljarasView.CTT_HITELESITESI_ZARADEK:
                            settings.CommentHitelesitesiZaradek = commentType.PersistableValue;
                            break;
                        case CegeljarasView.CTT_NEM_BEJEGYZETT_IRAT:
                            settings.CommentNemBejegyzettIrat = commentType.PersistableValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ModelChangedEvent with this control as sender and empty arguments.
        /// </summary>
        protected void OnModelChanged()
        {
            ModelChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        #region ISchemaView implementálás

        public Control ThisControl
        {
            get { return this; }
        }

        /// <summary>
        /// Returns the inner view's menu, which RemoveMobieSignature also edits.
        /// </summary>
        public MenuStrip Menu 
        {
            get
            {
                return eFileView1.Menu;
            }
        }

        public ToolStrip ToolStrip 
        {
            get
            {
                return eFileView1.ToolStrip;
            }
        }

        public void Activate()
        {
            eFileView1.Activate();
        }

        #endregion

        /// <summary>
        /// Inserts a scanned file through the inner view, which raises InsertingDoc and so goes
        /// through the same title selection as any other insertion.
        /// </summary>
        public void InsertDocFromScanner(string path)
        {
            eFileView1.InsertDocFromScanner(path);
        }
    }
}

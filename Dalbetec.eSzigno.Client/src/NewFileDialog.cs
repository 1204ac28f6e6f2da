/*
 * Dialog that lists the document types that can be created, each followed by its schemas, as large
 * icons whose Tag holds the type and schema pair. Every selection change copies that pair into the
 * fields that SelectedDocumentType and SelectedSchema return after the dialog closes. A click or
 * Enter accepts the current row with OK. Closing with OK but no single selected row is cancelled
 * with a message. When the don't-ask box is checked, the chosen title is stored as the last used
 * entry. Insert mode leaves out the PDF and mass-PDF types.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Properties;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.Common.Collections;

namespace Dalbetec.eSzigno.Client
{
    public partial class NewFileDialog : Form
    {
        /// <summary>
        /// Stays null until a row is selected; only OnSelectionChanged sets it, together with
        /// mSelectedSchema.
        /// </summary>
        private DocumentType mSelectedDocumentType;
        private ISchema mSelectedSchema;
        private ImageList mImages;
        private LocalizedString mLoc;
        /// <summary>
        /// True when the dialog picks a type to insert, which removes PDF_DOCUMENT and
        /// MASS_PDF_SIGN from the list.
        /// </summary>
        private bool mInsert;

        /// <summary>
        /// When null, the image list is not attached and rows get no image key; the list still
        /// works without pictures.
        /// </summary>
        public FileIconCache FileIconCache32x32 { get; set; }
        public SchemaLoader SchemaLoader { get; set; }

        /// <summary>
        /// Row payload. Schema is null on a type's own row and set on its schema rows.
        /// </summary>
        class DocumentTypeAndSchema
        {
            public DocumentType DocumentType { get; set; }
            public ISchema Schema { get; set; }
        }

        public NewFileDialog(bool insert = false)
        {
            InitializeComponent();

            mLoc = LocalizedString.Instance;

            dontAskAgain1.OwnerName = this.Name;
            dontAskAgain1.SetCheckedMode();

            listView1.View = System.Windows.Forms.View.LargeIcon;

            mImages = new ImageList();
            // Every icon is drawn at 105 by 115 pixels in the large-icon view.
            mImages.ImageSize = new Size(105, 115);
            mImages.ColorDepth = ColorDepth.Depth32Bit;

            // Fontos, hogy a megfelelő sorrendben és csak az ott szereplő típusokat rakjuk be! (CanCreate-hez képest)
            mImages.Images.Add(DocumentType.NEW_EAKTA_ICON_KEY, Resources.eakta);
            mImages.Images.Add(DocumentType.NEW_ASIC_ICON_KEY, Resources.asic);
            mImages.Images.Add(DocumentType.NEW_PDF_ICON_KEY, Resources.pdf_color);
            mImages.Images.Add(DocumentType.NEW_ECEGELJARAS_ICON_KEY, Resources.cegelj);
            mImages.Images.Add(DocumentType.NEW_KOZJEGYZO_ICON_KEY, Resources.kozjegyz);
            mImages.Images.Add(DocumentType.NEW_INFO_ICON_KEY, Resources.info);
            mImages.Images.Add(DocumentType.NEW_CEGTORV_ICON_KEY, Resources.cegtorv);
            mImages.Images.Add(DocumentType.NEW_ERTEKBECSLO_ICON_KEY, Resources.ertekbecslo);
            mImages.Images.Add(DocumentType.NEW_MASS_PDF_SIGN_ICON_KEY, Resources.pdf_color_multi);
            mImages.Images.Add(DocumentType.NEW_ONKORMANYZAT_ICON_KEY, Resources.hivatal);

            this.mInsert = insert;

            this.Icon = Shared.Properties.Resources.eszigno3;
        }

        public DocumentType SelectedDocumentType
        {
            get
            {
                return mSelectedDocumentType;
            }
        }

        public ISchema SelectedSchema
        {
            get
            {
                return mSelectedSchema;
            }
        }

        private void AddRow(DocumentType documentType, ISchema schema)
        {
            ListViewItem listViewItem = new ListViewItem();

            // A row without a schema is shown only for Independent types; other types appear only
            // through their schema rows.
            if (ReferenceEquals(schema, null))
            {
                if (!documentType.Independent)
                {
                    return;
                }

                listViewItem.Text = documentType.Title;
                listViewItem.SubItems.Add(documentType.Description);
            }
            else
            {
                // A schema without SchemaInfo is shown under its document type's title and
                // description.
                if (schema.SchemaInfo != null)
                {
                    listViewItem.Text = schema.SchemaInfo.Title;
                    listViewItem.SubItems.Add(schema.SchemaInfo.Description);
                }
                else
                {
                    listViewItem.Text = documentType.Title;
                    listViewItem.SubItems.Add(documentType.Description);
                }

            }

            if (FileIconCache32x32 != null)
            {
                // The icon is loaded into the cache under DefaultIconKey, while the row shows the
                // DefaultLargeIconKey image from mImages.
                FileIconCache32x32.LoadIcon(documentType.DefaultIconKey);
                listViewItem.ImageKey = documentType.DefaultLargeIconKey;
            }

            listViewItem.Tag = new DocumentTypeAndSchema() { DocumentType = documentType, Schema = schema };

            listView1.Items.Add(listViewItem);
        }

        private void NewFileDialog_Load(object sender, EventArgs e)
        {
            bool isRegistered = ClientRegistration.Instance.ClientIsRegistered;
            String dialogLanguage;

            if (FileIconCache32x32 != null)
            {
                // Attached under the same condition that AddRow uses to set image keys, so keys
                // are never set without a list.
                listView1.LargeImageList = mImages;
            }

            foreach (DocumentType documentType in DocumentType.DocumentTypes.Values)
            {
                // Example: unregistered, not inserting, MASS_PDF_SIGN is skipped; registered and
                // inserting, both MASS_PDF_SIGN and PDF_DOCUMENT are skipped. Other types need
                // only CanCreate.
                if (documentType.CanCreate &&
                    (isRegistered || (!ReferenceEquals(documentType, DocumentType.MASS_PDF_SIGN))) &&  // Ez csak regisztrált kliens számára érhető el
                    (!mInsert || ((!ReferenceEquals(documentType, DocumentType.MASS_PDF_SIGN)) && (!ReferenceEquals(documentType, DocumentType.PDF_DOCUMENT))))) // Nem tehetünk be csoportos pdf fájlt másik csoportos pdf-be
                {
                    AddRow(documentType, null);

                    if (SchemaLoader != null)
                    {
                        // Schema rows are added right after their type's row, so each type's
                        // schemas follow it in the list.
                        SchemaLoader.GetSchemas4DocumentType(documentType).Each((schema) =>
                        {
                            AddRow(documentType, schema);
                        });
                    }
                }
            }

            // Sized after all rows exist so the columns fit the widest content.
            colImage.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            colTitle.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            using (GeneralSettings generalSettings = new GeneralSettings(false))
            {
                // The language is read here and used below to choose the window size.
                dialogLanguage = generalSettings.Language.ToString();

                String selectedRowText = null;
                
                if (string.IsNullOrEmpty(selectedRowText))
                {
                    if (listView1.Items.Count > 0)
                    {
                        // Setting Selected raises ItemSelectionChanged, so the selected fields
                        // hold the first row before the user acts.
                        listView1.Items[0].Selected = true;
                    }
                }
                else
                {
                    foreach (ListViewItem listViewItem in this.listView1.Items)
                    {
                        DocumentTypeAndSchema docTypeAndSchema = listViewItem.Tag as DocumentTypeAndSchema;

                        if ((docTypeAndSchema != null) &&
                            (docTypeAndSchema.Schema != null) && 
                            (docTypeAndSchema.Schema.SchemaInfo.Title == selectedRowText))
                        {
                            listViewItem.Selected = true;
                            break;
                        }
                    }
                }
            }

            // With language ENG, an unregistered client gets 495 by 288 and insert mode gets 345
            // by 288. When both apply, the insert size wins because it is set last.
            if (!isRegistered)
            {
                if (dialogLanguage == "ENG")
                {
                    this.Size = new Size(495, 288);
                }
                this.CenterToParent();
            }

            if (this.mInsert)
            {
                if (dialogLanguage == "ENG")
                {
                    this.Size = new Size(345, 288);
                }
                this.CenterToParent();
            }
        }

        private void NewFileDialog_FormClosing(object sender, FormClosingEventArgs e)
        {            
            // The don't-ask state is stored for every result, including cancel.
            dontAskAgain1.SetInRegistry(this.DialogResult);

            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (listView1.SelectedItems.Count != 1)
                {
                    // Cancelling the close keeps the dialog open so the user can still pick a row.
                    e.Cancel = true;
                    System.Windows.Forms.MessageBox.Show(this, mLoc.select_from_list, mLoc.new_file, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                using (GeneralSettings generalSettings = new GeneralSettings(true))
                {
                    // The last used entry is the schema title when a schema row with SchemaInfo was
                    // chosen, and otherwise the type title.
                    if (dontAskAgain1.cbDontAsk.Checked)
                    {
                        // With no selection event yet, mSelectedDocumentType would be null here.
                        if (mSelectedSchema != null && mSelectedSchema.SchemaInfo != null)
                        {
                            generalSettings.LastUsedSchema = mSelectedSchema.SchemaInfo.Title;
                        }
                        else
                        {
                            generalSettings.LastUsedSchema = mSelectedDocumentType.Title;
                        }
                    }
                }
            }
        }

        private void OnSelectionChanged()
        {
            // ItemSelectionChanged also fires when a row is deselected. With zero selected rows
            // the fields keep the previous choice.
            if (listView1.SelectedItems.Count == 1)
            {
                DocumentTypeAndSchema documentTypeAndSchema = listView1.SelectedItems[0].Tag as DocumentTypeAndSchema;

                if (documentTypeAndSchema != null)
                {
                    mSelectedDocumentType = documentTypeAndSchema.DocumentType;
                    mSelectedSchema = documentTypeAndSchema.Schema;
                }
            }
        }

        private void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            OnSelectionChanged();
        }

        private void listView1_Click(object sender, EventArgs e)
        {
            // A single click both selects and accepts; no separate OK button is used.
            select();
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal Return exactly, so Enter with a modifier does not accept.
            if (e.KeyData == Keys.Return)
            {
                select();
            }
        }

        void select()
        {
            // Re-reads the selection so the fields match the clicked row even if no selection
            // event came first.
            OnSelectionChanged();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes without OK, so FormClosing skips the selection check and the last-used
            // update. The key is still passed to the base handler.
            if (keyData == Keys.Escape)
            {
                this.Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

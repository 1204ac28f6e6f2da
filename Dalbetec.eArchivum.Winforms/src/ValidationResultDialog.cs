/*
 * Shows the stored validation outcome for one archive file as a tree of dossiers, documents and
 * signatures, next to a list of warnings and errors. FileMeta must be set before the form loads.
 * Its Comment holds either "VXML=" followed by validation XML, which the mutually recursive
 * CreateDossierNode and CreateDocumentNode turn into the tree, or a plain message shown as one
 * error against a single file node. Each list row keeps its tree node in Tag, so clicking a row
 * selects that node, while BeforeSelect cancels other tree selections while a row is selected.
 * Tree icons come from ilSignatures, by fixed index for signature kinds and by extension key for
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using log4net;

using Dalbetec.ArchivesClient.Mass.Validation;
using Dalbetec.eArchivum.Winforms.Localization;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.TreeViewExtensions;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;

namespace Dalbetec.eArchivum.Winforms
{
    public partial class ValidationResultDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ValidationResultDialog));
        
        /// <summary>
        /// Read on Load without a null check, so it has to be assigned before the dialog is shown.
        /// </summary>
        public DSFileMeta.FileMetaRow FileMeta { get; set; }

        public ValidationResultDialog()
        {
            // The position of each image added below is the index that SetImage assigns.
            // Inserting, removing or reordering an image changes the icon of every signature,
            // countersignature, timestamp, acknowledgement and dossier node.
            InitializeComponent();
            ilSignatures.Images.Images.Add(Properties.Resources.timestamp16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.Ack16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.sig_a16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.sig_x_l16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.sig_c16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.sig_t16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.sig_epes16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.countersig_a16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.countersig_x_l16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.countersig_c16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.countersig_t16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.countersig_epes16x16);
            ilSignatures.Images.Images.Add(Properties.Resources.dossieropen16x16);
            treeViewDossier.ImageList = ilSignatures.Images;
        }

        private void ValidationResultDialog_Load(object sender, EventArgs e)
        {
            try 
            {
                // Refresh reloads the file's cached attributes, so the title and extension reflect
                // the file as it is now rather than when FileMeta was filled.
                FileMeta.FileInfo.Refresh();
                Text = string.Format("A(z) {0} e-akta ellenőrzésének eredménye",FileMeta.FileInfo.FullName);

                // A null comment leaves both the tree and the error list empty, but the dialog
                // still opens.
                if (FileMeta.IsCommentNull())
                {
                    log.DebugFormat("File meta comment is null. Nothing to show. {0}", FileMeta.Path);
                    return;
                }

                if (FileMeta.Comment.StartsWith("VXML="))
                {
                    log.DebugFormat("Found validation result xml: {0} comment={1}", FileMeta.Path, FileMeta.Comment);

                    // Substring(5) drops exactly the five characters of the "VXML=" prefix, so
                    // "VXML=<r/>" hands "<r/>" to the parser.
                    DossierValidationResult dossierValidationResult = new DossierValidationResult(FileMeta.Comment.Substring(5));
                    treeViewDossier.Nodes.Add(CreateDossierNode(dossierValidationResult));

                    // Expanding everything keeps every node, including one selected from the list,
                    // visible without manual expanding.
                    treeViewDossier.ExpandAll();
                }
                else
                {
                    log.DebugFormat("Validation result xml not found: {0} comment={1}", FileMeta.Path, FileMeta.Comment);

                    TreeNode treeNode = new TreeNode();
                    treeNode.Text = FileMeta.FileInfo.Name;

                    string ext = FileMeta.FileInfo.Extension;
                    // A file without an extension uses "." as its icon key, the same fallback that
                    // CreateDocumentNode uses.
                    if (string.IsNullOrEmpty(ext))
                    {
                        ext = ".";
                    }
                    SetImage(treeNode, ext);
                    
                    treeViewDossier.Nodes.Add(treeNode);

                    // The whole comment becomes a single error row pointing at the only node.
                    AddErrorRow(FileMeta.Comment, treeNode);
                }
            }
            catch (System.Exception ex)
            {
                // Only an ArgumentException also logs the raw comment text. Every exception is
                // then logged, reported over the owner window, and ends the dialog.
                if (ex is ArgumentException)
                {
                    log.ErrorFormat("Error while parsing validation xml or error message: {0}", FileMeta.Comment);
                }                
                log.Error("Error while opening error message.", ex);
                ExceptionDialog.ShowExceptionDialog(Owner, "Fájl megnyitása", "Hiba a hibaüzenet megnyitása közben!", ex);
                Close();
            }
        }

        /// <summary>
        /// The text is repeated as a tooltip so that messages cut off by the single column can be
        /// read in full. Tag holds the tree node that listViewErrorlist_Click selects.
        /// </summary>
        private void AddRow(string description, int imgIndex, TreeNode refNode)
        {
            log.DebugFormat("Adding row: {0}", description);

            ListViewItem item = new ListViewItem();
            item.Text = description;
            item.ToolTipText = description;
            item.ImageIndex = imgIndex;
            item.Tag = refNode;
            listViewErrorlist.Items.Add(item);
        }

        /// <summary>
        /// Index 0 is the "Warning16x16.ico" entry of ilErrorDetails set in the designer;
        /// AddErrorRow uses index 1, "error16x16.png".
        /// </summary>
        private void AddWarningRow(string description, TreeNode refNode)
        {
            AddRow(description, 0, refNode);
        }

        private void AddErrorRow(string description, TreeNode refNode)
        {
            AddRow(description, 1, refNode);
        }

        /// <summary>
        /// Child documents and signatures are built first, so their rows enter the list before this
        /// dossier's own warnings, errors and metadata errors. The list therefore runs in
        /// depth-first, children-first order.
        /// </summary>
        private TreeNode CreateDossierNode(DossierValidationResult dossierValidationResult)
        {
            TreeNode dossierNode = new TreeNode();
            dossierNode.Text = dossierValidationResult.Title;

            string type = dossierValidationResult.Type;
            if (!string.IsNullOrEmpty(type))
            {                
                // The two-argument SetImage supplies a BES AdES type, so a dossier typed as a
                // signature or countersignature shows the basic signature icon.
                SetImage(dossierNode, type.ToValidationXmlParts());
            }
            else
            {
                // With no type the node gets icon 12 and returns at once. No children, no
                // empty-dossier rows and no metadata errors are added.
                SetImage(dossierNode, ValidationXmlParts.XSIG);

                return dossierNode;
            }

            List<DocumentValidationResult> documents = dossierValidationResult.GetDocumentValidationResults();
            foreach (DocumentValidationResult doc in documents)
            {
                dossierNode.Nodes.Add(CreateDocumentNode(doc));
            }

            List<SignatureValidationResult> signatures = dossierValidationResult.GetSignatureValidationResults();
            foreach (SignatureValidationResult sigValResult in signatures)
            {
                dossierNode.Nodes.Add(CreateSignatureNode(sigValResult));
            }

            // An empty dossier always gets the warning. The missing-signature error is added only
            // when signatures are missing too, so a signed dossier without documents yields just
            // the warning.
            if (documents.Count == 0)
            {
                AddWarningRow("Az e-akta egyetlen dokumentumot sem tartalmaz.", dossierNode);

                if (signatures.Count == 0)
                {
                    AddErrorRow("Az e-akta nincs aláírva.", dossierNode);
                }
            }

            // Only the values become rows; the keys are ignored, and the rows follow the
            // dictionary's enumeration order.
            Dictionary<string, string> metaDataErrors = dossierValidationResult.GetMetaDataErrorsMap();
            foreach (KeyValuePair<string,string> metaDataError in metaDataErrors)
            {
                AddErrorRow(metaDataError.Value, dossierNode);
            }

            return dossierNode;
        }

        /// <summary>
        /// Builds the document node, then the nested dossier for an e-dossier document, then the
        /// document's signatures. The nested dossier therefore precedes the signatures among the
        /// children, and recursion goes as deep as the nesting in the XML.
        /// </summary>
        private TreeNode CreateDocumentNode(DocumentValidationResult documentValidationResult)
        {
            string title = documentValidationResult.Title;
            TreeNode docNode = new TreeNode(title);

            string ext = documentValidationResult.FileExtension;
            // A stored extension such as "pdf" becomes ".pdf". When none is stored, the MIME type
            // is looked up in the registry and its value is used as returned, and an empty result
            // falls back to ".".
            if (string.IsNullOrEmpty(ext))
            {
                ext = GetExtension(documentValidationResult.MimeType);
            }
            else
            {
            	ext = string.Format(".{0}", ext);
            }

            //no extention in filename and mime type not found in registry => show document icon
            if (string.IsNullOrEmpty(ext))
            {
                ext = ".";
            }
            SetImage(docNode, ext);

            // This error names the document by its title and is added before any rows from a
            // nested dossier, so it comes first in the list.
            if (!documentValidationResult.Signed)
            {
                AddErrorRow(string.Format("{0} dokumentum nincs aláírva!", title), docNode);
            }

            if (documentValidationResult.EDossier)
            {
                docNode.Nodes.Add(CreateDossierNode(documentValidationResult.GetDossierValidationResult()));
            }


            List<SignatureValidationResult> signatures = documentValidationResult.GetSignatureValidationResults();
            foreach (SignatureValidationResult sigValResult in signatures)
            {
                docNode.Nodes.Add(CreateSignatureNode(sigValResult));
            }

            return docNode;
        }

        private TreeNode CreateSignatureNode(SignatureValidationResult signatureValidationResult)
        {
            TreeNode signature = new TreeNode(signatureValidationResult.Signer);

            // For timestamps the AdES type stays XS_NON_ADES and XadesTypeText is not read. For
            // other kinds the text is parsed, and an AdES value that the SetImage switch does not
            // list leaves the node's image index unset.
            ValidationXmlParts type = signatureValidationResult.Type.ToValidationXmlParts();
            XSignAdesType adesType = XSignAdesType.XS_NON_ADES;
            if (type != ValidationXmlParts.TIMESTAMP)
            {
                adesType = signatureValidationResult.XadesTypeText.ToAdesType();
            }
            SetImage(signature, type, adesType);

            // A signature that is not applicable gets a node but no rows. For applicable ones the
            // checks are independent, so an invalid, non-extensible signature adds a warning and
            // then an error. An applicable timestamp always adds the separate-timestamp warning.
            if (signatureValidationResult.Applicable)
            {
                if (!signatureValidationResult.Extensible)
                {
                    AddWarningRow(string.Format("{0} aláírása az archív szolgáltatás nem vonatkozik, mert további aláírás található rajta!", signatureValidationResult.Signer), signature);
                }

                if (type == ValidationXmlParts.TIMESTAMP)
                {
                    AddWarningRow("A különálló időbélyeg nem kiterjeszthető!", signature);
                }

                if (!signatureValidationResult.Valid)
                {
                    AddErrorRow(signatureValidationResult.ErrorMessage, signature);
                }

            }
            return signature;
        }

        /// <summary>
        /// The extension string is both the icon request to the cache and the image key, for the
        /// normal and the selected state, so selecting the node keeps its icon.
        /// </summary>
        private void SetImage(TreeNode node, string ext)
        {
            ilSignatures.LoadIcon(ext);
            node.ImageKey = ext;
            node.SelectedImageKey = ext;
        }

        private void SetImage(TreeNode node, ValidationXmlParts type)
        {
            SetImage(node, type, XSignAdesType.XS_ADES_BES); //default icon for signatures
        }

        /// <summary>
        /// Picks a fixed index into ilSignatures. Signatures use 2 to 6 and countersignatures 7 to
        /// 11, split by AdES level, with BES and EPES sharing one icon and X and A sharing another.
        /// TIMESTAMP is 0, ACK is 1 and XSIG is 12, and any other type leaves the node unchanged.
        /// </summary>
        private void SetImage(TreeNode node, ValidationXmlParts type, XSignAdesType adesType)
        {
            if (type == ValidationXmlParts.SIGNATURE)
            {
                switch (adesType)
                {
                    case XSignAdesType.XS_ADES_BES:
                    case XSignAdesType.XS_ADES_EPES:
                        {
                            node.ImageIndex = 6;
                            node.SelectedImageIndex = 6;
                            break;
                        }
                    case XSignAdesType.XS_ADES_C:
                        {
                            node.ImageIndex = 4;
                            node.SelectedImageIndex = 4;
                            break;                            
                        }
                    case XSignAdesType.XS_ADES_X_L:
                        {
                            node.ImageIndex = 5;
                            node.SelectedImageIndex = 5;
                            break;
                        }                        
                    case XSignAdesType.XS_ADES_X:
                    case XSignAdesType.XS_ADES_A:
                        {
                            node.ImageIndex = 3;
                            node.SelectedImageIndex = 3;
                            break;                            
                        }
                    case XSignAdesType.XS_ADES_T:
                        {
                            node.ImageIndex = 2;
                            node.SelectedImageIndex = 2;
                            break;                            
                        }
                }
                return;
            }
            if (type == ValidationXmlParts.COUNTERSIG)
            {
                switch (adesType)
                {
                    case XSignAdesType.XS_ADES_BES:
                    case XSignAdesType.XS_ADES_EPES:
                        {
                            node.ImageIndex = 11;
                            node.SelectedImageIndex = 11;
                            break;
                        }
                    case XSignAdesType.XS_ADES_C:
                        {
                            node.ImageIndex = 9;
                            node.SelectedImageIndex = 9;
                            break;
                        }
                    case XSignAdesType.XS_ADES_X_L:
                        {
                            node.ImageIndex = 10;
                            node.SelectedImageIndex = 10;
                            break;
                        }
                    case XSignAdesType.XS_ADES_X:
                    case XSignAdesType.XS_ADES_A:
                        {
                            node.ImageIndex = 8;
                            node.SelectedImageIndex = 8;
                            break;
                        }
                    case XSignAdesType.XS_ADES_T:
                        {
                            node.ImageIndex = 7;
                            node.SelectedImageIndex = 7;
                            break;
                        }
                }
                return;
            }
            if (type == ValidationXmlParts.TIMESTAMP) 
            {
                node.ImageIndex = 0;
                node.SelectedImageIndex = 0;
                return;
            }

            if (type == ValidationXmlParts.ACK) 
            {
                node.ImageIndex = 1;
                node.SelectedImageIndex = 1;
                return;
            }

            if (type == ValidationXmlParts.XSIG) 
            {
                node.ImageIndex = 12;
                node.SelectedImageIndex = 12;
                return;
            }
        }

        private void listViewErrorlist_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewErrorlist.SelectedItems.Count > 0)
                {
                    // A Tag that is not a TreeNode yields null, which clears the tree selection;
                    // every row made by AddRow carries a node.
                    treeViewDossier.SelectedNode = listViewErrorlist.SelectedItems[0].Tag as TreeNode;
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Error while item selected in listview", ex);
            }
        }

        /// <summary>
        /// A tree selection is cancelled when the list is not focused and has a selected row. A
        /// selection made from a list click, while the list has focus, goes through.
        /// </summary>
        private void treeViewDossier_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (!listViewErrorlist.Focused && listViewErrorlist.SelectedItems.Count > 0)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Treeview error", ex);
            }
        }

        /// <summary>
        /// Reads the Extension value of the MIME type's key in the local machine MIME database. A
        /// missing key makes OpenSubKey return null, so the call on it throws, the exception is
        /// logged as a warning, and an empty string is returned. A key without an Extension value
        /// gives an empty string through Convert.ToString.
        /// </summary>
        private string GetExtension(string mimeType)
        {
            //HKEY_LOCAL_MACHINE\SOFTWARE\classes\MIME\Database\Content Type\<type>\Extension

            string regPath = string.Format(@"SOFTWARE\classes\MIME\Database\Content Type\{0}", mimeType);

            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath);
                return Convert.ToString(key.GetValue("Extension"));
            }
            catch (System.Exception ex)
            {
                log.Warn(string.Format("Unable to retreive file extendsion for mime type: {0}", mimeType), ex);
            }
            finally
            {
                // The finally block also runs after the return inside try, so the key is closed on
                // success. When no key was opened, the failing Close is caught and logged as well.
                try
                {
                    key.Close();
                }
                catch (System.Exception ex)
                {
                    log.Warn(string.Format("Unable to close registry key: {0}", regPath), ex);                    
                }
            }

            return string.Empty;
        }
    }
}

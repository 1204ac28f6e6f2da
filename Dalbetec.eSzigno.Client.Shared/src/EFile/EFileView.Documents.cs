/*
 * Implements the document commands of the e-dossier view: opening, inserting, exporting, renaming,
 * deleting and editing metadata of documents in an ES3 dossier, plus encrypting a document or the
 * whole dossier with recipient certificates or a password. Each menu, context-menu, toolbar or
 * tree handler first bumps a usage counter chosen by comparing the sender, then delegates to a
 * shared helper. Most handlers act on the mSelectedDocument and mSelectedCommentDoc fields, which
 * the tree double-click handler sets, rather than on the tree's live selection. Long work runs
 * inside ProgressDialog or LongProcessWithStatus callbacks. The encryption paths temporarily
 * change the shared Session's encryptor certificate, password or recipient list and reset them in
 * finally blocks. Successful changes are followed by OnModelChanged and then RefreshView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Microsoft.Win32;

using Dalbetec.Sdk.Commons;
using Dalbetec.Shared;
using System.Security.Cryptography.X509Certificates;

using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;

using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.Localization;
using Dalbetec.Common;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using System.Security;
using Dalbetec.eSzigno.Client.Shared.Settings;

using SignatureComment = Dalbetec.XSign4Net.SignatureComment;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public partial class EFileView : UserControl
    {
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Clicks that land more than one small icon width plus 3 pixels to the left of the
            // node's bounds are ignored. For example, with a 16 px icon and a node starting at X =
            // 60, any double-click with X below 41 does nothing.
            int scrollWidth = this.FileIconCache16x16.Images.ImageSize.Width + 3;
            if (e.Location.X < e.Node.Bounds.X - scrollWidth)
            {
                return;
            }

            // The node's tag is tried as each object kind in turn, and the first kind that matches
            // decides the action. Each failed 'as' leaves its field null, so when a comment
            // document matches, mSelectedDocument is already null. EditDocument_Click relies on
            // this, because it checks mSelectedDocument first.
            this.mSelectedDocument = e.Node.Tag as ES3Document;
            if (this.mSelectedDocument != null)
            {
                // The event's sender is passed on unchanged, and EditDocument_Click compares it
                // with treeView1 to pick the "from view" counter.
                this.EditDocument_Click(sender, e);
                return;
            }

            this.mSelectedCommentDoc = e.Node.Tag as SignatureComment;
            if (this.mSelectedCommentDoc != null)
            {
                this.EditDocument_Click(sender, e);
                return;
            }

            // Signatures open the certificate details, and attached attribute certificates open
            // their own view. Both take the same sender and event arguments as the other handlers.
            this.mSelectedSignature = e.Node.Tag as ISignatureBase;
            if (this.mSelectedSignature != null)
            {
                this.CertificateDetails_Click(sender, e);
                return;
            }

            this.mSelectedAttrCert = e.Node.Tag as AttachedAttributeCert;
            if (this.mSelectedAttrCert != null)
            {
                this.tsmiAttr_Click(sender, e);
            }
        }

        /**
         * Kiválasztott objektum
         */
        private ES3Document SelectedDocument
        {
            get
            {
                // Unlike the mSelectedDocument field, this reads the tree's current selection on
                // every access. It returns null when no node is selected or when the node's tag is
                // not a document.
                TreeNode node = this.treeView1.SelectedNode;
                return node == null ? null : node.Tag as ES3Document;
            }
        }

        private ES3Signature SelectedSignature
        {
            get
            {
                // Same pattern as SelectedDocument, but filters for ES3Signature tags. Any other
                // tag, or no selection, yields null.
                TreeNode node = this.treeView1.SelectedNode;
                return node == null ? null : node.Tag as ES3Signature;
            }
        }

        private void DossierMetadata()
        {
            var isCancelled = false;

            string dossierTitle = this.ES3Dossier.Title;
            var metadata = this.ES3Dossier.MetaData;

            // Whether the dossier already carries at least one signature is passed to the editor
            // along with the current title and metadata.
            bool hasSignature = this.ES3Dossier.GetSignatures().Count > 0;

            // The title and the cancel flag come back by ref. The metadata object is written back
            // to the dossier exactly as it stands after the call.
            this.OnEditDossierMetaData(hasSignature, ref isCancelled, ref dossierTitle, metadata);
            if (!isCancelled)
            {
                // These lines run only when the editor was not cancelled. Setting CanParseMetadata
                // to true comes before the model-changed notification, and the view is refreshed
                // last.
                this.ES3Dossier.Title = dossierTitle;
                this.ES3Dossier.MetaData = metadata;
                this.ES3Dossier.CanParseMetadata = true;

                this.OnModelChanged();
                this.RefreshView();
            }
        }

        private void ctsmiEFileMetadata_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDossierMetadataFromContextMenu);
            this.DossierMetadata();
        }

        private void tsmiMetadata_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDossierMetadataFromMenu);
            this.DossierMetadata();
        }

        /// <summary>
        /// A dokumentum szerkesztése
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditDocument_Click(object sender, EventArgs e)
        {
            // The method needs either a document or a comment document to be selected; with
            // neither it silently does nothing.
            if (mSelectedDocument == null && mSelectedCommentDoc == null)
            {
                return;
            }

            // Only the usage counter depends on the sender. A sender matching none of the three
            // known controls opens the document without counting.
            if (sender.Equals(ctsmiEditDocument))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDocumentFromContextMenu);
            }
            else if (sender.Equals(tsmiEditDocument))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDocumentFromMenu);
            }
            else if (sender.Equals(this.treeView1))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDocumentFromView);
            }

            // encMode records how the selected document is protected. The background step later
            // uses it to decide whether to clear and restore the session's encryption state.
            var encMode = DocumentEncryptionMode.None;
            try
            {
                // One empty SecureString serves as the cleared value whenever the session password
                // is reset during this call.
                var emptySecureString = new SecureString();
                // Only ES3 documents whose Transformations include the Encrypt flag need keys.
                // Comment documents skip this block and stay in mode None.
                if (this.mSelectedDocument != null &&
                    (this.mSelectedDocument.Transformations & Transformations.Encrypt) == Transformations.Encrypt)
                {
                    var recList = this.mSelectedDocument.GetRecipientCertificates();
                    // If the document lists recipient certificates, those certificates are used to
                    // open it and stored on the document. With no recipients, the document is
                    // treated as password-encrypted and the user is asked for the password.
                    if (recList.Count > 0)
                    {
                        encMode = DocumentEncryptionMode.EncryptedWithCertificate;
                        this.mSelectedDocument.RecipientCertList = recList;
                    }
                    else
                    {
                        encMode = DocumentEncryptionMode.EncryptedWithPassword;
                        using (var passForm = new DecryptingPassDialog())
                        {
                            if (passForm.ShowDialog(Application.OpenForms["MainForm"]) ==
                                DialogResult.OK)
                            {
                                // A copy of the entered password is stored on the document, and
                                // the same value is handed to the session as its encrypting
                                // password.
                                this.mSelectedDocument.DecryptionPassword = passForm.Password.Copy();

                                this.Session.SetEncryptingPassword(this.mSelectedDocument.DecryptionPassword, emptySecureString, null);
                            }
                        }
                    }
                }

                // The open runs inside a progress dialog, so every step in this callback is off
                // the UI thread's direct flow. mDocumentView.NeedsDispose is held false while the
                // document is added to its viewer.
                ProgressDialog.ShowProgressDialog(this, mLoc.document_open, (asyncOp) =>
                {
                    if (this.mSelectedDocument != null)
                    {
                        try
                        {
                            if (encMode == DocumentEncryptionMode.None)
                            {
                                // For unencrypted documents, the session's public encryptor
                                // certificate is cleared before the document is handed to the
                                // editor synchronizer.
                                this.Session.SetPublicEncryptorCertificate(null);
                            }

                            // Locking on the synchronizer serialises SaveAndAdd with any other
                            // code that locks the same object.
                            lock (this.mEditorSynchronizer)
                            {
                                this.mDocumentView.NeedsDispose = false;
                                this.mEditorSynchronizer.SaveAndAdd(this.mSelectedDocument);
                            }
                        }
                        finally
                        {
                            // The finally block restores the default public encryptor certificate
                            // from the settings and empties the password, even if SaveAndAdd
                            // throws. It does this only for mode None, matching the clearing step
                            // above.
                            if (encMode == DocumentEncryptionMode.None)
                            {
                                using (var defaultCertSettings = new DefaultCertSettings(false))
                                {
                                    this.Session.SetPublicEncryptorCertificate(defaultCertSettings.GetDefaultPublicEncryptorCertificate());
                                }
                                this.Session.SetEncryptingPassword(emptySecureString, emptySecureString, null);
                            }
                        }
                    }
                    else
                    {
                        // Comment documents go through mCommentDocViewer instead, under a lock on
                        // that viewer, with no session changes.
                        lock (this.mCommentDocViewer)
                        {
                            this.mDocumentView.NeedsDispose = false;
                            this.mCommentDocViewer.SaveAndAdd(this.mSelectedCommentDoc);
                        }
                    }
                });

                // This line is reached only when the progress dialog returns normally; a cancel or
                // an error skips it.
                this.mDocumentView.NeedsDispose = true;
            }
            catch (ActionCancelledException) { }
            catch (Exception ex)
            {
                // The error message names the selected document's title if there is one, otherwise
                // the comment document's title. A cancellation is swallowed by the catch above.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Open, ex, ((this.mSelectedDocument as ISaveableDocument) ?? this.mSelectedCommentDoc).Title);
            }
        }

        /** 
         * Dokumentumhoz tartozó Eseményindító, menüpontok alatt van. Jogosultságtól függően
         */

        public ES3Document GetDocByTitle(string title)
        {
            // This is a linear scan that returns the first document whose title matches exactly,
            // using a case-sensitive ordinal comparison, or null if none matches.
            foreach (ES3Document doc in this.ES3Dossier.GetDocuments())
            {
                if (doc.Title.Equals(title))
                {
                    return doc;
                }
            }
            return null;
        }

        public void InsertDocFromScanner(string path)
        {
            var paths = new string[] { path };

            //Title check
            string title = mLoc.scanned_document;
            // The loop looks for a free title. It checks the localized base title first, then
            // "base (1)", "base (2)" and so on up to "base (98)". For example, if the base and
            // "(1)" are taken, the third pass inserts under "base (2)". If all 99 candidates are
            // taken, the loop ends without inserting anything.
            for (int i = 1; i < 100; i++)
            {
                if (GetDocByTitle(title) == null)
                {
                    //a title megfelelő
                    string[] titles = new string[] { title };
                    // A single path with a matching one-element title array lets InsertDoc use
                    // this title instead of the file name.
                    this.InsertDoc(paths, titles);
                    return;
                }
                else
                {
                    //a title létező
                    title = String.Format("{0} ({1})", mLoc.scanned_document, i);
                }
            }
        }

        private void InsertDoc(string[] paths, string[] titles)
        {
            var cancelled = false;

            // Titles must be either empty or exactly as many as the paths. A null or empty path
            // list, or a length mismatch, returns without doing anything.
            if (paths == null || paths.Length == 0 || (titles.Length > 0 && (titles.Length != paths.Length)))
            {
                return;
            }

            var currentDocInserted = 0;
            try
            {
                // Only a single-file insert goes through OnInsertingDoc. That call can cancel the
                // insert or set the title by ref, which is why an empty titles array is replaced
                // with one slot first.
                if (paths.Length == 1)
                {
                    if (titles.Length == 0)
                    {
                        titles = new string[1];
                    }
                    this.OnInsertingDoc(ref cancelled, paths[0], ref titles[0]);
                    if (cancelled)
                    {
                        // Returning here still runs the finally block, but with cancelled set, so
                        // no refresh happens and RestoreAndSetForeGround is skipped.
                        return;
                    }
                }

                // Base64 is always applied, and Zip is added on top when the general settings ask
                // for it.
                var transformations = Transformations.Base64;
                using (var generalSettings = new GeneralSettings(false))
                {
                    if (generalSettings.ZipTransform)
                    {
                        transformations = transformations |
                            Transformations.Zip;
                    }
                }

                ProgressDialog.ShowProgressDialog(this, mLoc.document_insert,
                    false, asyncOperation =>
                    {
                        // currentDocInserted lives outside the callback, so after a failure it
                        // still points at the file being inserted and the IOException handler can
                        // name that file. The percentage is currentDocInserted * 100 /
                        // paths.Length. With three files, the reported values are 0, 33 and 66.
                        while (currentDocInserted < paths.Length)
                        {
                            asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format("{0}: {1}",
                                mLoc.document_insert,
                                Path.GetFileName(paths[currentDocInserted])),
                                currentDocInserted * 100 / paths.Length,
                                paths.Length == 1 ? ProgressLength.Unknown : ProgressLength.Unknown));

                            // The file name is the default title. A non-null entry in titles at
                            // the same index replaces it.
                            var title = Path.GetFileName(paths[currentDocInserted]);
                            if ((titles.Length > 0) && (titles[currentDocInserted] != null))
                            {
                                title = titles[currentDocInserted];
                            }

                            this.ES3Dossier.InsertDocument(
                                    paths[currentDocInserted],
                                    title,
                                    transformations
                                    );

                            currentDocInserted++;
                        }
                    });
            }
            catch (XSignException ex)
            {
                // Only XSignExceptions wrapping an out-of-memory error or an IOException are
                // reported here. Any other XSignException is rethrown, and the finally block still
                // runs first.
                if (ex.InnerException is OutOfMemoryException) //Memória telítettség exception
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Other, ex, mLoc.paste_error, mLoc.paste);
                }
                else if (ex.InnerException is IOException)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Other, ex, paths[currentDocInserted], mLoc.paste);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // The refresh also runs after a partial failure, so documents inserted before the
                // error appear in the view.
                if (!cancelled)
                {
                    this.OnModelChanged();
                    this.RefreshView();
                }
            }
            // This line is reached only after a normal completion or a handled error; a cancel or
            // a rethrow skips it.
            RestoreAndSetForeGround(); 
        }

        /// <summary>
        /// Beszúrt dokumentumok kiterjesztésének ellenörzése, asszertív fájl lista alapján
        /// </summary>
        private bool CheckAllovedExtension(string[] paths)
        {
            // A null allowed-extension list means every file passes.
            if (mAllowedDocumentExtensions != null)
            {
                var wrongExtensionFiles = "";
                // Each rejected file's name is appended on its own line. For example, rejecting
                // two files gives "\nfirst\nsecond". The accumulated text is later formatted into
                // the localized message together with SchemaName.
                foreach (var filename in paths)
                {
                    if (!FileUtils.IsValidExtension(Path.GetExtension(filename), false, mAllowedDocumentExtensions))
                    {
                        wrongExtensionFiles += "\n" + Path.GetFileName(filename);
                    }
                }

                if (!string.IsNullOrEmpty(wrongExtensionFiles))
                {
                    wrongExtensionFiles = string.Format(mLoc.check_allowed_extension, SchemaName, wrongExtensionFiles);
                    // The allowed extensions are appended after the message, each preceded by a
                    // space.
                    foreach (var ext in mAllowedDocumentExtensions)
                        wrongExtensionFiles += " " + ext;
                    MessageBox.Show(this, wrongExtensionFiles, mLoc.incorrect_file_extension, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // A single wrong file rejects the whole selection, after the user has been
                    // warned.
                    return false;
                }
            }
            return true;
        }

        private void InsertDoc_Click(object sender, EventArgs e)
        {
            if (sender.Equals(tsbtnInsertDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_InsertDocumentFromButton);
            }
            else if (sender.Equals(tsmiInsertDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_InsertDocumentFromMenu);
            }
            else if (sender.Equals(ctsmiInsertDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_InsertDocumentFromContextMenu);
            }
                
                string[] paths = null;
            // No titles are supplied, so InsertDoc falls back to file names. For a single file,
            // OnInsertingDoc may still choose a title.
            string[] titles = new string[] {};
            using (var fileDialog = new OpenFileDialog())
            {
                // Whether several files can be picked, and which filters are offered, come from
                // the view's fields. The first filter is preselected.
                fileDialog.Multiselect = mIsMultiSelectFiles;
                fileDialog.Filter = mFileFilters;
                fileDialog.FilterIndex = 1;

                if (fileDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    paths = fileDialog.FileNames;
                    if (!CheckAllovedExtension(paths))
                    {
                        return;
                    }
                }
                else
                {
                    // Cancelling the file dialog ends the command with no insert and no refresh.
                    return;
                }
            }

            this.InsertDoc(paths, titles);
        }

        /// <summary>
        /// Dokumentum exportálása lemezre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportDoc_Click(object sender, EventArgs e)
        {
            if (this.mSelectedDocument == null && this.mSelectedCommentDoc == null)
            {
                return;
            }
            // The selected document takes precedence; otherwise the comment document is exported.
            // Both are used through ISaveableDocument.
            var doc = ((this.mSelectedDocument as ISaveableDocument) ?? this.mSelectedCommentDoc);
            
            if (sender.Equals(tsbtnExportDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportDocumentFromButton);
            }
            else if (sender.Equals(ctsmiExportDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportDocumentFromContextMenu);
            }
            else if (sender.Equals(tsmiExportDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportDocumentFromMenu);
            }

            try
            {
                using (var saveFileDialog = new SaveFileDialog())
                {
                    // The save dialog offers a single filter built from the document's MIME type
                    // and extension. For example, "application/pdf" with ".pdf" becomes
                    // "application/pdf (*.pdf)|*.pdf". The dialog also starts with the document's
                    // title as the file name.
                    saveFileDialog.Filter = string.Format("{0} (*{1})|*{1}", doc.MIMEType, doc.Extension);
                    saveFileDialog.FileName = doc.Title;
                    if (saveFileDialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                    {
                        return;
                    }

                    // The save runs inside the progress dialog while the save dialog is still
                    // undisposed, so its FileName can be read inside the callback.
                    ProgressDialog.ShowProgressDialog(this, mLoc.document_export,
                            true, asyncOperation =>
                            {
                                asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format("{0}: {1}",
                                                                                                            mLoc.document_export,
                                                                                                            Path.GetFileName(saveFileDialog.FileName)),
                                                                                             0, ProgressLength.Unknown));
                                doc.Save(saveFileDialog.FileName);
                            });
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the save dialog, is reported with the document's
                // title.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Open, ex, doc.Title);
            }
        }

        /// <summary>
        /// Tanúsítványok kezelése
        /// </summary>

        private void EdossierCertEncrypt_Click(object sender, EventArgs e)
        {
            if (sender.Equals(ctsmiEdossierCertEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DossierCertEncryptFromContextMenu);
            }
            else if (sender.Equals(tsmiEdossierCertEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DossierCertEncryptFromMenu);
            }
            // The string "dossier" tells CertEncrypt to encrypt the whole dossier rather than the
            // selected document.
            this.CertEncrypt("dossier");
        }

        private void DocumentCertEncrypt_Click(object sender, EventArgs e)
        {
            // Document encryption needs a selected document. The dossier variant has no such
            // check.
            if (mSelectedDocument == null)
            {
                return;
            }

            if (sender.Equals(ctsmiDocumentCertEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DocumentCertEncryptFromContextMenu);
            }
            else if (sender.Equals(tsmiDocumentCertEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DocumentCertEncryptFromMenu);
            }
            this.CertEncrypt("document");
        }

        private void CertEncrypt(string encryptType)
        {
            bool recipientsSet = false;
            bool addOwnEncCert = true;

            try
            {
                // If the "don't ask again" registry key holds any value under
                // REG_KEY_SET_ENC_CERT, the user's own certificate is not added as a recipient,
                // and the user is not asked to set one up.
                using (var regEncryptionSettings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
                {
                    if (regEncryptionSettings != null)
                    {
                        if (regEncryptionSettings.GetValue(REG_KEY_SET_ENC_CERT) != null)
                        {
                            addOwnEncCert = false;
                        }
                    }
                }

                using (var defaultCertSettings = new DefaultCertSettings(true))
                {
                    // The user is asked only when their own certificate is still wanted and no
                    // default public encryptor certificate is configured.
                    if (addOwnEncCert && defaultCertSettings.GetDefaultPublicEncryptorCertificate() == null)
                    {
                        using (var setEncCertDialog = new SetEncryptionCertDialog())
                        {
                            var setEncCertDialogResult = setEncCertDialog.ShowDialog(Application.OpenForms["MainForm"]);
                            if (setEncCertDialogResult == DialogResult.OK)
                            {
                                // The user's personal certificate store is opened, existing stores
                                // only, and filtered to certificates whose key usage allows
                                // decryption. The user may pick one, and the first selected
                                // certificate is saved as the default decryptor.
                                using (var store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(StoreName.My,
                                                                  StoreLocation.CurrentUser,
                                                                  OpenFlags.OpenExistingOnly,
                                                                  PasswordProvider.Instance))
                                {
                                    X509Certificate2Collection certificates = X509StoreEx.FindAll(store, X509StoreEx.X509KeyUsageType.X509KeyUsageDecryptor, true);
                                    X509Certificate2Collection selectedCertificates = X509UI.SelectFromCollection(this, certificates, mLoc.certificates, mLoc.select_certificate, X509SelectionFlag.SingleSelection);
                                    if (selectedCertificates.Count > 0)
                                    {
                                        X509Certificate2 decryptorCert = selectedCertificates[0];
                                        defaultCertSettings.SetDefaultDecryptorCert(decryptorCert);
                                    }
                                }
                            }
                            else if (setEncCertDialogResult == DialogResult.No)
                            {
                                // Answering No continues the encryption without the user's own
                                // certificate, while any other result aborts the whole command.
                                // The finally block below still refreshes the view.
                                addOwnEncCert = false;
                            }
                            else
                            {
                                /* user cancelled */ return;
                            }
                        }
                    }

                    using (var encryptionCertSelectDialog = new EncryptionCertSelectDialog())
                    {
                        if (encryptionCertSelectDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                        {

                            try
                            {
                                // The chosen recipients, and the user's own encryption certificate
                                // unless declined, so that the user can decrypt it too.
                                var recipients = new List<X509Certificate2>(encryptionCertSelectDialog.RecipientList);
                                // The default encryptor certificate is read again here, so a
                                // certificate chosen in the dialog above can be included.
                                // List.Contains uses X509Certificate equality, so a certificate
                                // already picked as a recipient is not added twice.
                                X509Certificate2 ownCert = addOwnEncCert ? defaultCertSettings.GetDefaultPublicEncryptorCertificate() : null;
                                if (ownCert != null && !recipients.Contains(ownCert))
                                {
                                    recipients.Add(ownCert);
                                }
                                this.Session.SetRecipientCertList(recipients);
                                // The flag records that the session now holds a recipient list.
                                // The finally block then resets it to an empty list, whatever
                                // happens afterwards.
                                recipientsSet = true;
                                LongProcessWithStatus.Show(Application.OpenForms["MainForm"],
                                    mLoc.document_encryption, this.Session, () =>
                                    {
                                        if (this.ES3Dossier != null)
                                        {
                                            // Any encryptType other than "dossier" encrypts
                                            // mSelectedDocument. Nothing is encrypted when
                                            // ES3Dossier is null.
                                            if (encryptType == "dossier")
                                            {
                                                this.ES3Dossier.Encrypt();
                                            }
                                            else
                                            {
                                                this.mSelectedDocument.Encrypt();
                                            }
                                        }
                                    }
                                );
                            }
                            catch (Exception)
                            {
                                // Errors while setting recipients or encrypting are shown as a
                                // generic encryption error and are not rethrown.
                                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.enc_err, mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }

                // The model-changed notification also runs when the recipient dialog was dismissed
                // or encryption failed. It is skipped only by the early return or an exception
                // escaping the try block.
                this.OnModelChanged();
            }
            finally
            {
                if (recipientsSet)
                {
                    this.Session.SetRecipientCertList(new List<X509Certificate2>());
                }

                this.RefreshView();
            }
        }

        private void DocumentSymmEncrypt_Click(object sender, EventArgs e)
        {
            if (mSelectedDocument == null)
            {
                return;
            }

            if (sender.Equals(ctsmiDocumentSymmEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DocumentSymmEncryptFromContextMenu);
            }
            else if (sender.Equals(tsmiDocumentSymmEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DocumentSymmEncryptFromMenu);
            }

            var emptySecureString = new SecureString();
            using (var encryptingPassDialog = new EncryptingPassDialog())
            {
                if (encryptingPassDialog.ShowDialog(Application.OpenForms["MainForm"]) ==
                    DialogResult.OK)
                {
                    // Only a confirmed dialog sets the session password. Dismissing the dialog
                    // leaves the session password as it was and still continues to the encryption
                    // step.
                    this.Session.SetEncryptingPassword(encryptingPassDialog.Password, emptySecureString, null);
                }
            }

            try
            {
                // The public encryptor certificate is cleared for the duration of the encryption.
                // The finally block restores it from the default settings and empties the
                // password, even when the user cancels.
                this.Session.SetPublicEncryptorCertificate(null);
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.document_password_encryption, Session, () =>
                        {
                            mSelectedDocument.Encrypt();
                        }) == DialogResult.Cancel)
                {
                    // A cancelled long process skips OnModelChanged but still goes through the
                    // finally block.
                    return;
                }

                this.OnModelChanged();
            }
            finally
            {
                using (var defaultCertSettings = new DefaultCertSettings(false))
                {
                    this.Session.SetPublicEncryptorCertificate(defaultCertSettings.GetDefaultPublicEncryptorCertificate());
                }
                this.Session.SetEncryptingPassword(emptySecureString, emptySecureString, null);

                this.RefreshView();
            }
        }

        private void EdossierSymmEncrypt_Click(object sender, EventArgs e)
        {
            if (sender.Equals(ctsmiEdossierSymmEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DossierSymmEncryptFromContextMenu);
            }
            else if (sender.Equals(tsmiEdossierSymmEncrypt))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DossierSymmEncryptFromMenu);
            }
            var emptySecureString = new SecureString();
            using (var encryptingPassDialog = new EncryptingPassDialog())
            {
                if (encryptingPassDialog.ShowDialog(Application.OpenForms["MainForm"]) ==
                    DialogResult.OK)
                {
                    this.Session.SetEncryptingPassword(encryptingPassDialog.Password, emptySecureString, null);
                }
                else
                {
                    // Unlike the document variant, dismissing the password dialog ends the command
                    // before the session is changed, so there is nothing to restore.
                    return;
                }
            }

            try
            {
                // This follows the same clear, encrypt and restore order as
                // DocumentSymmEncrypt_Click, but encrypts the whole dossier.
                Session.SetPublicEncryptorCertificate(null);
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.dossier_password_encryption, Session, () =>
                        {
                            ES3Dossier.Encrypt();
                        }) == DialogResult.Cancel)
                {
                    return;
                }

                this.OnModelChanged();
            }
            finally
            {
                using (var defaultCertSettings = new DefaultCertSettings(false))
                {
                    this.Session.SetPublicEncryptorCertificate(defaultCertSettings.GetDefaultPublicEncryptorCertificate());
                }
                this.Session.SetEncryptingPassword(emptySecureString, emptySecureString, null);

                this.RefreshView();
            }
        }

        private void DeleteDoc_Click(object sender, EventArgs e)
        {
            if (mSelectedDocument == null)
            {
                return;
            }

            if (sender.Equals(tsbtnDeleteDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteDocumentFromButton);
            }
            else if (sender.Equals(ctsmiDeleteDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteDocumentFromContextMenu);
            }
            else if (sender.Equals(tsmiDeleteDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteDocumentFromMenu);
            }
            else if (sender.Equals(this.treeView1))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteDocumentFromView);
            }
            // Only the file-name part of the document's title appears in the confirmation. Any
            // answer other than Yes aborts.
            using (var dlg = new YesNoDialog(string.Format(mLoc.delete_document_warning, Path.GetFileName(mSelectedDocument.Title)), mLoc.delete_document))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                {
                    return;
                }
            }
            try
            {
                // The document is taken out of the editor synchronizer before it is deleted from
                // the dossier.
                mEditorSynchronizer.Remove(this.mSelectedDocument);
                this.mSelectedDocument.Delete();

                this.OnModelChanged();
                this.RefreshView();

                // The field is cleared only after a successful delete and refresh. After an
                // InvalidOperationException it still refers to the document.
                this.mSelectedDocument = null;
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.document_delete_warn, mLoc.document_delete, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RenameDoc_Click(object sender, EventArgs e)
        {
            if (mSelectedDocument == null)
            {
                return;
            }

            if (sender.Equals(tsmiRenameDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_RenameDocumentFromMenu);
            }
            else if (sender.Equals(ctsmiRenameDoc))
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_RenameDocumentFromContextMenu);
            }

            try
            {
                bool cancelled = false;
                var docTitle = this.mSelectedDocument.Title;
                // The handler can cancel the rename or change the title by ref. A cancel returns,
                // but the finally block still refreshes the view.
                this.OnRenamingDoc(ref cancelled, ref docTitle);
                if (cancelled)
                {
                    return;
                }

                // Setting the title can throw InvalidOperationException, which the catch below
                // turns into a warning message.
                this.mSelectedDocument.Title = docTitle;

                this.OnModelChanged();
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.document_change_warn, mLoc.document_rename, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.RefreshView();
            }
        }

        private void DocMetadata()
        {
            var isCancelled = false;

            // The metadata editor treats the document as signed if either the document itself or
            // the dossier has any signature. mSelectedDocument is dereferenced without a null
            // check, so it must be set before this method runs.
            var isDocSigned = (this.mSelectedDocument.GetSignatures().Count > 0);
            var isDossierSigned = (this.ES3Dossier.GetSignatures().Count > 0);
            string docTitle = this.mSelectedDocument.Title;
            var metadata = this.mSelectedDocument.MetaData;

            // The title and the cancel flag come back by ref. The document's ObjectId is passed
            // along with them.
            this.OnEditDocumentMetaData(isDocSigned || isDossierSigned, ref isCancelled, ref docTitle, metadata, this.mSelectedDocument.ObjectId);
            if (!isCancelled)
            {
                // As in DossierMetadata, the title and metadata are written back and
                // CanParseMetadata is set before the model-changed notification.
                this.mSelectedDocument.Title = docTitle;
                this.mSelectedDocument.MetaData = metadata;
                this.mSelectedDocument.CanParseMetadata = true;

                this.OnModelChanged();
                this.RefreshView();
            }
        }

        private void ctsmiMetadata_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDocumentMetadataFromContextMenu);
            this.DocMetadata();
        }

        private void dokumentumMetaadataiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_EditDocumentMetadataFromMenu);
            this.DocMetadata();
        }

        private bool GetSignatureProperties(out SignProperties signProperties, out SignatureComment signatureComment)
        {
            var isCancelled = false;
            using (var spDialog = new Signatures.SignPropertiesDialog())
            {
                // The view's own handlers are attached to the dialog so they can supply the stored
                // signing properties and persist them.
                spDialog.LoadingSignProperties += this.LoadingSignProperties;
                spDialog.SavingSignProperties += this.SavingSignProperties;
                spDialog.CommentEnabled = true;

                // Comments are allowed by default. For acknowledgements, they are allowed only
                // when the configured acknowledgement version is not version 1.
                if (this.IsAck())
                {
                    spDialog.CommentEnabled = (new AdvancedSettings(false).AcknowledgementVersion != AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1);
                }

                spDialog.GetSignProperties(out signProperties, out signatureComment, out isCancelled);
            }
            // Returns true unless the dialog was cancelled. Both out values are whatever
            // GetSignProperties assigned.
            return !isCancelled;
        }
    }
}

/*
 * Lets the user pick files from a single working directory and signs them together through the
 * session into one dossier, which is then opened in the view container. The grid always ends in a
 * placeholder row whose image cell adds files; every row above it holds one file path relative to
 * the working directory, with a trash image that removes it. The working directory is read from
 * and written to the current user's registry, asked for when the dialog is shown if none is
 * stored, and used as the base URI for the relative paths when signing. The OK button is enabled
 * only while at least one file row exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.XML;
using Dalbetec.Windows.Forms;
using Dalbetec.Sdk.Commons;
using Dalbetec.Localization;
using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// Csak szabványos dokumentumok aláírására használható ablak.
    /// </summary>
    public partial class SignFilesDialog : Form
    {
        /// <summary>
        /// A munkakönyvtár beállítás neve a registryben.
        /// </summary>
        public const string SIGN_FILES_WORK_DIR = "SignFilesWorkDir";

        /// <summary>
        /// Shown in the image cell of file rows; clicking it there deletes the row.
        /// </summary>
        private Image trashImage;
        /// <summary>
        /// Shown in the image cell of the trailing placeholder row; clicking it there opens the
        /// file picker.
        /// </summary>
        private Image plusImage;

        XSignSession Session;
        LocalizedString mLoc;
        DocumentViewContainer viewContainer;

        /// <summary>
        /// Dokumentum aláírása ablak konstruktora.
        /// </summary>
        /// <param name="xSignSession">Aláírás munkamenet</param>
        /// <param name="documentViewContainer">Megnzető komponens</param>
        /// <param name="fileIconCache16x16">Ikonokat tartalmazó objektum</param>
        public SignFilesDialog(XSignSession xSignSession, DocumentViewContainer documentViewContainer, FileIconCache fileIconCache16x16)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            Session = xSignSession;
            viewContainer = documentViewContainer;

            // The icon must be loaded into the cache before it is read from the image list below.
            fileIconCache16x16.LoadIcon("of");
            trashImage = new Bitmap(Resources.trash, new Size(16, 16));
            plusImage = fileIconCache16x16.Images.Images["of"];

            // Creates the placeholder row that addUrl and the click handler expect to be last.
            this.SigFilesDialogDataGrid.Rows.Add("", plusImage);
            // The registry getter yields an empty string when nothing is stored, which
            // SignFilesDialog_Shown checks for.
            this.workdirBox.Text = workDirRegistry;
            this.btnOk.Enabled = false;
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing every selection keeps rows from being shown highlighted.
            this.SigFilesDialogDataGrid.ClearSelection();
        }

        /// <summary>
        /// Strips the folder prefix, adding a trailing separator first; for example
        /// "C:\work\a\b.pdf" with folder "C:\work" gives "a\b.pdf".
        /// </summary>
        private string GetRelativePath(string filespec, string folder)
        {
            if ( !folder.EndsWith(Path.DirectorySeparatorChar.ToString()) )
                folder += Path.DirectorySeparatorChar;
            return filespec.Replace(folder, "");
        }

        /// <summary>
        /// Fills the current placeholder row with the file, turns its image into the trash icon and
        /// appends a fresh placeholder, so the placeholder stays last.
        /// </summary>
        private void addUrl(string url)
        {
            Int32 rowCount = SigFilesDialogDataGrid.Rows.Count;

            SigFilesDialogDataGrid[0, rowCount - 1].Value = GetRelativePath(url, this.workdirBox.Text);
            SigFilesDialogDataGrid[1, rowCount - 1].Value = trashImage;
            SigFilesDialogDataGrid.Rows.Add("", plusImage);

            this.btnOk.Enabled = true;
        }

        private List<Uri> getUrlList()
        {
            List<Uri> urlList = new List<Uri>();

            Int32 rowCount = this.SigFilesDialogDataGrid.Rows.Count;
            // Stops before the last row because it is the placeholder, not a file.
            for (Int32 i = 0; i < rowCount - 1; i++)
            {

                string url = SigFilesDialogDataGrid[0, i].Value as string;
                if (url != null)
                {
                    // Paths are usually relative here and are resolved later against the working
                    // directory base URI passed to SignFiles.
                    urlList.Add(new Uri(url, UriKind.RelativeOrAbsolute));
                }
            }
            return urlList;
        }


        /// <summary>
        /// Runs on mouse-up over a cell: the trash cell of the last row adds files, the trash cell
        /// of any other row deletes that row, clicks in the text column do nothing.
        /// </summary>
        private void SignFiles_cellContentClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            object selectedCell;

            try
            {
                // An index of -1 or beyond the grid throws here and the click is ignored.
                selectedCell = SigFilesDialogDataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            }
            catch (Exception)
            {
                return;
            }
            // csak akkor van értéke a selectedCell-nek ha a trash-es oszlopból
            // választott ki valamit a felhasználó
            if ((e.ColumnIndex == SigFilesDialogDataGrid.Columns["trash"].Index) && (selectedCell != null))
            {
                // nem törlés, hanem új fájl hozzáadása ha utolsó rekord
                if (e.RowIndex == SigFilesDialogDataGrid.Rows.Count - 1)
                {
                    string[] openFileNames = null;
                    using (OpenFileDialog dlg = new OpenFileDialog())
                    {
                        dlg.InitialDirectory = this.workdirBox.Text;
                        // Several files can be added at once; each becomes its own row.
                        dlg.Multiselect = true;
                        dlg.FilterIndex = 1;
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                            openFileNames = dlg.FileNames;
                        else
                            return;
                    }
                    foreach (String url in openFileNames)
                    {
                        // az alapértelmezett munkakonyvtarban levo fajlok
						if (!url.StartsWith(this.workdirBox.Text))
						{
                            MessageBox.Show(this, mLoc.def_directory_choose_from,
                                mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        addUrl(url);
                    }
                    return;
                }
                // ha nem akkor törlés
                else
                {
                    this.SigFilesDialogDataGrid.Rows.RemoveAt(e.RowIndex);
                    // ha mindent töröltek akkor ki kell kapcsolni az ok gombot
                    if (this.SigFilesDialogDataGrid.RowCount <= 1)
                        this.btnOk.Enabled = false;
                }
            }
        }

        /// <summary>
        /// If the last row has received non-empty text, it becomes a file row with a trash icon and
        /// a new placeholder is appended.
        /// </summary>
        private void SigFilesDialogDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            Int32 rowcount = SigFilesDialogDataGrid.Rows.Count;
            if (rowcount != 0)
            {
                string url = SigFilesDialogDataGrid[0, rowcount - 1].Value as string;
                if ((url != null) && (url.Length != 0))
                {
                    SigFilesDialogDataGrid[1, rowcount - 1].Value = trashImage;
                    SigFilesDialogDataGrid.Rows.Add("", plusImage);
                }
                btnOk.Focus();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The role certificate callbacks are registered on the session before signing so that
            // signing can call back into this dialog.
            RoleCertDefaultCallbacks roleCertCallbacks = new RoleCertDefaultCallbacks(this, this.Session);
            this.Session.SetRoleCertCallbacksEx(
                roleCertCallbacks.SelectRoleCallback,
                roleCertCallbacks.StoreUpdatedDataEx,
                roleCertCallbacks.HandleRoleCertError,
                roleCertCallbacks.ClearCache);

            List<Uri> URLs;
            List<String> mimeTypes;
            ForeignDossier signedFile = null;
            try
            {
                URLs = getUrlList();
                mimeTypes = new List<String>();
                foreach (Uri url in URLs)
                {
                    string mime = FileUtils.GetMimeTypeFromExtension(FileUtils.CalculateExtension(url.OriginalString));
                    // Extensions with no known MIME type fall back to the generic binary type.
                    mimeTypes.Add(mime == null ? "application/octet-stream" : mime);
                }

                // Signing runs inside a progress window owned by the main form; cancelling there
                // returns and keeps this dialog open with its file list.
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature, Session, delegate
                {
                    // The trailing backslash makes the working directory a folder base URI that
                    // relative file paths resolve under.
                    signedFile = Session.SignFiles(URLs, mimeTypes, new Uri(this.workdirBox.Text + "\\"));
                }, roleCertCallbacks)
                    == DialogResult.Cancel)
                {
                    return;
                }

                if (signedFile != null)
                {
                    viewContainer.OpenForeignDossier(signedFile);
                }
                this.Close();
            }
            catch ( ActionCancelledException )
            {
                // nem hiba, nem jelenitunk meg semmit
            }
            catch (Exception ex)
            {
                // Other errors are reported and the dialog closes, so the file list is lost.
                ExceptionHandler.HandleException( this, ExceptionHandler.OperationType.Signature, ex, "", "", "" );
                this.Close();
            }

        }

        private void btnWorkdir_Click(object sender, EventArgs e)
        {
            // More than one row means at least one file row besides the placeholder.
            Int32 count = this.SigFilesDialogDataGrid.RowCount;
            // Stays None when the grid holds no files, so the clearing step below runs only after
            // the user has accepted the warning.
            DialogResult result = DialogResult.None;
            if(count > 1)
            {
                // Warning for non-empty dialog
                result = MessageBox.Show(this, mLoc.def_directory_change,
                    mLoc.warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                    return;
            }

            // Folder Browser Dialog
            DialogResult FDresult = FolderDialog();
            if (FDresult != DialogResult.Cancel)
            {
                // Clear table
                if (result == DialogResult.OK)
                {
                    // Removes the count minus one file rows from the top; with count 4, three rows
                    // go and only the placeholder remains.
                    for (int i=0; i<count-1; i++)
                        this.SigFilesDialogDataGrid.Rows.RemoveAt(0);
                      
                    this.btnOk.Enabled = false;
                }
            }

        }

        /// <summary>
        /// A munkakönyvtár tárolása a registryben.
        /// </summary>
        public string workDirRegistry
        {
            get
            {
                using (Microsoft.Win32.RegistryKey eszignoKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0"
                    , false))
                {
                    // A missing key or value gives an empty string, because converting a null
                    // object to a string returns empty.
                    return Convert.ToString(eszignoKey == null ? null : eszignoKey.GetValue(SIGN_FILES_WORK_DIR, null));
                }
            }
            set
            {
                // The key is created if it does not yet exist, so the first save also works.
                using (Microsoft.Win32.RegistryKey eszignoKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0"))
                {
                    eszignoKey.SetValue(SIGN_FILES_WORK_DIR, value,Microsoft.Win32.RegistryValueKind.String);
                }

            }
        }

        private void SignFilesDialog_Shown(object sender, EventArgs e)
        {
            // Check for default directory
            if (this.workdirBox.Text == "")
            {
                MessageBox.Show(this, mLoc.choose_def_directory,
                    this.lblWorkdir.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (FolderDialog() != DialogResult.OK)
                    this.Close();
            }
            
        }

        /// <summary>
        /// Shows a folder browser starting at the current working directory; only on OK is the
        /// choice saved to the registry and shown in the text box, and the result is returned so
        /// callers can decide whether to clear or close.
        /// </summary>
        private DialogResult FolderDialog()
        {
            DialogResult result;
            
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.SelectedPath = workdirBox.Text;
                result = folderDialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    workDirRegistry = folderDialog.SelectedPath;
                    this.workdirBox.Text = folderDialog.SelectedPath;
                }
            }
            return result;
        }
    }

}

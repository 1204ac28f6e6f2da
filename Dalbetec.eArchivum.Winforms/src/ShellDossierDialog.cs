/*
 * Collects documents into a ShellDossier, lets the user edit its metadata in a property grid and
 * saves it as an .es3 file. Documents arrive through the add button, which does not expand
 * folders, or by drag and drop, which does, and each change redraws the list and the size label.
 * Saving checks the size limits, asks for a path, writes the file and registers it with the
 * FileManager; a dossier that is already registered has its new file deleted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using Dalbetec.XSign4Net;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Builds a shell dossier ("burokakta") around the chosen documents, with its title and
    /// descriptive metadata, saves it as an e-dossier and adds it to the sendable files. The total
    /// size of the content may not exceed Program.SHELL_DOSSIER_SIZE_LIMIT; above
    /// Program.OVERSIZE_LIMIT the user is asked first.
    /// </summary>
    public class ShellDossierDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ShellDossierDialog));

        private readonly FileManager mFileManager;
        /// <summary>
        /// The dossier belongs to this dialog alone; its Documents list drives both the list view
        /// and the size calculation.
        /// </summary>
        private readonly ShellDossier mShellDossier;

        private Label lTitle;
        private TextBox tbTitle;
        private Label lDocuments;
        private ListView lvDocuments;
        private Button btnAddFiles;
        private Button btnRemove;
        private Label lSize;
        private Label lMetaData;
        private PropertyGrid pgMetaData;
        private Button btnSave;
        private Button btnCancel;

        public ShellDossierDialog(FileManager fileManager, XSignSession xSignSession)
        {
            mFileManager = fileManager;
            mShellDossier = new ShellDossier(xSignSession);
            InitializeComponent();
            // The property grid edits the dossier's metadata object directly, so no copying back
            // is needed when saving.
            pgMetaData.SelectedObject = mShellDossier.DossierMetaData;
            // The first refresh sets the size label and disables Save while there are no
            // documents.
            RefreshDocuments();
        }

        /// <summary>
        /// Adds files to the dossier's content; a folder adds the files under it when
        /// expandDirectories is set and is skipped otherwise. A file already in the content is not
        /// added twice.
        /// </summary>
        public void AddFiles(IEnumerable<string> paths, bool expandDirectories)
        {
            foreach (string path in paths)
            {
                if (Directory.Exists(path))
                {
                    // Folders are expanded recursively with expandDirectories false, which is
                    // enough because GetFiles with AllDirectories already returns only files.
                    // Folders picked without expansion are ignored silently.
                    if (expandDirectories)
                    {
                        AddFiles(Directory.GetFiles(path, "*", SearchOption.AllDirectories), false);
                    }
                    continue;
                }

                string fullPath = Path.GetFullPath(path);
                // Duplicates are detected by the full path with an ordinal comparison, so the same
                // file written with different letter case, such as "C:\a.txt" and "c:\A.txt", is
                // added twice.
                if (!mShellDossier.Documents.Any(doc => string.Equals(doc.FullName, fullPath, StringComparison.Ordinal)))
                {
                    log.DebugFormat("Document added to shell dossier: {0}", fullPath);
                    mShellDossier.Documents.Add(new FileInfo(fullPath));
                }
            }
            // The list is redrawn once per batch; a recursive call for a folder redraws too.
            RefreshDocuments();
        }

        private void RefreshDocuments()
        {
            lvDocuments.Items.Clear();
            foreach (FileInfo doc in mShellDossier.Documents)
            {
                var item = new ListViewItem(doc.Name) { Tag = doc, ToolTipText = doc.FullName };
                item.SubItems.Add(string.Format("{0:N0}", doc.Length));
                lvDocuments.Items.Add(item);
            }
            long size = mShellDossier.CalculateContentSize();
            lSize.Text = string.Format("Tartalom mérete: {0:N0} bájt (legfeljebb {1:N0} bájt)", size, Program.SHELL_DOSSIER_SIZE_LIMIT);
            // Going over the limit only colours the label red and leaves Save enabled;
            // btnSave_Click checks the limit again and refuses.
            lSize.ForeColor = size > Program.SHELL_DOSSIER_SIZE_LIMIT ? Color.Red : SystemColors.ControlText;
            // Save is enabled only while there is at least one document, which btnSave_Click
            // relies on when it reads Documents[0].
            btnSave.Enabled = mShellDossier.Documents.Count > 0;
        }

        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = "Minden típus (*.*)|*.*";
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddFiles(openFileDialog.FileNames, false);
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvDocuments.SelectedItems)
            {
                // Each item's Tag holds the FileInfo from Documents, so the list entry itself is
                // removed.
                mShellDossier.Documents.Remove((FileInfo)item.Tag);
            }
            RefreshDocuments();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                long size = mShellDossier.CalculateContentSize();
                // Above the hard limit saving is refused. Between OVERSIZE_LIMIT and that limit
                // the user must answer Yes to go on.
                if (size > Program.SHELL_DOSSIER_SIZE_LIMIT)
                {
                    MessageBox.Show(this, string.Format("A burokakta tartalma nem lehet nagyobb {0:N0} bájtnál.", Program.SHELL_DOSSIER_SIZE_LIMIT),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (size > Program.OVERSIZE_LIMIT
                    && MessageBox.Show(this, string.Format("A burokakta tartalma nagyobb {0:N0} bájtnál, a küldése sokáig tarthat. Folytatja?", Program.OVERSIZE_LIMIT),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }

                string path;
                using (var saveFileDialog = new SaveFileDialog())
                {
                    FileInfo first = mShellDossier.Documents[0];
                    // The default name is the title, or the first document's name without its
                    // extension. Invalid characters are replaced by splitting and joining with
                    // "_"; for example "a:/b" gives "a__b.es3".
                    string name = string.IsNullOrEmpty(tbTitle.Text) ? Path.GetFileNameWithoutExtension(first.Name) : tbTitle.Text;
                    saveFileDialog.InitialDirectory = first.DirectoryName;
                    saveFileDialog.FileName = string.Join("_", name.Split(Path.GetInvalidFileNameChars())) + ".es3";
                    saveFileDialog.Filter = string.Format("e-akta (*{0})|*{0}", ".es3");
                    if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    path = saveFileDialog.FileName;
                }

                log.DebugFormat("Saving shell dossier: {0}", path);
                // The wait cursor is reset in the finally block, which also covers the early
                // returns after this point.
                Cursor = Cursors.WaitCursor;
                // The file is written before registration, which is why a duplicate dossier needs
                // the delete below.
                mShellDossier.Save(path, tbTitle.Text);
                try
                {
                    mFileManager.AddShellDossier(mShellDossier);
                }
                catch (FileAlreadyAddedException ex)
                {
                    // The dossier is not archived twice, so the file made just now is not kept.
                    File.Delete(path);
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The dialog closes with OK only after both writing and registration succeed; any
                // other failure keeps it open after the error dialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                log.Error("Error while creating shell dossier.", ex);
                ExceptionDialog.ShowExceptionDialog(this, Text, "Hiba a burokakta készítése közben!", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Dropped paths go to AddFiles with folder expansion, while the add button passes false.
        /// </summary>
        private void InitializeComponent()
        {
            lTitle = new Label();
            tbTitle = new TextBox();
            lDocuments = new Label();
            lvDocuments = new ListView();
            btnAddFiles = new Button();
            btnRemove = new Button();
            lSize = new Label();
            lMetaData = new Label();
            pgMetaData = new PropertyGrid();
            btnSave = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lTitle.AutoSize = true;
            lTitle.Location = new Point(12, 15);
            lTitle.Text = "Cím:";

            tbTitle.Location = new Point(90, 12);
            tbTitle.Name = "tbTitle";
            tbTitle.Size = new Size(450, 20);

            lDocuments.AutoSize = true;
            lDocuments.Location = new Point(12, 42);
            lDocuments.Text = "Dokumentumok:";

            lvDocuments.AllowDrop = true;
            lvDocuments.Columns.Add("Név", 330);
            lvDocuments.Columns.Add("Méret (bájt)", 100);
            lvDocuments.FullRowSelect = true;
            lvDocuments.Location = new Point(12, 60);
            lvDocuments.Name = "lvDocuments";
            lvDocuments.ShowItemToolTips = true;
            lvDocuments.Size = new Size(448, 150);
            lvDocuments.View = View.Details;
            lvDocuments.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            lvDocuments.DragDrop += (s, e) => AddFiles((string[])e.Data.GetData(DataFormats.FileDrop), true);

            btnAddFiles.Location = new Point(466, 60);
            btnAddFiles.Name = "btnAddFiles";
            btnAddFiles.Size = new Size(75, 23);
            btnAddFiles.Text = "Hozzáadás...";
            btnAddFiles.Click += btnAddFiles_Click;

            btnRemove.Location = new Point(466, 89);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(75, 23);
            btnRemove.Text = "Eltávolítás";
            btnRemove.Click += btnRemove_Click;

            lSize.AutoSize = true;
            lSize.Location = new Point(12, 215);
            lSize.Name = "lSize";

            lMetaData.AutoSize = true;
            lMetaData.Location = new Point(12, 238);
            lMetaData.Text = "Metaadatok:";

            pgMetaData.HelpVisible = false;
            pgMetaData.Location = new Point(12, 256);
            pgMetaData.Name = "pgMetaData";
            pgMetaData.Size = new Size(529, 180);
            pgMetaData.ToolbarVisible = false;

            btnSave.Location = new Point(385, 446);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(75, 23);
            btnSave.Text = "Mentés...";
            btnSave.Click += btnSave_Click;

            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(466, 446);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Mégse";

            CancelButton = btnCancel;
            ClientSize = new Size(553, 481);
            Controls.AddRange(new Control[] { lTitle, tbTitle, lDocuments, lvDocuments, btnAddFiles, btnRemove, lSize, lMetaData, pgMetaData, btnSave, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ShellDossierDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Burokakta készítése";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

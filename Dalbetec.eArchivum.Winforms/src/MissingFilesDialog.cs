/*
 * Lets the user remove register rows whose files are gone from their recorded path. The caller
 * passes the rows to the ShowDialog overload, which lists them with each row kept in the item's
 * Tag. The remove button takes the checked items, removes each row through the shared FileManager,
 * drops it from the list and saves once at the end, while the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Lists the registered files that are no longer at their saved path. The checked ones can be
    /// removed from the register (FileManager.Remove, then saved); the rest stay as they are and are
    /// reported again at the next refresh.
    /// </summary>
    public class MissingFilesDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MissingFilesDialog));

        private readonly FileManager mFileManager;
        private Label lMessage;
        private ListView lvFiles;
        private Button btnRemove;
        private Button btnClose;

        public MissingFilesDialog(FileManager fileManager)
        {
            mFileManager = fileManager;
            InitializeComponent();
        }

        /// <summary>
        /// Old items are cleared first, so one instance can be shown again with a new list.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, List<DSFileMeta.FileMetaRow> missingFiles)
        {
            lvFiles.Items.Clear();
            foreach (DSFileMeta.FileMetaRow fileMeta in missingFiles)
            {
                var item = new ListViewItem(fileMeta.FileName) { Tag = fileMeta };
                item.SubItems.Add(fileMeta.Path);
                lvFiles.Items.Add(item);
            }
            return ShowDialog(owner);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // The checked items are copied into a list first, because removing items from
                // lvFiles inside the loop would change CheckedItems while it is being enumerated.
                var removables = lvFiles.CheckedItems.Cast<ListViewItem>().ToList();
                if (removables.Count == 0)
                {
                    // With nothing checked the method returns before Save, so the register is not
                    // written.
                    return;
                }
                foreach (ListViewItem item in removables)
                {
                    var fileMeta = (DSFileMeta.FileMetaRow)item.Tag;
                    log.DebugFormat("Removing missing file from the register: {0}", fileMeta.Path);
                    mFileManager.Remove(fileMeta);
                    lvFiles.Items.Remove(item);
                }
                // Save runs once after all removals; if a removal throws, the error dialog appears
                // instead and this Save is skipped for the whole batch.
                mFileManager.Save();
            }
            catch (Exception ex)
            {
                log.Error("Error while removing missing files.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hiányzó fájlok", "Hiba a fájlok eltávolítása közben!", ex);
            }
        }

        /// <summary>
        /// The remove button has no DialogResult, so removing rows never closes the dialog; only
        /// btnClose does.
        /// </summary>
        private void InitializeComponent()
        {
            lMessage = new Label();
            lvFiles = new ListView();
            btnRemove = new Button();
            btnClose = new Button();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Name = "lMessage";
            lMessage.Size = new Size(480, 32);
            lMessage.Text = "A következő fájlok nem találhatók a nyilvántartásban szereplő helyen. A kijelölt fájlokat eltávolíthatja a nyilvántartásból.";

            lvFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvFiles.CheckBoxes = true;
            lvFiles.Columns.Add("Név", 160);
            lvFiles.Columns.Add("Elérési út", 300);
            lvFiles.FullRowSelect = true;
            lvFiles.Location = new Point(12, 44);
            lvFiles.Name = "lvFiles";
            lvFiles.Size = new Size(480, 200);
            lvFiles.View = View.Details;

            btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnRemove.Location = new Point(262, 254);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(149, 23);
            btnRemove.Text = "Eltávolítás a nyilvántartásból";
            btnRemove.Click += btnRemove_Click;

            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Location = new Point(417, 254);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.Text = "Bezárás";

            CancelButton = btnClose;
            ClientSize = new Size(504, 289);
            Controls.Add(lMessage);
            Controls.Add(lvFiles);
            Controls.Add(btnRemove);
            Controls.Add(btnClose);
            MinimizeBox = false;
            Name = "MissingFilesDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Hiányzó fájlok";
            ResumeLayout(false);
        }
    }
}

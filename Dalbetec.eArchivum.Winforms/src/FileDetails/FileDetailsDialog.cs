/*
 * Shows the stored properties of one register row as name/value pairs in a read-only, header-less
 * list. Assigning FileMeta is what fills the list, and each assignment rebuilds it from scratch.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dalbetec.Common;
using Dalbetec.eArchivum.Winforms.Localization;

namespace Dalbetec.eArchivum.Winforms.FileDetails
{
    /// <summary>
    /// The properties of one registered file ("E-akta tulajdonságai"): name, place, size, status,
    /// the dates of sending and archiving, the acknowledgement, the comment and the stored hashes.
    /// Read only.
    /// </summary>
    public class FileDetailsDialog : Form
    {
        /// <summary>
        /// The row being shown; while it is null the list stays empty.
        /// </summary>
        private DSFileMeta.FileMetaRow mFileMeta;
        private ListView lvDetails;
        private Button btnClose;

        public FileDetailsDialog()
        {
            InitializeComponent();
        }

        public DSFileMeta.FileMetaRow FileMeta
        {
            get { return mFileMeta; }
            // Every assignment, including of the same row, clears and refills the list, so the
            // setter also serves as a refresh.
            set
            {
                mFileMeta = value;
                FillDetails();
            }
        }

        private void AddRow(string name, string value)
        {
            var item = new ListViewItem(name);
            // A null value becomes an empty string, so every row always has its value column.
            item.SubItems.Add(value ?? string.Empty);
            lvDetails.Items.Add(item);
        }

        private void FillDetails()
        {
            // The list is cleared before the null check, so assigning null empties any rows left
            // from a previous file.
            lvDetails.Items.Clear();
            if (mFileMeta == null)
            {
                return;
            }

            Text = string.Format("{0} tulajdonságai", mFileMeta.FileName);
            AddRow("Név", mFileMeta.FileName);
            AddRow("Elérési út", mFileMeta.Path);
            // Size and modification time are read from disk only when both checks pass; otherwise
            // a single note replaces the size and no "Módosítva" row is added.
            if (mFileMeta.IsLocallyAvailable() && mFileMeta.FileInfo.Exists)
            {
                AddRow("Méret", string.Format("{0:N0} bájt", mFileMeta.FileInfo.Length));
                AddRow("Módosítva", mFileMeta.FileInfo.LastWriteTime.ToString("g"));
            }
            else
            {
                AddRow("Méret", "A fájl lokálisan nem érhető el.");
            }
            AddRow("Státusz", StringLocalizer.ToString(mFileMeta.Status));
            AddRow("Törölt", mFileMeta.IsDeleted() ? "igen" : "nem");
            // The optional columns are tested with their Is…Null methods before being read, and an
            // unset value shows as an empty cell.
            AddRow("Elküldve", mFileMeta.IsSentDateNull() ? string.Empty : mFileMeta.SentDate.ToString("g"));
            AddRow("Archiválva", mFileMeta.IsConfirmedDateNull() ? string.Empty : mFileMeta.ConfirmedDate.ToString("g"));
            AddRow("Átvételi elismervény", mFileMeta.IsAcknowledgementPathNull() ? string.Empty : mFileMeta.AcknowledgementPath);
            AddRow("Megjegyzés", mFileMeta.IsCommentNull() ? string.Empty : mFileMeta.Comment);
            // One row is added per stored hash, labelled with its algorithm name and showing the
            // value as hex.
            foreach (DSFileMeta.HashRow hash in mFileMeta.GetHashRows())
            {
                AddRow(string.Format("{0} lenyomat", hash.HashAlgorithmName), ConvertEx.ByteArrayToHexString(hash.HashValue));
            }
        }

        /// <summary>
        /// The close button is both AcceptButton and CancelButton, so Enter and Esc close the
        /// dialog as well.
        /// </summary>
        private void InitializeComponent()
        {
            lvDetails = new ListView();
            btnClose = new Button();
            SuspendLayout();

            lvDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvDetails.Columns.Add("Tulajdonság", 140);
            lvDetails.Columns.Add("Érték", 420);
            lvDetails.FullRowSelect = true;
            lvDetails.HeaderStyle = ColumnHeaderStyle.None;
            lvDetails.Location = new Point(12, 12);
            lvDetails.Name = "lvDetails";
            lvDetails.Size = new Size(580, 250);
            lvDetails.View = View.Details;

            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Location = new Point(517, 272);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.Text = "Bezárás";

            AcceptButton = btnClose;
            CancelButton = btnClose;
            ClientSize = new Size(604, 307);
            Controls.Add(lvDetails);
            Controls.Add(btnClose);
            MinimizeBox = false;
            Name = "FileDetailsDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Tulajdonságok";
            ResumeLayout(false);
        }
    }
}

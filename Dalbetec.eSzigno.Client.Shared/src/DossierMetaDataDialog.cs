/*
 * Edits the title and metadata of a dossier or document as a grid of name and value rows, or
 * collects archive metadata. The constructor builds its rows through the DialogLayout helpers. In
 * archive mode it prefills one read-only name for each ArchiveData.MaxLengths key. The caller then
 * sets Title, ObjectID, Metadata and ReadOnly and shows the dialog. When the dialog closes with
 * OK, Store writes the grid back into the Metadata dictionary; AdditionalData gives the filled
 * rows for the archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Shows and edits the title and metadata of a dossier or document. For archive metadata the
    /// Dublin Core fields of ArchiveData are offered and the filled ones come back in
    /// AdditionalData.
    /// </summary>
    public class DossierMetaDataDialog : DialogLayout
    {
        /// <summary>
        /// Fixed at construction; the ReadOnly setter uses it so that adding rows stays off in
        /// archive mode.
        /// </summary>
        private readonly MetaDataEventArgs.OType mType;
        private readonly TextBox mTitle;
        private readonly TextBox mObjectId;
        private readonly DataGridView mGrid;
        /// <summary>
        /// The caller's own dictionary; the setter stores the reference and Store edits it
        /// directly.
        /// </summary>
        private IDictionary<string, MetaDataValue> mMetadata;
        private bool mReadOnly;

        public DossierMetaDataDialog(MetaDataEventArgs.OType type)
        {
            LocalizedString loc = LocalizedString.Instance;
            mType = type;
            Text = loc.metadata_title;
            AddLabel(loc.title);
            mTitle = AddRow(new TextBox { Width = 460 });
            AddLabel(loc.object_id);
            mObjectId = AddRow(new TextBox { Width = 460, ReadOnly = true });
            mGrid = AddRow(new DataGridView
            {
                Width = 460, Height = 220, AllowUserToAddRows = true, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            });
            mGrid.Columns.Add("name", loc.metadata_name);
            mGrid.Columns.Add("value", loc.metadata_value);
            if (type == MetaDataEventArgs.OType.archive)
            {
                // Archive metadata has no title or object id, so both text boxes are hidden.
                mTitle.Visible = mObjectId.Visible = false;
                mGrid.AllowUserToAddRows = false;
                foreach (string field in ArchiveData.MaxLengths.Keys)
                {
                    // One row per field with an empty value, in the enumeration order of the
                    // MaxLengths keys. The name column is then made read-only so the set of names
                    // cannot change.
                    mGrid.Rows.Add(field, "");
                }
                mGrid.Columns[0].ReadOnly = true;
            }
            // The buttons reach DialogLayout in this order, Cancel first.
            AddButton(loc.cancel, DialogResult.Cancel);
            AddButton("OK", DialogResult.OK);
        }

        /// <summary>
        /// The edits are taken when the dialog closes with OK (Mono may close it before the
        /// button's Click).
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Store runs before base.OnFormClosing, so FormClosing handlers already see the
            // written metadata.
            if (DialogResult == DialogResult.OK)
            {
                Store();
            }
            base.OnFormClosing(e);
        }

        public string Title
        {
            get { return mTitle.Text; }
            set { mTitle.Text = value; }
        }

        public string ObjectID
        {
            get { return mObjectId.Text; }
            set { mObjectId.Text = value; }
        }

        public bool TitleReadOnly
        {
            get { return mTitle.ReadOnly; }
            set { mTitle.ReadOnly = value; }
        }

        /// <summary>
        /// Nothing can be changed; OK only closes the dialog.
        /// </summary>
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set
            {
                mReadOnly = value;
                mTitle.ReadOnly = value;
                mGrid.ReadOnly = value;
                // Turning read-only off brings row adding back, except in archive mode.
                mGrid.AllowUserToAddRows = !value && mType != MetaDataEventArgs.OType.archive;
            }
        }

        /// <summary>
        /// The metadata shown; on OK the edited rows are written back into the same dictionary.
        /// </summary>
        public IDictionary<string, MetaDataValue> Metadata
        {
            get { return mMetadata; }
            set
            {
                mMetadata = value;
                // The grid is rebuilt with one row per entry, and a null value is shown empty. A
                // null dictionary leaves the grid empty and makes Store return without writing.
                mGrid.Rows.Clear();
                if (value != null)
                {
                    foreach (var entry in value)
                    {
                        mGrid.Rows.Add(entry.Key, entry.Value != null ? entry.Value.Value : "");
                    }
                }
            }
        }

        /// <summary>
        /// The filled rows by name (the archive metadata).
        /// </summary>
        public Dictionary<string, string> AdditionalData
        {
            get
            {
                // Rows with an empty value are dropped; rows (title, "Report") and (creator, "")
                // give one entry. ToDictionary needs distinct names, which the archive rows have
                // because they come from dictionary keys and cannot be edited.
                return Rows().Where(r => !String.IsNullOrEmpty(r.Value)).ToDictionary(r => r.Key, r => r.Value);
            }
        }

        private IEnumerable<KeyValuePair<string, string>> Rows()
        {
            foreach (DataGridViewRow row in mGrid.Rows)
            {
                // Rows without a name and the grid's placeholder row for new entries are skipped;
                // a missing value becomes "".
                string name = row.Cells[0].Value as string;
                if (!row.IsNewRow && !String.IsNullOrEmpty(name))
                {
                    yield return new KeyValuePair<string, string>(name, (row.Cells[1].Value as string) ?? "");
                }
            }
        }

        private void Store()
        {
            // EndEdit commits a cell that is still being edited; otherwise the last value typed
            // would not be in the cells read below.
            mGrid.EndEdit();
            if (mReadOnly || mMetadata == null)
            {
                return;
            }
            var rows = Rows().ToList();
            // Names that are no longer in the grid are removed. The keys are copied with ToList
            // first because the dictionary cannot change while its keys are being enumerated.
            foreach (string removed in mMetadata.Keys.Where(k => !rows.Any(r => r.Key == k)).ToList())
            {
                mMetadata.Remove(removed);
            }
            foreach (var row in rows)
            {
                MetaDataValue value;
                // An existing MetaDataValue is updated directly, so its other members are kept; a
                // missing or null value is replaced by a new object. When a name appears in two
                // rows, the later row's value wins.
                if (mMetadata.TryGetValue(row.Key, out value) && value != null)
                {
                    value.Value = row.Value;
                }
                else
                {
                    mMetadata[row.Key] = new MetaDataValue() { Value = row.Value };
                }
            }
        }
    }
}

/*
 * Lists the archived files that the local register lacks and lets the user tick which ones to add.
 * The ticked files go to the model, which registers them in the background. The constructor
 * subscribes to the model's progress and completion events, and Dispose removes those handlers so
 * a model that outlives the dialog no longer calls into it. Each progress event removes a
 * successfully added file from the list, so after completion the remaining rows are the files left
 * out. The summary text and the Add button are both computed from that remainder. While the model
 * is busy, closing is refused and a cancel request is sent instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.Common;
using Dalbetec.eArchivum.Synchronization;
using Dalbetec.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Synchronization
{
    /// <summary>
    /// Shows the result of the comparison: the archived files the register lacks, checked for
    /// adding, and (through SetError) the problems found, such as files missing from the server.
    /// "Hozzáadás" adds the checked files to the register in the background.
    /// </summary>
    public class SynchronizeDialog : Form
    {
        private readonly SynchronizationModel mModel;
        private Label lSummary;
        private Label lError;
        private ListView lvMissings;
        private ProgressBar progressBar1;
        private Button btnAdd;
        private Button btnClose;

        public SynchronizeDialog(SynchronizationModel model)
        {
            mModel = model;
            InitializeComponent();
            // Both handlers update controls directly, so these events have to arrive on the UI
            // thread.
            mModel.AddMissingProgressChanged += mModel_AddMissingProgressChanged;
            mModel.AddMissingsCompleted += mModel_AddMissingsCompleted;
            // Filling needs the controls, so it must follow InitializeComponent; every row starts
            // ticked.
            FillMissings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mModel.AddMissingProgressChanged -= mModel_AddMissingProgressChanged;
                mModel.AddMissingsCompleted -= mModel_AddMissingsCompleted;
            }
            base.Dispose(disposing);
        }

        public void SetError(string message)
        {
            lError.Text = message;
            lError.Visible = !string.IsNullOrEmpty(message);
        }

        private void FillMissings()
        {
            lvMissings.Items.Clear();
            foreach (MissingFile missing in mModel.Differences.MissingFromLocal)
            {
                var item = new ListViewItem(missing.FileName) { Tag = missing, Checked = true };
                // An entry without an archive date gets an empty cell; "g" gives the current
                // culture's short date and time.
                item.SubItems.Add(missing.Entry.ArchivedDate.HasValue ? missing.Entry.ArchivedDate.Value.ToString("g") : string.Empty);
                lvMissings.Items.Add(item);
            }
            lSummary.Text = string.Format("Az archívumban {0} olyan akta található, amely a helyi nyilvántartásból hiányzik.", lvMissings.Items.Count);
            // With nothing missing there is nothing to add, so the button starts disabled.
            btnAdd.Enabled = lvMissings.Items.Count > 0;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            List<MissingFile> missings = lvMissings.CheckedItems.Cast<ListViewItem>().Select(item => (MissingFile)item.Tag).ToList();
            // If the user unticks every row, the click does nothing rather than starting empty
            // work.
            if (missings.Count == 0)
            {
                return;
            }
            // Both buttons stay off until AddMissingsCompleted, so the work cannot be started
            // twice and the close button cannot interrupt it.
            btnAdd.Enabled = false;
            btnClose.Enabled = false;
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            mModel.AddMissingsAsync(missings);
        }

        private void mModel_AddMissingProgressChanged(SynchronizationModel sender, AddMissingProgChanged e)
        {
            // Clamped to the bar's default 0 to 100 range, because an out-of-range Value throws;
            // for example, 105 shows as 100.
            progressBar1.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            foreach (ListViewItem item in lvMissings.Items)
            {
                // Matches by reference against the MissingFile held in Tag, and failed files stay
                // listed. The loop breaks right after Remove, so the collection is never
                // enumerated after it has changed.
                if (item.Tag == e.Current && e.Success)
                {
                    lvMissings.Items.Remove(item);
                    break;
                }
            }
        }

        private void mModel_AddMissingsCompleted(SynchronizationModel sender, AsyncWorkResult<int> completedEventArgs)
        {
            progressBar1.Visible = false;
            btnClose.Enabled = true;
            if (completedEventArgs.Error != null)
            {
                ExceptionDialog.ShowExceptionDialog(this, "Nyilvántartás szinkronizálása", "Hiba az akták nyilvántartásba vétele közben!", completedEventArgs.Error);
            }
            else
            {
                // Example: with 10 rows, 7 ticked and 6 of those added, 4 rows remain: the 3
                // unticked files plus the 1 that failed.
                lSummary.Text = string.Format("{0} akta felvéve a nyilvántartásba; {1} akta maradt ki.", completedEventArgs.Result, lvMissings.Items.Count);
            }
            // Re-enabled only while rows remain, so unticked or failed files can be tried again.
            btnAdd.Enabled = lvMissings.Items.Count > 0;
        }

        private void SynchronizeDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is refused and the model is asked to stop; the user has to close again
            // once the work has ended.
            if (mModel.Busy)
            {
                e.Cancel = true;
                mModel.Cancel();
            }
        }

        private void InitializeComponent()
        {
            lSummary = new Label();
            lError = new Label();
            lvMissings = new ListView();
            progressBar1 = new ProgressBar();
            btnAdd = new Button();
            btnClose = new Button();
            SuspendLayout();

            lSummary.AutoSize = true;
            lSummary.Location = new Point(12, 12);
            lSummary.Name = "lSummary";

            lError.AutoSize = true;
            lError.ForeColor = Color.Red;
            lError.Location = new Point(12, 34);
            lError.Name = "lError";
            lError.Visible = false;

            lvMissings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvMissings.CheckBoxes = true;
            lvMissings.Columns.Add("Akta", 330);
            lvMissings.Columns.Add("Archiválva", 130);
            lvMissings.FullRowSelect = true;
            lvMissings.Location = new Point(12, 56);
            lvMissings.Name = "lvMissings";
            lvMissings.Size = new Size(480, 220);
            lvMissings.View = View.Details;

            progressBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Location = new Point(12, 286);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(300, 18);
            progressBar1.Visible = false;

            btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAdd.Location = new Point(322, 283);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(89, 23);
            btnAdd.Text = "Hozzáadás";
            btnAdd.Click += btnAdd_Click;

            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.OK;
            btnClose.Location = new Point(417, 283);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.Text = "Bezárás";

            CancelButton = btnClose;
            ClientSize = new Size(504, 318);
            Controls.Add(lSummary);
            Controls.Add(lError);
            Controls.Add(lvMissings);
            Controls.Add(progressBar1);
            Controls.Add(btnAdd);
            Controls.Add(btnClose);
            MinimizeBox = false;
            Name = "SynchronizeDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Nyilvántartás szinkronizálása";
            FormClosing += SynchronizeDialog_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

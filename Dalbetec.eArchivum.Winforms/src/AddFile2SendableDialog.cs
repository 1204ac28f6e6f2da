/*
 * Runs FileAdder over the given paths on a background AsyncWorker and mirrors its progress in the
 * dialog. The caller passes the paths through the ShowDialog overload, which stores them; the
 * Shown handler then starts the worker with them. Progress events switch the bar between marquee
 * while files are being collected and percentage blocks while they are being added. The completion
 * handler either closes the modal dialog by setting DialogResult or turns it into a report listing
 * the files already registered. A close request while the worker runs becomes a cancel request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Common;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Adds files and the archivable files of folders to the register as sendable (FileAdder), in
    /// the background, showing the progress. When it is done the dialog closes by itself, unless
    /// some files were already registered: those are listed and the user closes the dialog, or,
    /// with Silent set, it closes anyway.
    /// </summary>
    public class AddFile2SendableDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AddFile2SendableDialog));

        /// <summary>
        /// Created once in the constructor around FileAdder.AddAll, so a dialog instance has a
        /// single worker and the same handlers throughout.
        /// </summary>
        private readonly AsyncWorker<IEnumerable<string>, FileAdder.ProgressChangedArgs, FileAdder.CompletedArgs> mWorker;
        /// <summary>
        /// Set only by the ShowDialog overload; calling the inherited ShowDialog directly leaves it
        /// null, and it is passed to the worker as it is.
        /// </summary>
        private IEnumerable<string> mPaths;

        private Label lMessage;
        private ProgressBar progressBar1;
        private ListView lvAlreadyAdded;
        private Button btnCancel;

        public AddFile2SendableDialog(FileManager fileManager)
        {
            InitializeComponent();
            mWorker = new AsyncWorker<IEnumerable<string>, FileAdder.ProgressChangedArgs, FileAdder.CompletedArgs>(new FileAdder(fileManager).AddAll);
            mWorker.ProgressChangedEvent += mWorker_ProgressChangedEvent;
            mWorker.CompletedEvent += mWorker_CompletedEvent;
        }

        /// <summary>No list of the already registered files is shown; the dialog always closes by itself.</summary>
        public bool Silent { get; set; }

        public DialogResult ShowDialog(IWin32Window owner, IEnumerable<string> paths)
        {
            mPaths = paths;
            return ShowDialog(owner);
        }

        private void AddFile2SendableDialog_Shown(object sender, EventArgs e)
        {
            // Started once the dialog runs its message loop, so the events come back on this thread.
            mWorker.WorkAsynch(mPaths);
        }

        private void mWorker_ProgressChangedEvent(AsyncWorker<IEnumerable<string>, FileAdder.ProgressChangedArgs, FileAdder.CompletedArgs> sender, FileAdder.ProgressChangedArgs e)
        {
            if (e.Collecting)
            {
                progressBar1.Style = ProgressBarStyle.Marquee;
                // CollectorProgressChanged can be null, in which case only the prefix is shown.
                lMessage.Text = string.Format("Fájlok keresése: {0}", e.CollectorProgressChanged != null ? e.CollectorProgressChanged.CurrentDirectory : string.Empty);
            }
            else
            {
                progressBar1.Style = ProgressBarStyle.Blocks;
                // The percentage is clamped because a ProgressBar throws outside its 0 to 100
                // range: 105 shows as 100, and -3 shows as 0.
                progressBar1.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                lMessage.Text = string.Format("Hozzáadás: {0}", e.CurrentFile);
            }
        }

        private void mWorker_CompletedEvent(AsyncWorker<IEnumerable<string>, FileAdder.ProgressChangedArgs, FileAdder.CompletedArgs> sender, AsyncWorkResult<FileAdder.CompletedArgs> completedEventArgs)
        {
            // Error is checked before Cancelled, so a failure is reported even if a cancel was
            // requested. Setting DialogResult closes the modal dialog.
            if (completedEventArgs.Error != null)
            {
                log.Error("Error while adding files.", completedEventArgs.Error);
                ExceptionDialog.ShowExceptionDialog(this, Text, "Nem sikerült a fájlokat hozzáadni az archiválandók listájához!", completedEventArgs.Error);
                DialogResult = DialogResult.Abort;
                return;
            }
            if (completedEventArgs.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            FileAdder.CompletedArgs result = completedEventArgs.Result;
            log.DebugFormat("Files added: {0} of {1}", result.Added, result.Total);
            // With nothing to report, or with Silent set, the dialog closes with OK at once.
            if (Silent || result.AlreadyAddeds == null || result.AlreadyAddeds.Count == 0)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            // The list sits at the progress bar's position, so the bar is hidden to make room for
            // it.
            progressBar1.Visible = false;
            lMessage.Text = string.Format("{0} fájlból {1} került a küldendők közé. A következő fájlok már szerepelnek a nyilvántartásban:", result.Total, result.Added);
            foreach (ExistingFileMeta existing in result.AlreadyAddeds)
            {
                var item = new ListViewItem(existing.UserSpecifiedPath);
                item.SubItems.Add(existing.FileMeta.Path);
                lvAlreadyAdded.Items.Add(item);
            }
            lvAlreadyAdded.Visible = true;
            btnCancel.Text = "Bezárás";
            // From now on the worker is idle, so a click takes the else branch of btnCancel_Click
            // and closes with OK.
            btnCancel.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button is disabled so that repeated clicks cannot request cancellation again;
            // the dialog closes later, when the completion handler runs.
            if (mWorker.Busy)
            {
                lMessage.Text = "Megszakítás...";
                btnCancel.Enabled = false;
                mWorker.Cancel();
            }
            else
            {
                // The button's DialogResult is None until the completion handler sets it to OK,
                // and None keeps the form open.
                DialogResult = btnCancel.DialogResult;
            }
        }

        private void AddFile2SendableDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The dialog stays open until the worker ends, so the register is not saved half-way.
            if (mWorker.Busy)
            {
                // The close is refused and handled as a cancel click; the dialog then closes from
                // the completion handler.
                e.Cancel = true;
                btnCancel_Click(sender, e);
            }
        }

        private void InitializeComponent()
        {
            lMessage = new Label();
            progressBar1 = new ProgressBar();
            lvAlreadyAdded = new ListView();
            btnCancel = new Button();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Name = "lMessage";
            lMessage.Size = new Size(480, 30);
            lMessage.Text = "Fájlok hozzáadása a küldendőkhöz...";

            progressBar1.Location = new Point(12, 44);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(480, 18);

            lvAlreadyAdded.Columns.Add("Megadott fájl", 240);
            lvAlreadyAdded.Columns.Add("A nyilvántartásban", 230);
            lvAlreadyAdded.FullRowSelect = true;
            lvAlreadyAdded.Location = new Point(12, 44);
            lvAlreadyAdded.Name = "lvAlreadyAdded";
            lvAlreadyAdded.Size = new Size(480, 160);
            lvAlreadyAdded.View = View.Details;
            lvAlreadyAdded.Visible = false;

            btnCancel.Location = new Point(417, 214);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Mégse";
            btnCancel.Click += btnCancel_Click;

            ClientSize = new Size(504, 249);
            Controls.Add(lMessage);
            Controls.Add(progressBar1);
            Controls.Add(lvAlreadyAdded);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddFile2SendableDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Hozzáadás a küldendőkhöz";
            Shown += AddFile2SendableDialog_Shown;
            FormClosing += AddFile2SendableDialog_FormClosing;
            ResumeLayout(false);
        }
    }
}

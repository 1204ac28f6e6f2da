/*
 * Hosts an ordered list of wizard pages in one dialog. Callers fill Pages before the form loads,
 * and OnLoad shows the first page. ShowPage swaps the page's Content into the panel, calls
 * LoadPage, sets the buttons from the page's position, calls NavigationUpdated and raises
 * PageLocationChanged. Next and the last button go through LeavePage, which checks PageValid and
 * then calls SavePage; Back skips both, so a page left backwards is not saved. Cancel closes the
 * dialog with DialogResult.Cancel without saving anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.WizardForWinForms
{
    /// <summary>
    /// Shows wizard pages one after the other with Back, Next, the last button and Cancel. A page
    /// is left forward only when it is valid; it is saved as it is left, and the last button saves
    /// the last page and closes the wizard with OK. A page that fails to save keeps the wizard on
    /// it and shows why.
    /// </summary>
    public class WizardHost : Form
    {
        private readonly List<IWizardPage> mPages = new List<IWizardPage>();
        /// <summary>
        /// -1 means no page has been shown yet, and CurrentPage then gives null.
        /// </summary>
        private int mPageIndex = -1;

        private Panel pnlPage;
        private Panel pnlButtons;
        private Button btnBack;
        private Button btnNext;
        private Button btnLast;
        private Button btnCancel;

        public event EventHandler<WizardPageLocationChangedEventArgs> PageLocationChanged;

        public WizardHost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The live list is returned. It must be non-empty when the form loads for OnLoad to show
        /// the first page.
        /// </summary>
        public IList<IWizardPage> Pages
        {
            get { return mPages; }
        }

        /// <summary>
        /// The button that finishes the wizard; pages enable it when they can be finished.
        /// </summary>
        public Button LastButton
        {
            get { return btnLast; }
        }

        public IWizardPage CurrentPage
        {
            get { return mPageIndex >= 0 && mPageIndex < mPages.Count ? mPages[mPageIndex] : null; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (mPages.Count > 0)
            {
                ShowPage(0);
            }
        }

        /// <summary>
        /// The End test runs first. With three pages, indices 0, 1, 2 give Start, Middle, End; with
        /// one page, index 0 gives End, so the last button is enabled and Back is enabled, though
        /// clicking it does nothing since mPageIndex is 0.
        /// </summary>
        private WizardPageLocation PageLocationOf(int index)
        {
            if (index == mPages.Count - 1)
            {
                return WizardPageLocation.End;
            }
            return index == 0 ? WizardPageLocation.Start : WizardPageLocation.Middle;
        }

        private void ShowPage(int index)
        {
            int previous = mPageIndex;
            mPageIndex = index;
            IWizardPage page = mPages[index];

            // Clear only removes the old content without disposing it, so a page shown again
            // re-adds the same control.
            pnlPage.Controls.Clear();
            page.Content.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(page.Content);
            // Runs on every visit, including a return through Back, so a page reloads its state
            // each time it is shown.
            page.LoadPage();

            WizardPageLocation location = PageLocationOf(index);
            btnBack.Enabled = location != WizardPageLocation.Start;
            btnNext.Enabled = location != WizardPageLocation.End;
            // The last button is enabled only on the final page. NavigationUpdated runs after
            // these assignments, so a page that changes the buttons, for example through
            // LastButton, is not overwritten.
            btnLast.Enabled = location == WizardPageLocation.End;
            page.NavigationUpdated();

            // PreviousPageIndex is -1 for the page shown at load.
            PageLocationChanged?.Invoke(this, new WizardPageLocationChangedEventArgs
            {
                PageLocation = location,
                PageIndex = index,
                PreviousPageIndex = previous
            });
        }

        /// <summary>
        /// Checks and saves the current page; false when the page is invalid or its save failed,
        /// after telling the user why.
        /// </summary>
        private bool LeavePage()
        {
            IWizardPage page = CurrentPage;
            if (!page.PageValid)
            {
                MessageBox.Show(this, page.ValidationMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            try
            {
                page.SavePage();
            }
            catch (Exception ex)
            {
                // Joins the outer and inner messages with a newline; any exception nested deeper
                // than one level is not shown.
                string message = ex.InnerException != null ? ex.Message + "\n" + ex.InnerException.Message : ex.Message;
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (mPageIndex > 0)
            {
                ShowPage(mPageIndex - 1);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The index check comes first, so LeavePage, and with it the save, runs only when a
            // next page exists.
            if (mPageIndex < mPages.Count - 1 && LeavePage())
            {
                ShowPage(mPageIndex + 1);
            }
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            if (LeavePage())
            {
                // Setting DialogResult already ends a modal form; Close also ends a form shown
                // without ShowDialog.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// btnCancel is the form's CancelButton and carries DialogResult.Cancel, so Escape or the
        /// button closes a modal wizard without checking or saving any page.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WizardHost));
            this.pnlPage = new Panel();
            this.pnlButtons = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnLast = new Button();
            this.btnCancel = new Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.Name = "pnlPage";
            this.pnlButtons.Controls.Add(this.btnBack);
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnLast);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Size = new System.Drawing.Size(544, 44);
            this.pnlButtons.Name = "pnlButtons";
            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.Location = new System.Drawing.Point(156, 10);
            this.btnBack.Size = new System.Drawing.Size(90, 25);
            this.btnBack.Name = "btnBack";
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(252, 10);
            this.btnNext.Size = new System.Drawing.Size(90, 25);
            this.btnNext.Name = "btnNext";
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnLast.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnLast.Location = new System.Drawing.Point(348, 10);
            this.btnLast.Size = new System.Drawing.Size(90, 25);
            this.btnLast.Name = "btnLast";
            resources.ApplyResources(this.btnLast, "btnLast");
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(444, 10);
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.Name = "btnCancel";
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(544, 380);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardHost";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

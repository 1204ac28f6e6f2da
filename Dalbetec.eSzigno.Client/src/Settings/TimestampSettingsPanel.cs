/*
 * Edits the ordered list of timestamp service URLs in a ListEditor. The constructor gives the
 * editor the parent window and the signing session and shows its test button, so the editor has a
 * session when the user tests an address. LoadSettings copies the stored URLs into the editor, and
 * SaveSettings copies the editor's items back.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// The timestamp service addresses, tried in their order; each can be tested through the
    /// signing session.
    /// </summary>
    public class TimestampSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        private Label lblTimestampURLs;
        private ListEditor listEditor1;

        public TimestampSettingsPanel(XSignSession xSignSession, IWin32Window parent)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            listEditor1.MyParentForm = parent;
            listEditor1.SetXSignSession(xSignSession);
            listEditor1.TestButtonVisible(true);
        }

        #region ISettingsPanel Members

        public int ImageIndex { get { return 4; } }

        public string Title { get { return mLoc.tsp; } }

        public Control ThisControl { get { return this; } }

        public void LoadSettings()
        {
            using (TimestampSettings settings = new TimestampSettings(false))
            {
                listEditor1.Items = settings.TimestampURLs;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (TimestampSettings settings = new TimestampSettings(true))
            {
                // ToArray builds a new array, so later edits in the editor do not change the saved
                // value.
                settings.TimestampURLs = listEditor1.Items.ToArray<string>();
            }
            return null;
        }

        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimestampSettingsPanel));
            this.lblTimestampURLs = new Label();
            this.listEditor1 = new ListEditor();
            this.SuspendLayout();
            this.lblTimestampURLs.AutoSize = true;
            this.lblTimestampURLs.Location = new System.Drawing.Point(12, 15);
            this.lblTimestampURLs.Name = "lblTimestampURLs";
            resources.ApplyResources(this.lblTimestampURLs, "lblTimestampURLs");
            this.listEditor1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listEditor1.Location = new System.Drawing.Point(15, 35);
            this.listEditor1.Name = "listEditor1";
            this.listEditor1.Size = new System.Drawing.Size(370, 250);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblTimestampURLs);
            this.Controls.Add(this.listEditor1);
            this.Name = "TimestampSettingsPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

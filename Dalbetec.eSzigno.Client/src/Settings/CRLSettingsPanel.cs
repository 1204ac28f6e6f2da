/*
 * Lets the user edit the list of CRL URLs through a ListEditor. LoadSettings copies
 * CRLSettings.CRLURLs into the editor, and SaveSettings writes the editor's items back as an
 * array.
 */
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class CRLSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public CRLSettingsPanel(IWin32Window parent)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            listEditor1.MyParentForm = parent;
        }

        #region ISettingsForm Members

        public int ImageIndex { get { return 2; } }

        public void LoadSettings()
        {
            using (CRLSettings crl = new CRLSettings(false))
            {
                listEditor1.Items = crl.CRLURLs;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (CRLSettings crl = new CRLSettings(true))
            {
                // ToArray copies the editor's current items, so what is stored is the list as it
                // stands at save time. The method never changes cancel and always returns null.
                crl.CRLURLs = listEditor1.Items.ToArray<string>();
            }
            return null;
        }

        public Control ThisControl { get { return this; } }

        public string Title { get { return mLoc.crl_settings; } }

        #endregion
    }
}

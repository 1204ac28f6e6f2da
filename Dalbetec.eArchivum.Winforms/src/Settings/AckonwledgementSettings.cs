using System;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.Settings;
using System.IO;
using Dalbetec.Windows.Forms;
using System.Security.Cryptography;
using System.Diagnostics;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Beállítás panel a nyugtázások kezeléséhez
    /// </summary>
    public partial class AckonwledgementSettings : UserControl, ISettingsPanel
    {
        public const string CHANGE_PASS_URI = "http://srv.archive.example/menu/index.php?lap=archiv_archivpobjelszovaltoztatas";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public AckonwledgementSettings()
        {
            InitializeComponent();
            // The whole link label text points to the password change page; the click handler
            // reads this LinkData back.
            llChangePass.Links.Add(0, CHANGE_PASS_URI.Length, CHANGE_PASS_URI);
        }        

        /// <summary>
        /// Panel neve
        /// </summary>
        public string Title
        {
            get { return "Átvételi elismervény beállítások"; }
        }

        /// <summary>
        /// Panel fejlécen megjelenő ikon
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Panel vezérlője
        /// </summary>
        public Control ThisControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Beállítások kiolvasása a rendszerbeállításokból
        /// </summary>
        public void LoadSettings()
        {
            // CurrentUser scope here must match the scope used in SaveSettings, or the stored
            // password cannot be decrypted.
            using (Pop3ServerRegistryKeys reg = new Pop3ServerRegistryKeys(false,DataProtectionScope.CurrentUser))
            {
                tbPop3URL.Text = reg.Pop3Server;
                tbPop3User.Text = reg.UserName;
                tbPop3Password.Text = reg.Password;
                tbAckDestDir.Text = reg.AcknowledgementDestinationDirectory;
            }
        }

        /// <summary>
        /// A beállítások elmentése a rendszerbeállításokba
        /// </summary>
        /// <param name="cancel">
        /// Ha igaz, akkor hibát jelző üzenet került a felhasználónak megjelenítésre és 
        /// a beállítás ablak nem zárható be.
        /// </param>
        /// <returns>Érvénytelen útvonal esetén a hibás mező, egyébként null</returns>
        public Control SaveSettings(ref bool cancel)
        {
            // Saving is refused until the directory exists; this also applies to an empty path.
            // Nothing is written unless this check passes.
            if (!Directory.Exists(tbAckDestDir.Text))
            {
                cancel = true;                
                MessageBox.Show(this, "A megadott elérési út nem létezik!",
                    "Érvénytelen elérési út!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The returned control tells the dialog which field to focus after the error.
                return tbAckDestDir;
            }
                        
            using (Pop3ServerRegistryKeys reg = new Pop3ServerRegistryKeys(true,DataProtectionScope.CurrentUser))
            {

                reg.Pop3Server = tbPop3URL.Text;
                reg.UserName = tbPop3User.Text;
                reg.Password = tbPop3Password.Text;
                reg.AcknowledgementDestinationDirectory = tbAckDestDir.Text;

            }
            return null;
        }

        /// <summary>
        /// Jelszóváltoztatás webes oldalának megnyitása a felhasználó számára
        /// </summary>
        private void llChangePass_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the URI with the shell's default handler, normally the browser.
            Dalbetec.OperatingSystem.Shell.Open(e.Link.LinkData.ToString());
        }

        /// <summary>
        /// Átvételi elismervények letöltési útvonalának megadása
        /// </summary>
        private void btnBrowseAckDestDir_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fb = new FolderBrowserDialog())
            {
                if (DialogResult.OK == fb.ShowDialog(this))
                {
                    tbAckDestDir.Text = fb.SelectedPath;
                }
            }
        }
    }
}

using Dalbetec.Windows.Forms.Settings;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Burokakta beállítások panelje
    /// </summary>
    public partial class ShellDossierSettings : UserControl, ISettingsPanel
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ShellDossierSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Panel mellé kirajzolt ikon
        /// </summary>
        public int ImageIndex
        {
            get { return 3; }        
        }

        /// <summary>
        /// Beállítások kiolvasása a rendszerbeállításokból
        /// </summary>
        public void LoadSettings()
        {
            using (GeneralRegistryKeys reg = new GeneralRegistryKeys(false))
            {
                // Any value other than CreateShellDossier, including unknown ones, selects the
                // plain add option.
                switch (reg.AddMode)
                {
                    case AddMode.Add:
                    default:
                        rbAddFile.Checked = true;
                        break;
                    case AddMode.CreateShellDossier:
                        rbCreateShellDossier.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// A beállítások elmentése a rendszerbeállításokba
        /// </summary>
        /// <param name="cancel">
        /// Ha igaz, akkor hibát jelző üzenet került a felhasználónak megjelenítésre és 
        /// a kézpont beállítás ablak nem zárható be.
        /// </param>
        /// <returns>Mindig null a visszatérési érték</returns>
        public Control SaveSettings(ref bool cancel)
        {
            using (GeneralRegistryKeys reg = new GeneralRegistryKeys(true))
            {
                // If neither radio button is checked, the stored AddMode stays as it was.
                if (rbAddFile.Checked)
                {
                    reg.AddMode = AddMode.Add;
                }
                else if (rbCreateShellDossier.Checked)
                {
                    reg.AddMode = AddMode.CreateShellDossier;
                }
            }

            // Never sets cancel and never returns a control, so saving this panel cannot block the
            // dialog from closing.
            return null;
        }

        /// <summary>
        /// Panel vezérlője
        /// </summary>
        public Control ThisControl
        {
            get { return this; }
        }

        /// <summary>
        /// Panel megnevezése
        /// </summary>
        public string Title
        {
            get { return "Burokakta beállítások"; }
        }
    }
}

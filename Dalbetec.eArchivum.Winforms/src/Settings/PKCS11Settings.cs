using Microsoft.Win32;
using System.Windows.Forms;

using Dalbetec.Windows.Forms.X509;
using Dalbetec.Windows.Forms.X509.PKCS11;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Beállítás panel a privát aláírások készítéséhez használt PKCS#11 modulok kezeléséhez. Csak UNIX platformon
    /// használt, Windows esetén az operációs rendszer Cryptography API-ját használja a kliensprogram.
    /// </summary>
    public partial class PKCS11Settings : UserControl, ISettingsPanel
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PKCS11Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Panel fejlécen megjelenő ikon
        /// </summary>
        public int ImageIndex
        {
            // Index into the dialog's shared icon list; 8 is the token icon there, so it must
            // change together with that list's order.
            get { return 8; }            
        }

        /// <summary>
        /// Beállítások kiolvasása a rendszerbeállításokból
        /// </summary>
        public void LoadSettings()
        {
            // Opened read-only, so loading the panel never creates or changes registry values.
            using (PKCS11RegistryKeys reg = new PKCS11RegistryKeys(false))
            {
                pkcS11SettingsControl1.DriverPaths = reg.GetDriverPaths(); 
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
            // Only this panel's driver paths are written; the method never sets cancel, so saving
            // here cannot keep the dialog open.
            using (PKCS11RegistryKeys reg = new PKCS11RegistryKeys(true))
            {                
               reg.SetDriverPaths(pkcS11SettingsControl1.DriverPaths);
            }            
            // Null means no field needs focus after saving.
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
            get { return "Adatvédelmi eszközök"; }
        }
    }
}

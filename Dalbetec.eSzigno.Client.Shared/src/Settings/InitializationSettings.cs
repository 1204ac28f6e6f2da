/*
 * If the user's settings key exists and the client is not registered, construction resets
 * PDFSigImgMode, the value PdfSigningDataSettings reads as SigImgSource, to 0. A missing key is
 * not created.
 */
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class InitializationSettings
    {
        public InitializationSettings()
        {
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Dalbetec\\e-Szigno\\3.0", true))
            {
                if (key != null && ClientRegistration.Instance.ClientIsRegistered == false)
                key.SetValue("PDFSigImgMode", 0, RegistryValueKind.DWord);
            }
        }
    }
}

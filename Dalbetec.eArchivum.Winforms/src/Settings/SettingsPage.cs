/*
 * Identifies settings pages; None is -1, so a default-initialized value means Upload, not None.
 */
namespace Dalbetec.eArchivum.Winforms.Settings
{
    public enum SettingsPage
    {
        None = -1, Upload = 0, Acknowledgement = 1, Download = 2, ShellDossier = 3, DriveScan = 4, DriveScanSchedule = 5, PKCS11 = 6, General = 7
    }
}

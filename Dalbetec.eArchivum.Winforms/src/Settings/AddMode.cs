/*
 * Selects between adding directly and creating a shell dossier; Add is zero, the default value.
 */
namespace Dalbetec.eArchivum.Winforms.Settings
{
    public enum AddMode { Add = 0, CreateShellDossier = 1 }
}

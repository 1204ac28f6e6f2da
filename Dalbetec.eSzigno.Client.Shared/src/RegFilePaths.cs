/*
 * Builds full paths to the registration XML file in the work, public work and executable folders.
 * The saved copy sits in the work folder under a separate file name, so it never collides with the
 * registered file.
 */
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
    public static class RegFilePaths
    {
        public static string GetRegisteredRegfilePath()
        {
            return Path.Combine(Folders.WorkDirectory.FullName, "server_reg.xml");
        }

        public static string GetPublicRegisteredRegfilePath()
        {
            return Path.Combine(Folders.PublicWorkDirectory.FullName, "server_reg.xml");
        }
        public static string GetDefaultRegfilePath()
        {
            return Path.Combine(Folders.ExecutableDirectory.FullName, "server_reg.xml");
        }

        public static string GetSavedRegisteredRegfilePath()
        {
            return Path.Combine(Folders.WorkDirectory.FullName, "test_server_reg.xml");
        }
    }
}

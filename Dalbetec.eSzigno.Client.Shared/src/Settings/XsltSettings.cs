namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Az XSLT transzformáció beállításai a registry-ből.
    /// </summary>
    public class XsltSettings
    {
        public string mWorkDir;
        public string mDefaultXsltFileName;

        /// <summary>
        /// Egyszerű konstruktor, csak kiolvassa a beállításokat a registry-ből.
        /// </summary>
        public XsltSettings()
        {
            // Read once, through a non-writable instance that is disposed right away. Later
            // registry changes are not seen by this object.
            using (GeneralSettings reg = new GeneralSettings(false))
            {
                // An absent WorkDir comes back as an empty string from Convert.ToString, so that
                // case also falls back to the temp directory.
                mWorkDir = reg.WorkDir.Length == 0 ? Folders.TempDirectory.FullName : reg.WorkDir;
                mDefaultXsltFileName = reg.DefaultXslt;
            }
        }

        /// <summary>
        /// A munkakönyvtár
        /// </summary>
        public string WorkDir
        {
            get { return mWorkDir; }
        }

        /// <summary>
        /// Az alapértelmezett XSLT fájl neve
        /// </summary>
        public string DefaultXsltFileName
        {
            get { return mDefaultXsltFileName; }
        }
    }
}

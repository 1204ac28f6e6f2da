using System;
using System.IO;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// The program's logging: with the Logging setting on, log4net writes into a new file in the
    /// log folder, and the signing engine writes its own log there too. The setting is read once,
    /// at the first use.
    /// </summary>
    public class Logger
    {
        private static readonly object sLock = new object();
        private static Logger sInstance;

        public static Logger Instance
        {
            get
            {
                lock (sLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new Logger();
                    }
                    return sInstance;
                }
            }
        }

        public bool LoggingEnabled { get; private set; }

        /// <summary>
        /// The file log4net writes, null while logging is off.
        /// </summary>
        public string LogFilePath { get; private set; }

        private Logger()
        {
            using (GeneralSettings settings = new GeneralSettings(false))
            {
                LoggingEnabled = settings.Logging;
            }
            if (!LoggingEnabled)
            {
                return;
            }
            try
            {
                LogFilePath = GenerateLogPath("eszigno3");
                var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                layout.ActivateOptions();
                var appender = new FileAppender { File = LogFilePath, AppendToFile = true, Layout = layout };
                appender.ActivateOptions();
                var hierarchy = (Hierarchy)log4net.LogManager.GetRepository(typeof(Logger).Assembly);
                hierarchy.Root.AddAppender(appender);
                hierarchy.Root.Level = log4net.Core.Level.All;
                hierarchy.Configured = true;
            }
            catch (Exception)
            {
                // Without a writable log folder the program runs on without a log.
                LoggingEnabled = false;
                LogFilePath = null;
                LocalizedString loc = LocalizedString.Instance;
                MessageBox.Show(loc.logging_disabled, loc.logging_disabled_caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The log folder in the user's work folder, created when missing. The signing engine gets
        /// it as its work folder.
        /// </summary>
        public static string GetLogPath()
        {
            DirectoryInfo logDir = new DirectoryInfo(Path.Combine(Folders.WorkDirectory.FullName, "log"));
            if (!logDir.Exists)
            {
                logDir.Create();
            }
            return logDir.FullName;
        }

        /// <summary>
        /// A new file name in the log folder: the prefix and the current time, e.g.
        /// xsign_20240131_081500.log.
        /// </summary>
        public static string GenerateLogPath(string prefix)
        {
            return Path.Combine(GetLogPath(), string.Format("{0}_{1:yyyyMMdd_HHmmss}.log", prefix, DateTime.Now));
        }
    }
}

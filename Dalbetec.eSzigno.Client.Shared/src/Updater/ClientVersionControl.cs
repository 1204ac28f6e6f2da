/*
 * Tracks the running client version against the newest known one, decides when the user should be
 * reminded about an update, and manages the downloaded installer file. The constructor loads
 * persisted updater settings, and UpdateVersion replaces the known newest version with the text
 * fetched from the version URL. NeedRemind combines that version with the stored reminder interval
 * and the last reminder time, and SetLastRemind stores the current time as the last reminder. The
 * installer is expected to be saved at InstallerTempPath, and ActivateInstaller then moves it to
 * InstallerPath.
 */
using System;
using System.IO;
using System.Text;

using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared.Updater
{
    /// <summary>
    /// This class is responsible for the version management for the e-Szigno client.
    /// </summary>
    public class ClientVersionControl
    {
        /// <summary>
        /// Creates a version control instance.
        /// </summary>
        /// <param name="currentVersion">Client version that is currently in use.</param>
        public ClientVersionControl(Version currentVersion)
        {
            mCurrentVersion = currentVersion;

            using (UpdaterSettings us = new UpdaterSettings(true))
            {
                mNewVersion = new Version(us.NewVersion);
                // A stored newest version lower than the running one is raised to the running
                // version and written back. For example, stored 3.1.0 with 3.2.0 running persists
                // 3.2.0, so HasUpdate stays false until a larger version is fetched.
                if (mCurrentVersion > mNewVersion)
                {
                    us.NewVersion = mCurrentVersion.ToString();
                    mNewVersion = mCurrentVersion;
                }
                // These Uri constructions throw if the stored strings are not absolute URIs, so a
                // bad setting makes the constructor fail.
                mVersionUrl = new Uri(us.VersionUrl);
                mLastRemind = us.LastRemind;
                mRemindInterval = us.RemindInterval;
                mInstallerUrl = new Uri(us.InstallerUrl);
            }

            // Any installer left at the final path is removed on every construction, which also
            // keeps the later File.Move in ActivateInstaller from failing on an existing
            // destination.
            mInstallerPath = Path.Combine(Folders.WorkDirectory.FullName, "eszigno_setup_net.msi");
            if (File.Exists(mInstallerPath))
            {
                File.Delete(mInstallerPath);
            }
            mInstallerTempPath = Path.Combine(Folders.WorkDirectory.FullName, "_eszigno_setup_net.msi");
        }

        /// <summary>
        /// Gets the version number of the upcoming version.
        /// </summary>
        public Version NewVersion
        {
            get
            {
                return mNewVersion;
            }
        }

        /// <summary>
        /// Updates the <see cref="NewVersion"/> with the new version number that is present
        /// on the website.
        /// </summary>
        public void UpdateVersion()
        {
            HttpDownloader hd = new HttpDownloader();
            using (Stream versionStream = hd.Download(mVersionUrl, true))
            {
                string versionStr = StreamToString(versionStream);
                // The whole response body, trimmed of surrounding whitespace, must be a version
                // string such as 3.2.1. Anything else makes the Version constructor throw and
                // leaves the previous value in place.
                mNewVersion = new Version(versionStr.Trim());
            }
        }

        private bool HasUpdate
        {
            get
            {
                return NewVersion > mCurrentVersion;
            }
        }

        /// <summary>
        /// Gets the url where the client installer can be downloaded.
        /// </summary>
        public Uri InstallerUrl
        {
            get
            {
                return mInstallerUrl;
            }
        }

        /// <summary>
        /// Gets the path of the installer on the hard disk. This path is only valid
        /// after a successful <see cref="ActivateInstaller"/> call is completed.
        /// </summary>
        public string InstallerPath
        {
            get
            {
                return mInstallerPath;
            }
        }

        /// <summary>
        /// Gets the temporary path where the installer can be saved.
        /// </summary>
        public string InstallerTempPath
        {
            get
            {
                return mInstallerTempPath;
            }
        }

        /// <summary>
        /// Tells whether the application is due to remind about the available update.
        /// </summary>
        public bool NeedRemind
        {
            get
            {
                // The order of checks matters: NEVER suppresses reminders even when an update
                // exists, and ALWAYS only applies once an update is known.
                if (mRemindInterval.Equals(RemindInterval.NEVER))
                {
                    return false;
                }
                else if (!HasUpdate)
                {
                    return false;
                }
                else if (mRemindInterval.Equals(RemindInterval.ALWAYS))
                {
                    return true;
                }
                else
                {
                    DateTime now = DateTime.Now;
                    TimeSpan duration = now.Subtract(mLastRemind);
                    // Only whole elapsed days count, and each threshold is strict, so DAILY needs
                    // at least 2 days, WEEKLY 8 and MONTHLY 31. For example, 7 days 23 hours under
                    // WEEKLY gives days = 7 and no reminder.
                    int days = duration.Days;

                    switch (mRemindInterval)
                    {
                        case RemindInterval.DAILY:
                            if (days > 1)
                            {
                                return true;
                            }
                            break;
                        case RemindInterval.WEEKLY:
                            if (days > 7)
                            {
                                return true;
                            }
                            break;
                        case RemindInterval.MONTHLY:
                            if (days > 30)
                            {
                                return true;
                            }
                            break;
                        default:
                            // Any other interval value reminds every time.
                            return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the last remind date and time to the present.
        /// </summary>
        public void SetLastRemind()
        {
            using (UpdaterSettings us = new UpdaterSettings(true))
            {
                us.LastRemind = DateTime.Now;
                // The field is read back from the settings object so the value in memory and the
                // stored value stay the same.
                mLastRemind = us.LastRemind;
            }
        }

        /// <summary>
        /// Tells whether the client installer has been downloaded.
        /// </summary>
        public bool InstallerDownloaded
        {
            get
            {
                // A zero-length file is treated as not downloaded.
                return File.Exists(mInstallerTempPath) && new FileInfo(mInstallerTempPath).Length > 0;
            }
        }

        /// <summary>
        /// Activates the now downloaded installer by moving it from temporary path to it's final destination.
        /// </summary>
        public void ActivateInstaller()
        {
            // Throws if nothing was saved at the temporary path, which InstallerDownloaded can
            // check beforehand.
            File.Move(mInstallerTempPath, mInstallerPath);
        }

        private static string StreamToString(Stream stream)
        {
            // Rewinds first because the stream may not be at its start, so the stream must be
            // seekable. Disposing the reader also closes the stream.
            stream.Position = 0;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private Version mCurrentVersion;
        private Version mNewVersion;
        private Uri mVersionUrl;
        private DateTime mLastRemind;
        private RemindInterval mRemindInterval;
        private Uri mInstallerUrl;
        private string mInstallerPath;
        private string mInstallerTempPath;
    }
}

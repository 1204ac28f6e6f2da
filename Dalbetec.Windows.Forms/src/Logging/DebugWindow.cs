/*
 * Log viewer that polls a file once a second while the window is open. Setting DebugFileName
 * resets the shown length and loads at once. The timer then calls RefreshLog, which resolves the
 * path through the log4net appenders, reads the whole file only when its length changed and
 * scrolls to the end. The timer starts in OnShown and stops in OnFormClosed, so polling runs only
 * between first showing and closing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using log4net;
using log4net.Appender;

namespace Dalbetec.Windows.Forms.Logging
{
    /// <summary>
    /// Shows a log file and follows it while it grows. DebugFileName is the file's name; the
    /// file is the one a log4net file appender writes under that name, or the path itself.
    /// </summary>
    public class DebugWindow : Form
    {
        private string mDebugFileName;
        /// <summary>
        /// Length of the file as last loaded; -1 can never equal a real length, so it forces the
        /// next refresh to read.
        /// </summary>
        private long mShownLength = -1;
        private TextBox tbLog;
        private Timer tmRefresh;

        public DebugWindow()
        {
            tbLog = new TextBox();
            tmRefresh = new Timer();
            SuspendLayout();
            tbLog.Dock = DockStyle.Fill;
            tbLog.Multiline = true;
            tbLog.ReadOnly = true;
            tbLog.ScrollBars = ScrollBars.Both;
            tbLog.WordWrap = false;
            tbLog.Font = new Font(FontFamily.GenericMonospace, 9f);
            tmRefresh.Interval = 1000;
            // A Windows Forms timer ticks on the UI thread, so RefreshLog may touch tbLog
            // directly.
            tmRefresh.Tick += (s, e) => RefreshLog();
            ClientSize = new Size(760, 420);
            Controls.Add(tbLog);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Napló";
            ResumeLayout(false);
        }

        public string DebugFileName
        {
            get { return mDebugFileName; }
            set
            {
                mDebugFileName = value;
                mShownLength = -1;
                Text = "Napló - " + value;
                // Loads immediately, even before the window is shown; the title already names the
                // file.
                RefreshLog();
            }
        }

        /// <summary>
        /// The full path of the log: the file of the log4net appender writing DebugFileName, or
        /// DebugFileName itself.
        /// </summary>
        private string LogFilePath
        {
            get
            {
                // The appenders are searched on every refresh, so a reconfiguration that moves the
                // file is followed. The match is on the file name alone, ignoring case, and the
                // first matching appender wins.
                foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
                {
                    FileAppender fileAppender = appender as FileAppender;
                    if (fileAppender != null && fileAppender.File != null
                        && string.Equals(Path.GetFileName(fileAppender.File), mDebugFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return fileAppender.File;
                    }
                }
                // Without a matching appender, a relative name is resolved against the current
                // directory.
                return Path.GetFullPath(mDebugFileName);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            tmRefresh.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            tmRefresh.Stop();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Reloads the file when its length changed and scrolls to its end.
        /// </summary>
        private void RefreshLog()
        {
            if (mDebugFileName == null)
                return;
            string path = LogFilePath;
            if (!File.Exists(path))
            {
                tbLog.Text = "A naplófájl nem található: " + path;
                mShownLength = -1;
                return;
            }
            // Sharing ReadWrite and Delete lets the appender keep writing, and lets the file be
            // renamed or deleted, while it is open here.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                // An unchanged length returns early, leaving the text and the user's scroll
                // position as they are.
                if (fs.Length == mShownLength)
                    return;
                mShownLength = fs.Length;
                // The whole file is re-read on each change and decoded as UTF-8.
                using (StreamReader reader = new StreamReader(fs, Encoding.UTF8))
                {
                    tbLog.Text = reader.ReadToEnd();
                }
            }
            // Putting the caret at the end and scrolling to it keeps the newest lines in view.
            tbLog.SelectionStart = tbLog.TextLength;
            tbLog.ScrollToCaret();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer was created without a container, so it has to be disposed here by
                // hand.
                tmRefresh.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

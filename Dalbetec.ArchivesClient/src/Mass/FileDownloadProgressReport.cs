using System.ComponentModel;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Describes download progression report
    /// </summary>
    public class FileDownloadProgressReport : ProgressChangedEventArgs
    {
        private string mCurrentFile;
        private int mCurrentFilePercentage;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="totalProgressPercentage">Total progress percentage</param>
        /// <param name="currentFile">Current file</param>
        /// <param name="currentFilePercentage">Current file percentage</param>
        public FileDownloadProgressReport(int totalProgressPercentage, string currentFile, int currentFilePercentage)
            : base(totalProgressPercentage, null)
        {
            mCurrentFile = currentFile;
            mCurrentFilePercentage = currentFilePercentage;
        }

        /// <summary>
        /// Current file percentage.
        /// </summary>
        public int CurrentFilePercentage
        {
            get { return mCurrentFilePercentage; }
        }

        /// <summary>
        /// Current file.
        /// </summary>
        public string CurrentFile
        {
            get { return mCurrentFile; }
        }
    }
}

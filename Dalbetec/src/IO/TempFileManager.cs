/*
 * Hands out file paths inside a base directory, which the constructor creates if it is absent, and
 * deletes the files there. Random names combine a prefix, a random number below UInt16.MaxValue,
 * an underscore, the current tick count and an extension; only the path string is built, and no
 * file is created. ClearAll deletes each top-level file and logs failures, and ClearAllAsync runs
 * it on a new thread.
 */
using System;
using System.IO;
using System.Threading;
using log4net;

namespace Dalbetec.IO
{
    public class TempFileManager
    {
        private static int MAX_FILE_NUMBER = UInt16.MaxValue;

        static readonly ILog log = LogManager.GetLogger(typeof(TempFileManager));
        /// <summary>
        /// Static, so all instances share one generator seeded from the clock.
        /// </summary>
        static Random mRandom = new Random((int)DateTime.Now.Ticks);

        DirectoryInfo mBaseDirectory;
        Thread mClearThread;

        public TempFileManager(string baseDirPath)
        {
            mBaseDirectory = new DirectoryInfo(baseDirPath);
            if (mBaseDirectory.Exists == false)
                mBaseDirectory.Create();
        }

        public string NewRandomFile()
        {
            return this.NewRandomFile("");
        }

        public string NewRandomFile(string fileNamePrefix)
        {
            return this.NewRandomFile(fileNamePrefix, ".tmp");
        }

        public string NewRandomFile(string fileNamePrefix, string extension)
        {
            // The dot is added only when missing, so "png" and ".png" give the same name, e.g.
            // img123_ followed by the ticks and .png for prefix "img".
            if (extension.StartsWith("."))
                return string.Format("{0}{1}{2}{3}_{4}{5}",
                                     mBaseDirectory.FullName,
                                     Path.DirectorySeparatorChar,
                                     fileNamePrefix,
                                     Convert.ToString(mRandom.Next(MAX_FILE_NUMBER)),
                                     DateTime.Now.Ticks,
                                     extension);
            else
                return string.Format("{0}{1}{2}{3}_{4}.{5}",
                                     mBaseDirectory.FullName,
                                     Path.DirectorySeparatorChar,
                                     fileNamePrefix,
                                     Convert.ToString(mRandom.Next(MAX_FILE_NUMBER)),
                                     DateTime.Now.Ticks,
                                     extension);
        }

        public string NewFile(string fileName)
        {
            if (fileName == String.Empty)
                throw new ArgumentException("Argument filename can not be empty string!");

            // The name is joined to the base directory's full path; no file is created.
            return Path.Combine(mBaseDirectory.FullName, fileName);
        }

        public void ClearAll()
        {
            foreach (FileInfo fi in mBaseDirectory.GetFiles())
            {
                try
                {
                    // A file that cannot be deleted is logged and skipped, so the rest are still
                    // removed.
                    fi.Delete();
                }
                catch (Exception ex)
                {
                    log.Warn("Temp file could not be deleted: " + fi.FullName, ex);
                }
            }
        }

        public void ClearAllAsync()
        {
            // A call while an earlier clear is still running returns at once instead of starting
            // another thread.
            if (mClearThread != null && mClearThread.ThreadState != ThreadState.Stopped)
                return;

            mClearThread = new Thread(new ThreadStart(ClearAll));
            mClearThread.Start();
        }
    }
}

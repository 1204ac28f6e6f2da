/*
 * Sorts the given paths into files and directories, gathers archivable files from the directories
 * with FileCollector, then hands each file to the IFileManager. Progress and cancellation flow
 * through an optional IAsyncOperation. CollectorAsyncOperation wraps it so that the collecting
 * phase reports through the same channel. Files the manager rejects as already added are either
 * switched from Archived to Confirmed or listed in the result.
 */
using log4net;
using Dalbetec.Common;
using Dalbetec.Common.Collections;
using Dalbetec.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Dalbetec.eArchivum
{
    public class FileAdder
    {
        IFileManager mFileManager;

        /// <summary>
        /// Covers both phases. While collecting, Collecting is true, the percentage is 0, the
        /// collector's own args are carried and CurrentFile is null. While adding, the percentage
        /// and CurrentFile are set and the collector args are null.
        /// </summary>
        public class ProgressChangedArgs : ProgressChangedEventArgs
        {
            bool mCollecting;
            FileCollector.ProgressChangedArgs mCollectorProgressChanged;
            string mCurrentFile;
            public ProgressChangedArgs(int percentage, bool collecting, FileCollector.ProgressChangedArgs collectorProgressChanged, string currentFile)
                : base(percentage, null)
            {
                mCollecting = collecting;
                mCollectorProgressChanged = collectorProgressChanged;
                mCurrentFile = currentFile;
            }
            public bool Collecting { get { return mCollecting; } }
            public FileCollector.ProgressChangedArgs CollectorProgressChanged { get { return mCollectorProgressChanged; } }
            public string CurrentFile { get { return mCurrentFile; } }
        }

        /// <summary>
        /// Total counts every file processed, including ones already present; AlreadyAddeds is null
        /// when the run was cancelled.
        /// </summary>
        public class CompletedArgs
        {
            int mTotal;
            int mAdded;
            List<ExistingFileMeta> mAlreadyAddeds;
            public CompletedArgs(int total, int added, List<ExistingFileMeta> alreadyAddeds)
            {
                mTotal = total;
                mAdded = added;
                mAlreadyAddeds = alreadyAddeds;
            }
            public int Total { get { return mTotal; } }
            public int Added { get { return mAdded; } }
            public List<ExistingFileMeta> AlreadyAddeds { get { return mAlreadyAddeds; } }
        }

        /// <summary>
        /// Adapts the caller's operation for FileCollector: cancellation is read straight through,
        /// and each collector report is re-wrapped as a FileAdder report.
        /// </summary>
        private class CollectorAsyncOperation : IAsyncOperation<FileCollector.ProgressChangedArgs>
        {
            IAsyncOperation<FileAdder.ProgressChangedArgs> mAsyncOperation;
            public CollectorAsyncOperation(IAsyncOperation<FileAdder.ProgressChangedArgs> asyncOperation)
            {
                this.mAsyncOperation = asyncOperation;
            }

            public bool Cancelled
            {
                get { return mAsyncOperation.Cancelled; }
            }

            public void PostProgressChanged(FileCollector.ProgressChangedArgs progressChangedEventArgs)
            {
                mAsyncOperation.PostProgressChanged(new ProgressChangedArgs(0, true, progressChangedEventArgs, null));
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(FileAdder));

        public FileAdder(IFileManager fileManager)
        {
            mFileManager = fileManager;
        }

        /// <summary>
        /// When asyncOperation is null, no progress is posted and cancellation cannot happen.
        /// </summary>
        public CompletedArgs AddAll(IEnumerable<string> workParams, IAsyncOperation<ProgressChangedArgs> asyncOperation)
        {
            int total = 0;
            int added = 0;
            List<ExistingFileMeta> alreadyAddeds = new List<ExistingFileMeta>();
            List<string> filePaths = new List<string>();
            List<string> dirPaths = new List<string>();

            log.Debug("Begin collecting directories to scan.");
            foreach (string path in workParams)
            {
                // File.GetAttributes throws for a path that does not exist, which aborts the run
                // before any file is added.
                if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    log.DebugFormat("{0} is a directory", path);
                    dirPaths.Add(path);
                }
                else
                {
                    log.DebugFormat("{0} is a file", path);
                    filePaths.Add(path);
                }
            }
            log.Debug("Finished collecting directories.");

            FileCollector collector = new FileCollector();
            // This stays null when the caller gave no operation, so the collector then runs
            // without progress or cancellation.
            CollectorAsyncOperation collectorAsyncOperation = null;
            if (asyncOperation != null)
                collectorAsyncOperation = new CollectorAsyncOperation(asyncOperation);

            FileCollector.Parameters parameters = new FileCollector.Parameters(FileFilters.ByArchivable, true, true);
            parameters.AddSearchPath(dirPaths);
            log.Debug("Collecting files in directories.");
            string[] collectedPaths = collector.Collect(parameters, collectorAsyncOperation);

            // A cancel during collection also skips the files passed in directly, since nothing
            // has been added yet.
            if (asyncOperation != null && asyncOperation.Cancelled)
                return new CompletedArgs(0, 0, null);
            // Explicitly given files are added first, followed by the files found in the
            // directories.
            filePaths.AddRange(collectedPaths);
            log.Debug("Files found in directories are added.");

            log.Debug("Begin adding files to repository.");
            foreach (string filePath in filePaths)
            {
                try
                {
                    // Fájl beolvasása az eArchívumba
                    mFileManager.Add(filePath);
                    log.DebugFormat("File added: {0}", filePath);
                    ++added;
                }
                catch (FileAlreadyAddedException fe)
                {
                        // An Archived match has its metadata updated in place with the new path
                        // and the Confirmed status. It counts towards total but neither towards
                        // added nor in alreadyAddeds.
                        if (fe.ExistingFileMeta.Status == Dalbetec.ArchivesClient.Mass.FileStatus.Archived)
                        {
                            log.DebugFormat("File found int repository with status Archived: {0} Changing status to Confirmed", filePath);
                            fe.ExistingFileMeta.Path = filePath;
                            fe.ExistingFileMeta.Status = Dalbetec.ArchivesClient.Mass.FileStatus.Confirmed;
                        }
                        else
                        {
                            log.DebugFormat("File already added to repository: {0}", filePath);
                            // A copy is stored that pairs the existing metadata with the path the
                            // user supplied.
                            alreadyAddeds.Add(new ExistingFileMeta(fe.ExistingFileMeta, fe.UserSpecifiedPath));
                        }
                }
                // Total grows for both successes and already-added files; any other exception from
                // Add propagates and ends the loop.
                ++total;
                if (asyncOperation != null)
                {
                    // Cancellation is checked after the current file has already been added, and
                    // the counts so far are discarded.
                    if (asyncOperation.Cancelled)
                        return new CompletedArgs(0, 0, null);
                    // Integer percentage of processed files: the 3rd of 8 gives 300/8 = 37, and
                    // the last gives 100; Count is at least 1 inside the loop.
                    asyncOperation.PostProgressChanged(new ProgressChangedArgs(total * 100 / filePaths.Count, false, null, filePath));
                }
            }
            log.Debug("Finished adding files to repository.");
            return new CompletedArgs(total, added, alreadyAddeds);
        }
    }
}

/*
 * Tracks documents that are written to temporary files and opened in an external program, so that
 * edits saved there can be read back later. Add records each file with its current write time and
 * opens it with the shell. A FileSystemWatcher, limited to files carrying this instance's prefix,
 * moves the recorded write time forward on Changed events. GetChangedDocuments returns entries
 * written after their last import, and the caller settles each one with SetChangesImported or
 * DontImportChange. Add, Remove, Clear and OnChanged lock on the instance because the watcher
 * raises events on another thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Dalbetec.IO;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Stores an edited document together with its temporary file
    /// </summary>
    public class EditedDocument<TDocument>
    {
        public FileInfo mTempFile;

        public TDocument Document { get; set; }

        public EditedDocument(FileInfo tempFile, TDocument document)
        {
            this.mTempFile = tempFile;
            this.Document = document;
        }

        public FileInfo TempFile
        {
            get { return mTempFile; }
        }
    }

    /// <summary>
    /// The main task of this class is to open and save documents in the right way.
    /// </summary>
    public class EditorSynchronizer<TDocument>
    {
        /// <summary>
        /// Document can be changed
        /// </summary>
        private class DocumentInfo
        {
            /// <summary>
            /// File write time last accepted from the watcher, or the baseline taken when the
            /// document was added.
            /// </summary>
            public DateTime LastWrite { get; set; }
            /// <summary>
            /// When the file's content was last taken into the program; starts equal to LastWrite.
            /// </summary>
            public DateTime LastImport { get; set; }

            public DocumentInfo(DateTime creationTime) 
            {
                this.LastWrite = creationTime;
                this.LastImport = creationTime;
            }

            /// <summary>
            /// True only when a write is newer than the last import, so a freshly added document
            /// reports no changes.
            /// </summary>
            public bool HasChanges
            {
                get { return LastImport < LastWrite; }
            }
        }

        /// <summary>
        /// Filled with the instance counter and a random number from 0 to 999: counter 0 and random
        /// 42 give "temp_042_".
        /// </summary>
        private const string TEMPFILE_PREFIX = "temp_{0}{1}_";
        /// <summary>
        /// Static, so every synchronizer in the process gets a different counter value in its
        /// prefix.
        /// </summary>
        private static int sCounter = 0;
        private FileSystemWatcher mFileSystemWatcher;
        private TempFileManager mTempFileManager;
        private Dictionary<EditedDocument<TDocument>, DocumentInfo> mDocuments;
        private String mTempFilePrefix = null;

        public EditorSynchronizer()
        {
            DirectoryInfo path = Folders.TempDirectory;

            mTempFilePrefix = string.Format(TEMPFILE_PREFIX, sCounter++, new Random((int)DateTime.Now.Ticks).Next(1000));

            mTempFileManager = new TempFileManager(path.FullName);

            // With the prefix above the filter is "*temp_042_*.*", so only this instance's
            // temporary files raise events.
            mFileSystemWatcher = new FileSystemWatcher(path.FullName, string.Format("*{0}*.*", mTempFilePrefix));
            mFileSystemWatcher.IncludeSubdirectories = false;
            mFileSystemWatcher.NotifyFilter = NotifyFilters.Attributes
                                           | NotifyFilters.Size
                                           | NotifyFilters.LastWrite
                                           | NotifyFilters.LastAccess
                                           | NotifyFilters.CreationTime;
            mFileSystemWatcher.Changed += OnChanged;

            mDocuments = new Dictionary<EditedDocument<TDocument>, DocumentInfo>();

            // Events start only after the dictionary exists, so OnChanged never runs against an
            // unset map.
            mFileSystemWatcher.EnableRaisingEvents = true;
        }

        public FileInfo CreateTempFileInfo(string extension, string fileName = "")
        {
            // The name carries this instance's prefix, which is what lets the watcher see the
            // file.
            return new FileInfo(mTempFileManager.NewRandomFile(mTempFilePrefix, extension));
        }

        public void Add(FileInfo file, TDocument document)
        {
            lock (this)
            {
                // Each call makes a new EditedDocument key, and the baseline is the file's write
                // time at this moment, so it reports no change until a later write.
                mDocuments.Add(new EditedDocument<TDocument>(file, document), new DocumentInfo(File.GetLastWriteTime(file.FullName)));
            }

            // The external program is started outside the lock so the watcher thread is not
            // blocked while it launches.
            Dalbetec.OperatingSystem.Shell.Open(file.FullName);
        }

        public void SaveAndAdd(ISaveableDocument doc)
        {
            // The document is saved before Add so the recorded baseline is the saved file's write
            // time; the cast below throws if doc is not a TDocument.
            FileInfo file = CreateTempFileInfo(doc.Extension, doc.Title);
            doc.Save(file.FullName);
            Add(file, (TDocument)doc);
        }

        public void Remove(TDocument document)
        {
            EditedDocument<TDocument> key;
            lock (this)
            {
                // Matches by the document's Equals; only the first matching entry is removed.
                key = mDocuments.Keys.FirstOrDefault(ed => ed.Document.Equals(document));

                if (key == null) return;

                mDocuments.Remove(key);
            }
            // The file is deleted after the lock is released; any deletion error is swallowed by
            // DeleteTempFile.
            DeleteTempFile(key.TempFile);
        }

        private void DeleteTempFile(FileInfo tempfile)
        {
            try
            {
                tempfile.Delete();
            }
            catch { }
        }

        public void Clear()
        {
            // Watcher events are paused while files are deleted and the map emptied, then resumed.
            mFileSystemWatcher.EnableRaisingEvents = false;
            lock (this)
            {
                foreach (EditedDocument<TDocument> ep in mDocuments.Keys)
                {
                    DeleteTempFile(ep.TempFile);
                }
                mDocuments.Clear();
            }
            mFileSystemWatcher.EnableRaisingEvents = true;
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            lock (this)
            {
                // Compares file names only, since the watcher covers a single folder without
                // subfolders.
                EditedDocument<TDocument> key = mDocuments.Keys.FirstOrDefault(ed => ed.TempFile.Name == e.Name);

                if (key == null) return;

                DateTime lastWrite = File.GetLastWriteTime(e.FullPath);

                // Ignores events carrying the write time already recorded, as one save can raise
                // several events, and writes older than the last import: LastImport 10:05 with a
                // file stamp of 10:03 is skipped.
                if (mDocuments[key].LastWrite == lastWrite || mDocuments[key].LastImport > lastWrite) return;

                mDocuments[key].LastWrite = File.GetLastWriteTime(e.FullPath);
            }
        }

        public IList<EditedDocument<TDocument>> GetChangedDocuments()
        {
            // Returns a new list, so the caller can settle documents while walking it.
            IList<EditedDocument<TDocument>> changedList = new List<EditedDocument<TDocument>>();

            foreach (EditedDocument<TDocument> ed in mDocuments.Keys)
            {
                if (mDocuments[ed].HasChanges)
                {
                    changedList.Add(ed);
                }
            }

            return changedList;
        }

        public void SetChangesImported(EditedDocument<TDocument> document)
        {
            if (mDocuments.ContainsKey(document))
            {
                // Setting LastImport to now makes HasChanges false until the file is written
                // again.
                mDocuments[document].LastImport = DateTime.Now;
            }
        }

        public void DontImportChange(EditedDocument<TDocument> document)
        {
            if (mDocuments.ContainsKey(document))
            {
                // Discards the pending change without moving the import time; any later write
                // still counts because its stamp is newer than LastImport.
                mDocuments[document].LastWrite = mDocuments[document].LastImport;
            }
        }

    }
}

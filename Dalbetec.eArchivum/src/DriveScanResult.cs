/*
 * Holds a set of file paths, each paired with a FileInfo that is only built the first time Files
 * is read. Later reads of Files drop any path whose file no longer exists. The set is keyed by
 * path, so each path appears once.
 */
using Dalbetec.Common.Collections;
using System.Collections.Generic;
using System.IO;

namespace Dalbetec.eArchivum
{
    public class DriveScanResult
    {
        Dictionary<string,FileInfo> mFiles;

        /// <summary>
        /// The paths must be distinct, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        public DriveScanResult(IEnumerable<string> paths)
        {
            mFiles = new Dictionary<string, FileInfo>();
            foreach (var path in paths) mFiles.Add (path, null);
        }

        public int Count { get { return mFiles.Count; } }

        public IEnumerable<string> Paths { get { return mFiles.Keys; } }

        public IEnumerable<FileInfo> Files 
        { 
            get 
            {
                // The keys are copied first because assigning mFiles[path] while enumerating
                // mFiles.Keys would invalidate the enumerator; removals wait until after the loop
                // for the same reason.
                var keys = new List<string>(mFiles.Keys);
                var notExists = new List<string>();
                foreach(var path in keys)
                {
                    try
                    {
                        if (mFiles[path] == null)
                        {
                            mFiles[path] = new FileInfo(path);
                        }
                        else if (!mFiles[path].Exists)
                        {
                            notExists.Add(path);
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        notExists.Add(path);
                    }
                }
                notExists.Each(path => mFiles.Remove(path));
                return mFiles.Values;
            }
        }

        /// <summary>
        /// The entry is keyed by FullName, so a file already present is ignored and keeps its
        /// existing entry.
        /// </summary>
        public void Add(FileInfo file)
        {
            if (!mFiles.ContainsKey(file.FullName))
                mFiles.Add(file.FullName, file);
        }

        public void Remove(string path)
        {
            mFiles.Remove(path);
        }
    }
}

using System;
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// A disposable version of <see cref="System.IO.Path.GetTempPath()">System.IO.Path.GetTempPath()</see>.
    /// </summary>
    /// <remarks>
    /// It is useful if one wants to create a temp file that must be eventually deleted. For example:
    /// <code>
    /// using (var tempFile = new TempFile())
    /// {
    ///     // generate output to the tempFile.Path
    /// }
    /// </code>
    /// </remarks>
    public sealed class TempFile : IDisposable
    {
        /// <summary>
        /// Null once disposed. Path and Dispose use this as the disposed marker.
        /// </summary>
        private string path;

        /// <summary>
        /// Create a new UNIQUE file on disk, and set the path to this file.
        /// </summary>
        public TempFile() : this(System.IO.Path.GetTempFileName()) { }

        /// <summary>
        /// Use the given path as the temp file.
        /// </summary>
        public TempFile(string path)
        {
            // Null and empty paths both raise ArgumentNullException.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            this.path = path;
        }

        /// <summary>
        /// Called by the garbage collector. The finalizer never throws exception.
        /// </summary>
        ~TempFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Return the path of the temp file.
        /// </summary>
        public string Path
        {
            get
            {
                // Access after Dispose throws, even if the deletion failed.
                if (path == null)
                    throw new ObjectDisposedException(GetType().Name);
                return path;
            }
        }
        /// <summary>
        /// Delete the temp file. Never throw exception.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Delete the temp file. Never throw exception. 
        /// If the method is called from a disposing thread 
        /// (that is, from that thread, wihich frees the managed objects), 
        /// the finalizer is suppressed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // After an explicit Dispose the finalizer is suppressed, so deletion is attempted only
            // once. The finalizer path runs only if Dispose was never called.
            if (disposing)
                GC.SuppressFinalize(this);
            if (path != null)
            {
                // Any failure to delete, such as a file still open, is swallowed, so neither
                // Dispose nor the finalizer throws.
                try
                {
                    File.Delete(path);
                }
                catch
                {
                    // ignore
                }
                // Cleared even when deletion failed, so a second Dispose does nothing and the file
                // is not retried.
                path = null;
            }
        }
    }
}

using System;
using System.IO;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared.Schemas;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// Defines the interface of the user interface views.
    /// </summary>
    public interface IView : IDisposable
    {
        /// <summary>
        /// Acknowledgement created event.
        /// </summary>
        event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        /// <summary>
        /// Access to the information belonged to this view.
        /// </summary>
        ViewInfo Info { get; }

        /// <summary>
        /// Gets the main title of a multi-document.
        /// </summary>
        /// <value>A <see cref="String"/> that contains the title of a document.</value>
        string FirstDocumentsTitle { get; }

        /// <summary>
        /// Activate this view.
        /// </summary>
        void Activate();

        /// <summary>
        /// Saves this view.
        /// </summary>
        /// <param name="file">The file name this view will be saved.</param>
        /// <param name="asyncOperation">The asynchronous operation that reports the progress of saving.</param>
        void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation);

        /// <summary>
        /// Saves the backup data.
        /// </summary>
        /// <param name="backupDir">The backup directory.</param>
        void SaveBackupData(DirectoryInfo backupDir);

        /// <summary>
        /// Inserts a document from the scanner.
        /// </summary>
        void InsertDocFromScanner(string path);
    }
}

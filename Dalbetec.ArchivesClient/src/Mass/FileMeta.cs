using System;
using System.Collections.Generic;
using System.IO;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Controller class to handle meta data of a file.
    /// </summary>
    public class FileMeta
    {
        private int mId;
        private List<Hash> mHashList = new List<Hash>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">File id</param>
        public FileMeta(int id)
        {
            mId = id;
        }
 
        /// <summary>
        /// The id of the file.
        /// </summary>
        public int FileId
        {
            get { return mId; }
        }

        /// <summary>
        /// Information about the file.
        /// </summary>
        public FileInfo FileInfo { get; set; }

        /// <summary>
        /// The current status of the file.
        /// </summary>
        public FileStatus Status { get; set; }

        /// <summary>
        /// The time when the file was sent to the pre-archives.
        /// </summary>
        public DateTime? SentDate { get; set; }

        /// <summary>
        /// The time when the confirmation of the file was downloaded from the pre-archives.
        /// </summary>
        public DateTime? ConfirmedDate { get; set; }

        /// <summary>
        /// The path where the confirmation is stored locally.
        /// </summary>
        public string AcknowledgementPath { get; set; }

        /// <summary>
        /// Ennek a file-nak az un. hash-e.
        /// </summary>
        public IList<Hash> Hash
        {
            get { return mHashList; }
        }

        /// <summary>
        /// Comment about the current status.
        /// </summary>
        public string Comment { get; set; }
    }
}

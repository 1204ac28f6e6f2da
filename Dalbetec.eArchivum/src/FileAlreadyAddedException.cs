/*
 * Exception raised when a file being added is already held in the repository. It carries the path
 * the user gave and the stored metadata row that matched, so a caller can show or act on the
 * earlier entry. Only the constructors that take both values set them; the others leave both null.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.eArchivum
{
    [Serializable]
    public class FileAlreadyAddedException : System.Exception
    {
        private string mUserSpecifiedPath;
        private DSFileMeta.FileMetaRow mExistingFile;

        public FileAlreadyAddedException()
        {
        }

        public FileAlreadyAddedException(string message)
            : base(message)
        {
        }

        public FileAlreadyAddedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// With no message argument, the base exception supplies its default message text.
        /// </summary>
        public FileAlreadyAddedException(
            string userSpecifiedPath,
            DSFileMeta.FileMetaRow existingFileMeta)
        {
            this.mUserSpecifiedPath = userSpecifiedPath;
            this.mExistingFile = existingFileMeta;
        }

        public FileAlreadyAddedException(
            string message,
            string userSpecifiedPath,
            DSFileMeta.FileMetaRow existingFileMeta)
            : base(message)
        {
            this.mUserSpecifiedPath = userSpecifiedPath;
            this.mExistingFile = existingFileMeta;
        }

        public FileAlreadyAddedException(
            string message,
            Exception innerException,
            string userSpecifiedPath,
            DSFileMeta.FileMetaRow existingFileMeta)
            : base(message, innerException)
        {
            this.mUserSpecifiedPath = userSpecifiedPath;
            this.mExistingFile = existingFileMeta;
        }

        /// <summary>
        /// This constructor restores only the base exception state and reads neither the path nor
        /// the row, so a deserialized instance has both null.
        /// </summary>
        protected FileAlreadyAddedException(
            SerializationInfo serializationInfo,
            StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        public string UserSpecifiedPath
        {
            get
            {
                return this.mUserSpecifiedPath;
            }
        }

        public DSFileMeta.FileMetaRow ExistingFileMeta
        {
            get
            {
                return this.mExistingFile;
            }
        }
    }
}

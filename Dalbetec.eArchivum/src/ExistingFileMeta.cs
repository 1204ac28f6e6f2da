/*
 * Holds a file-metadata row from the local repository together with the path the user gave, as a
 * read-only pair. The constructor sets both values, and a default instance holds null for each.
 */
namespace Dalbetec.eArchivum
{
    public struct ExistingFileMeta
    {
        private DSFileMeta.FileMetaRow mExistingFileMeta;
        private string mUserSpecifiedPath;

        public ExistingFileMeta(DSFileMeta.FileMetaRow existingFileMeta, string userSpecifiedPath)
        {
            this.mExistingFileMeta = existingFileMeta;
            this.mUserSpecifiedPath = userSpecifiedPath;
        }

        public DSFileMeta.FileMetaRow FileMeta
        {
            get
            {
                return this.mExistingFileMeta;
            }
        }

        public string UserSpecifiedPath
        {
            get
            {
                return this.mUserSpecifiedPath;
            }
        }
    }
}

/*
 * Two enumerations: the problem kinds an archive check can report, and where a node sits in an
 * archive tree.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    public enum ArchiveErrorType
    {
        ARCHIVE_DOC_NOT_SIGNED,
        ARCHIVE_DOC_SIGN_INVALID,
        ARCHIVE_META_LENGTH_WARNING,
        ARCHIVE_NO_METADATA,
        ARCHIVE_NOT_APPLICABLE ,
        ARCHIVE_TIMESTAMP_WARNING,
        ARCHIVE_FORMAT_CHECKED_WARNING,
        ARCHIVE_FORMAT_CHECKED_ERROR,
        /// <summary>
        /// As the last member, its value is 8, which equals the number of members before it.
        /// </summary>
        ARCHIVE_MAX
    }

    public enum ArchiveNodeType
    {
        ARCHIVE_NODE_TOP_DOSSIER,
        ARCHIVE_NODE_TOP_OTHER,
        ARCHIVE_NODE_INNER_DOCUMENT
    }
}

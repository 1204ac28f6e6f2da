namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// One finding of the archive check: its kind and what it concerns, the tree node of a
    /// document or signature, or the name of a metadata field.
    /// </summary>
    public class ArchiveErrorElement
    {
        public ArchiveErrorType mErrType;
        public object mErrElement;

        public ArchiveErrorElement(ArchiveErrorType errType, object errElement)
        {
            mErrType = errType;
            mErrElement = errElement;
        }
    }
}

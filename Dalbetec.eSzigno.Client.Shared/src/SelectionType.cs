/*
 * The kinds of item that can be selected, with explicit values 0 to 5, so casts to and from int
 * stay fixed even if members are reordered.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    public enum SelectionType 
    {
        /** Root **/
        ROOT = 0,
       	/** Signature **/
        SIGNATURE = 1,
        /** Document **/
        DOCUMENT = 2,
        /** CommentSignature **/
        COMMENT_SIGNATURE = 3,
        /** AttributeCert **/
        ATTRIBUTE_CERT = 4,
        /** Folder **/
        FOLDER = 5
    }
}

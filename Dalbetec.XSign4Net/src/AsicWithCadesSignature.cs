/*
 * Two plain value types used in remote signing. One holds poll settings, where mIsSet tells
 * whether the delay and timeout were supplied; a default struct has it false. The other holds a
 * downloadable document's name, URL, expiry text and hash. Neither constructor checks its
 * arguments.
 */
namespace Dalbetec.XSign4Net
{
    public struct ESignPollSettings
    {
        public bool mIsSet;
        public long mPollDelay;
        public double mPollTimeout;

        public ESignPollSettings(bool isSet, long pollDelay, double pollTimeout)
        {
            mIsSet = isSet;
            mPollDelay = pollDelay;
            mPollTimeout = pollTimeout;
        }
    }
    
    public struct ESignDocument
    {
        public string mDocumentName;
        public string mDocumentUrl;
        public string mDownloadUrlExpiry;
        public string mHash;

        public ESignDocument(string mDocumentName, string mDocumentUrl, string mDownloadUrlExpiry, string mHash)
        {
            this.mDocumentName = mDocumentName;
            this.mDocumentUrl = mDocumentUrl;
            this.mDownloadUrlExpiry = mDownloadUrlExpiry;
            this.mHash = mHash;
        }
    }
}

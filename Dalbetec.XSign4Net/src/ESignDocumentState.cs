namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// The state the remote signing service is told about one document (SetDocumentState).
    /// </summary>
    public struct ESignDocumentState
    {
        public string documentId;
        public string documentState;
        public string documentStateComment;

        public ESignDocumentState(string documentId, string documentState, string documentStateComment)
        {
            this.documentId = documentId;
            this.documentState = documentState;
            this.documentStateComment = documentStateComment;
        }
    }
}

namespace Dalbetec.XSign4Net.PI.Pdf
{
    /// <summary>
    /// XS_SIGN_PDF_DOCUMENT_DATA
    /// </summary>
    public struct XS_SIGN_PDF_DOCUMENT_DATA
    {
        /// <summary>
        /// structSize
        /// </summary>
        public uint structSize;
        /// <summary>
        /// preserveSize
        /// </summary>
        public uint preserveSize;
    }
}

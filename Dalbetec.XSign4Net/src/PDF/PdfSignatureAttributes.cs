using System;
using Dalbetec.XSign4Net.Pdf;

namespace Dalbetec.XSign4Net.PDF
{
    /// <summary>
    /// The attributes of a PDF signature as the engine reports them (XSI_PDF_ATTRIBUTES).
    /// </summary>
    public class PdfSignatureAttributes : IPdfSignatureAttributes
    {
        internal PdfSignatureAttributes(string signerDN, string name, DateTime? signingTime, bool signatureCoversWholeDocument,
            string revision, bool hasSignatureTimeStamp, string subfilter)
        {
            SignerDN = signerDN;
            Name = name;
            SigningTime = signingTime;
            // A signature that does not cover the whole document had the document changed after it.
            DocumentHasChange = !signatureCoversWholeDocument;
            Revision = revision;
            IsTimeStamp = hasSignatureTimeStamp;
            Subtype = subfilter;
        }

        public string SignerDN { get; private set; }
        public string Name { get; private set; }
        public DateTime? SigningTime { get; private set; }
        public bool DocumentHasChange { get; private set; }
        public string Revision { get; private set; }
        public bool IsTimeStamp { get; private set; }
        public string Subtype { get; private set; }
    }
}

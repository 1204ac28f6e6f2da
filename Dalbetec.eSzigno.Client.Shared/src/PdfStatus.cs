/*
 * Holds one PDF's name, signed flag, error text and numeric id. The constructor sets all four, and
 * read-only properties expose them, so an instance cannot change after it is created.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    public class PdfStatus
    {
        string mPdfName;
        bool mSigned;
        string mError;
        int mId;

        public string PdfName
        {
            get { return mPdfName; }
        }
        public bool Signed
        {
            get { return mSigned; }
        }
        public string Error
        {
            get { return mError; }
        }
        public int Id
        {
            get { return mId; }
        }

        public PdfStatus(string pdfName, bool signed, string error, int id)
        {
            mPdfName = pdfName;
            mSigned = signed;
            mError = error;
            mId = id;
        }
    }
}

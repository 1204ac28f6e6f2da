/*
 * Carries the data of a cancelable document-insert event. The path is fixed when the arguments are
 * built, while handlers may change Title or set Cancel, which starts false.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
    public class InsertDocumentEventArgs : CancelEventArgs
    {
        private string mDocumentPath;

        public InsertDocumentEventArgs(string documentPath, string title) : base()
        {
            Cancel = false;
            mDocumentPath = documentPath;
            Title = title;
        }

        public string DocumentPath
        {
            get { return mDocumentPath; }
        }

        public string Title
        {
            get;
            set;
        }
    }
}

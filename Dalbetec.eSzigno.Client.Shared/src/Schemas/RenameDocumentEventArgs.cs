/*
 * Carries a cancelable rename request whose Title starts as the given name and may be replaced by
 * a handler.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
    public class RenameDocumentEventArgs : CancelEventArgs
    {
        public string Title
        {
            get;
            set;
        }


        public RenameDocumentEventArgs(string title)
            : base(false)
        {
            Title = title;
        }
    }
}

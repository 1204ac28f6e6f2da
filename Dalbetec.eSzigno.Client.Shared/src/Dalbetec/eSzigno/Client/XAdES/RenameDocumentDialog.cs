/*
 * Dialog for editing a document title. DocumentTitle reads and writes the text box directly, and
 * on load all of its text is selected and focused so that typing replaces it.
 */
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.XAdES
{
    public partial class RenameDocumentDialog : Form
    {
        public RenameDocumentDialog()
        {
            InitializeComponent();
        }

        public string DocumentTitle {
            get { return tbTitle.Text; }
            set { tbTitle.Text = value;} 
        }

        private void RenameDocumentDialog_Load(object sender, EventArgs e)
        {
            tbTitle.SelectAll();
            tbTitle.Focus();
        }
    }
}

/*
 * Offers a fixed list of three document titles and hands the chosen one back through
 * SelectedDocumentTitle. Double-clicking an entry closes the dialog with OK, and the OK button
 * closes it through the DialogResult set on it in the designer.
 */
#region

using System;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Properties;

#endregion

namespace Dalbetec.eSzigno.Client.Ceginformacio
{
    public partial class CeginformacioDocumentDialog : Form
    {
        #region Constructors

        public CeginformacioDocumentDialog()
        {
            InitializeComponent();

            // Removes any items loaded by InitializeComponent, so the list holds exactly the three
            // titles added below.
            this.lbDocumentTitle.Items.Clear();

            this.lbDocumentTitle.Items.Add("Illetékbefizetési utalvány");
            this.lbDocumentTitle.Items.Add("Kérelem");
            this.lbDocumentTitle.Items.Add("Egyéb");

            this.Icon = Resources.eszigno3;
        }

        #endregion

        #region Public properties

        public string SelectedDocumentTitle
        {
            // Returns null when no item is selected.
            get { return this.lbDocumentTitle.SelectedItem as string; }
        }

        #endregion

        #region Event handlers

        private void lbDocumentTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enables OK once an entry has been selected.
            this.btnOk.Enabled = true;
        }

        private void lbDocumentTitle_DoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion
    }
}

/*
 * Asks the user to pick one of two dossier titles and, optionally, a three-part number typed into
 * three digit-only boxes. Picking a list item enables OK. Each box's TextChanged handler removes a
 * non-digit last character and tabs onward once the box is full. On OK the boxes must be either
 * all empty, giving no number, or pass checks in order, and the stored parts are read afterwards
 * through SelectedDossierTitle and CegtorvUgySzam.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
	public partial class CegtorvenyessegTitleDialog : Form
	{
		string mSelectedDossierTitle;
        private string mMegyeSzam;
        private string mUgySzam;
        private string mEvSzam;
        /// <summary>
        /// Set true only when all three parts pass in btnOk_Click, so parts stored before a later
        /// check fails are never exposed by CegtorvUgySzam.
        /// </summary>
        private bool mHasCgtUgySzam;
        private DlgResult mDlgResult;

        public DlgResult DgResult
        {
            get
            {
                return mDlgResult;
            }
        }

        public string CegtorvUgySzam
        {
            get 
            {
                if (mHasCgtUgySzam)
                {
                    // Example: county "12", year "19" and case "004567" give "12-19-004567".
                    return this.mMegyeSzam + "-" + this.mEvSzam + "-" + this.mUgySzam;
                }
                else
                {
                    return "";
                }
            }
        }

        public  CegtorvenyessegTitleDialog() 
		{
            InitializeComponent();
            lbDossierTitle.Items.Clear();
            lbDossierTitle.Items.Add("Kérelem");
            lbDossierTitle.Items.Add("Egyéb beadvány");
            megyeSzam.TextChanged += megyeSzam_TextChanged;
            ugySzam.TextChanged += ugySzam_TextChanged;
            evSzam.TextChanged += evSzam_TextChanged;
            mHasCgtUgySzam = false;
            this.Icon = Resources.eszigno3;
		}

        public string SelectedDossierTitle
		{
			get { return mSelectedDossierTitle; }
		}

        private void lbDossierTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK stays disabled until a title is chosen.
            btnOk.Enabled = true;
        }

        private void TextBoxHandler(Object _sender, TextBox input)
        {
            // Each caller passes the same box as sender and input. A full box sends Tab, moving
            // focus to the next box by TabIndex (county 13, year 14, case 15).
            if (((TextBox)_sender).MaxLength == ((TextBox)_sender).Text.Length)
            {
                SendKeys.Send("{TAB}");
            }
            if (input.Text.Length == 0)
            {
                return;
            }
            else if (char.IsNumber(input.Text.Last()))
            {
                return;
            }
            else
            {
                MessageBox.Show(this, "Csak számok szerepelhetnek.", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                input.Text = input.Text.Substring(0, input.Text.Length - 1);
                input.SelectionStart = input.Text.Length;
                input.SelectionLength = 0;
            }
        }
        private void evSzam_TextChanged(object sender, EventArgs e)
        {
            TextBoxHandler(sender, evSzam);
        }

        private void ugySzam_TextChanged(object sender, EventArgs e)
        {
            TextBoxHandler(sender, ugySzam);
        }

        private void megyeSzam_TextChanged(object sender, EventArgs e)
        {
            TextBoxHandler(sender,megyeSzam);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            mSelectedDossierTitle = lbDossierTitle.SelectedItem as string;
            if (evSzam.Text.Length == 0 && megyeSzam.Text.Length == 0 && ugySzam.Text.Length == 0)
            {
                mHasCgtUgySzam = false;
                DialogResult = DialogResult.OK;
                mDlgResult = DlgResult.OK;
            }
            else
            {
                int megye;
                // Empty text fails TryParse. A one-digit entry such as "7" passes, since only the
                // value is checked here, not the length.
                if (!int.TryParse(megyeSzam.Text, out megye) || megye > 23)
                {
                    MessageBox.Show(this, "Helytelen megyekód!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Returning without setting DialogResult keeps the dialog open so the user can
                    // correct the box.
                    return;
                }
                mMegyeSzam = megyeSzam.Text;

                // The year must have exactly 2 digits, the box's MaxLength.
                if (evSzam.Text.Length != 2)
                {
                    MessageBox.Show(this, "Helytelen évszám!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                mEvSzam = evSzam.Text;

                if (ugySzam.Text.Length != 6)
                {
                    MessageBox.Show(this, "Helytelen ügyszám!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                    
                    return;
                }
                mUgySzam = ugySzam.Text;
                mHasCgtUgySzam = true;
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
                mDlgResult = DlgResult.OK;
            }
        }
    }
}

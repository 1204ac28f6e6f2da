/*
 * Collects a company registration number as three digit-only parts, with the dialog supplying the
 * dashes. Each text box's TextChanged event goes through one handler that moves focus forward when
 * the box is full and removes a trailing non-digit. OK joins the parts and accepts them only when
 * the result has the full length.
 */
#region

using System;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Properties;

#endregion

namespace Dalbetec.eSzigno.Client.Ceginformacio
{
    public partial class CeginformacioTitleDialog : Form
    {
        #region Private fields

        private string mCegjegyzekszam;

        #endregion

        #region Constructors & destructors

        public CeginformacioTitleDialog()
        {
            InitializeComponent();

            this.cjszp1.TextChanged += this.textBox1_TextChanged;
            this.cjszp2.TextChanged += this.textBox2_TextChanged;
            this.cjszp3.TextChanged += this.textBox3_TextChanged;

            this.Icon = Resources.eszigno3;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The MaxLength test uses the sender, while the digit check and trimming use input. Every
        /// caller passes the same box as both.
        /// </summary>
        private void TextBoxHandler(object _sender, TextBox input)
        {
            if (((TextBox) _sender).MaxLength == ((TextBox) _sender).Text.Length)
            {
                // When the box reaches MaxLength, a simulated Tab moves focus to the next control,
                // so typing flows from one part into the next.
                SendKeys.Send("{TAB}");
            }

            if (input.Text.Length == 0)
            {
                return;
            }

            // Only the last character is checked, which is the one just typed.
            if (Char.IsNumber(input.Text.Last()))
            {
                return;
            }

            MessageBox.Show(this, "Csak számok szerepelhetnek.", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            // Removing the last character raises TextChanged again, and that nested call finds a
            // digit or an empty box and returns.
            input.Text = input.Text.Substring(0, input.Text.Length - 1);
            input.SelectionStart = input.Text.Length;
            input.SelectionLength = 0;
        }

        #endregion

        #region Public properties

        public string Cegjegyzekszam
        {
            get { return this.mCegjegyzekszam; }
        }

        #endregion

        #region Event handlers

        private void textBox3_TextChanged(object sender, EventArgs e)
        {
            this.TextBoxHandler(sender, this.cjszp3);
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            this.TextBoxHandler(sender, this.cjszp2);
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            this.TextBoxHandler(sender, this.cjszp1);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // MaxLengths of 2, 2 and 6 plus two dashes give 12, so, for example, "12", "34" and
            // "567890" become "12-34-567890".
            this.mCegjegyzekszam = this.cjszp1.Text + "-" + this.cjszp2.Text + "-" + this.cjszp3.Text;

            // Since no box can exceed its MaxLength, a length of 12 means every box is completely
            // filled. Otherwise the dialog stays open.
            if (this.mCegjegyzekszam.Length != 12)
            {
                MessageBox.Show(this, "Kérem töltsön ki helyesen minden mezőt!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // btnOk has no DialogResult of its own, so setting it here is what closes the dialog
            // with OK.
            this.DialogResult = DialogResult.OK;
        }

        #endregion
    }
}

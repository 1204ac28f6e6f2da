/*
 * Collects a company's register number, name and seat in a modal dialog, either typed or filled
 * from the company information service. The register number is entered in three digit-only boxes
 * and joined with dashes. The query button sends the joined digits to CeginfoDownloader and copies
 * any non-empty name and seat it returns into the text boxes. An OK close copies the three values
 * into the backing fields read by the public properties, after checking completeness and allowed
 * characters. A failed check cancels the close so the user can correct the fields.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.CegeljarasNs;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// A bejegyzett cég adatai: cégjegyzékszám, elnevezés és székhely. A név és a székhely a
    /// céginformációs szolgáltatásból lekérdezhető (CeginfoDownloader), vagy kézzel megadható.
    /// </summary>
    public class CegeljarasCegadatokCgtDialog : Form
    {
        /// <summary>
        /// These are set only when an OK close is attempted; until then the public properties
        /// return null.
        /// </summary>
        private string mCegjegyzekszamDashed;
        private string mCegElnevezese;
        private string mCegSzekhelye;

        private Label lCegjegyzekszam;
        private TextBox cjszp1;
        private Label lDash1;
        private TextBox cjszp2;
        private Label lDash2;
        private TextBox cjszp3;
        private Button btnQuery;
        private Label lCegElnevezese;
        private TextBox tbCegElnevezese;
        private Label lCegSzekhelye;
        private TextBox tbCegSzekhelye;
        private Button btnOK;
        private Button btnCancel;

        public CegeljarasCegadatokCgtDialog()
        {
            InitializeComponent();
            this.Icon = Dalbetec.eSzigno.Client.Shared.Properties.Resources.eszigno3;
        }

        /// <summary>
        /// Pre-filled with the dossier's stored data; the register number is the dashed form, e.g.
        /// "01-09-123456".
        /// </summary>
        public CegeljarasCegadatokCgtDialog(string cegElnevezese, string cegSzekhelye, string cegjegyzekszamDashed)
            : this()
        {
            tbCegElnevezese.Text = cegElnevezese;
            tbCegSzekhelye.Text = cegSzekhelye;
            // A null number becomes one empty part. Parts beyond the third are ignored, and
            // missing parts leave their boxes empty, e.g. "01-09" fills only the first two.
            string[] parts = (cegjegyzekszamDashed ?? "").Split('-');
            TextBox[] boxes = { cjszp1, cjszp2, cjszp3 };
            for (int i = 0; i < parts.Length && i < boxes.Length; i++)
            {
                boxes[i].Text = parts[i];
            }
        }

        public string CegjegyzekszamDashed
        {
            get { return mCegjegyzekszamDashed; }
        }

        public string CegElnevezese
        {
            get { return mCegElnevezese; }
        }

        public string CegSzekhelye
        {
            get { return mCegSzekhelye; }
        }

        private string EnteredCegjegyzekszamDashed
        {
            get { return cjszp1.Text + "-" + cjszp2.Text + "-" + cjszp3.Text; }
        }

        /// <summary>
        /// Two full 2-digit parts and a full 6-digit part, e.g. "01-09-123456".
        /// </summary>
        private bool IsCegjegyzekszamComplete
        {
            // Two dashes plus 2 + 2 + 6 digits make 12. Typing is capped at those lengths, so any
            // shorter box, e.g. "1-09-123456" (11 characters), makes the number incomplete.
            get { return EnteredCegjegyzekszamDashed.Length == 12; }
        }

        private void cjsz_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits (and editing keys) can be typed into the register number.
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// Asks the company information service by the register number; what it returns replaces
        /// the name and seat, and its messages (or the failure) are shown.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            if (!IsCegjegyzekszamComplete)
            {
                MessageBox.Show(this, "Kérem adja meg a teljes cégjegyzékszámot!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The service receives the ten digits without dashes, e.g. "0109123456".
            CeginfoDownloader downloader = new CeginfoDownloader(cjszp1.Text + cjszp2.Text + cjszp3.Text);
            Cursor = Cursors.WaitCursor;
            try
            {
                // If Download throws, the finally block still restores the cursor, and the
                // exception leaves this handler before any field is changed.
                downloader.Download();
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // An empty result leaves the user's own entry in place instead of blanking it.
            if (!string.IsNullOrEmpty(downloader.Cegnev))
                tbCegElnevezese.Text = downloader.Cegnev;
            if (!string.IsNullOrEmpty(downloader.CegSzekhely))
                tbCegSzekhelye.Text = downloader.CegSzekhely;

            if (downloader.ErrorList.Count != 0)
            {
                // Each error entry becomes one line of a single informational message box.
                MessageBox.Show(this, string.Join(Environment.NewLine, downloader.ErrorList.Select(h => h.ToString())),
                    "Céginformáció", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only an OK close takes and validates the fields: every field is needed, and the name
        /// and seat may hold only the characters the court accepts.
        /// </summary>
        private void CegeljarasCegadatokCgtDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel or Esc arrives here without OK, so nothing is copied or checked.
            if (DialogResult != DialogResult.OK)
                return;

            // Values are copied before validation, so after a rejected OK the fields hold the
            // rejected input until the next OK.
            mCegjegyzekszamDashed = EnteredCegjegyzekszamDashed;
            mCegElnevezese = tbCegElnevezese.Text;
            mCegSzekhelye = tbCegSzekhelye.Text;

            if (!IsCegjegyzekszamComplete || mCegElnevezese.Length == 0 || mCegSzekhelye.Length == 0)
            {
                MessageBox.Show(this, "Kérem töltsön ki helyesen minden mezőt!", "e-Szignó", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Cancelling the close keeps the modal dialog open with the user's input.
                e.Cancel = true;
                return;
            }
            // Only the name and the seat are tested against the schema's validity pattern.
            if (!Regex.Match(mCegElnevezese, CegeljarasSchema.patternForValidity).Success ||
                !Regex.Match(mCegSzekhelye, CegeljarasSchema.patternForValidity).Success)
            {
                MessageBox.Show(this, "A szövegmezők nem megengedett karaktereket tartalmaznak!", "Karakterkódolási hiba",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The three register-number boxes share one KeyPress handler. OK and Mégse are the accept
        /// and cancel buttons, so Enter and Esc close the dialog with those results, and an OK
        /// close then runs the FormClosing checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.lCegjegyzekszam = new System.Windows.Forms.Label();
            this.cjszp1 = new System.Windows.Forms.TextBox();
            this.lDash1 = new System.Windows.Forms.Label();
            this.cjszp2 = new System.Windows.Forms.TextBox();
            this.lDash2 = new System.Windows.Forms.Label();
            this.cjszp3 = new System.Windows.Forms.TextBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.lCegElnevezese = new System.Windows.Forms.Label();
            this.tbCegElnevezese = new System.Windows.Forms.TextBox();
            this.lCegSzekhelye = new System.Windows.Forms.Label();
            this.tbCegSzekhelye = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lCegjegyzekszam
            // 
            this.lCegjegyzekszam.AutoSize = true;
            this.lCegjegyzekszam.Location = new System.Drawing.Point(12, 15);
            this.lCegjegyzekszam.Name = "lCegjegyzekszam";
            this.lCegjegyzekszam.Size = new System.Drawing.Size(89, 13);
            this.lCegjegyzekszam.TabIndex = 0;
            this.lCegjegyzekszam.Text = "Cégjegyzékszám:";
            // 
            // cjszp1
            // 
            this.cjszp1.Location = new System.Drawing.Point(110, 12);
            this.cjszp1.MaxLength = 2;
            this.cjszp1.Name = "cjszp1";
            this.cjszp1.Size = new System.Drawing.Size(32, 20);
            this.cjszp1.TabIndex = 1;
            this.cjszp1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cjsz_KeyPress);
            // 
            // lDash1
            // 
            this.lDash1.AutoSize = true;
            this.lDash1.Location = new System.Drawing.Point(146, 15);
            this.lDash1.Name = "lDash1";
            this.lDash1.Size = new System.Drawing.Size(10, 13);
            this.lDash1.Text = "-";
            // 
            // cjszp2
            // 
            this.cjszp2.Location = new System.Drawing.Point(160, 12);
            this.cjszp2.MaxLength = 2;
            this.cjszp2.Name = "cjszp2";
            this.cjszp2.Size = new System.Drawing.Size(32, 20);
            this.cjszp2.TabIndex = 2;
            this.cjszp2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cjsz_KeyPress);
            // 
            // lDash2
            // 
            this.lDash2.AutoSize = true;
            this.lDash2.Location = new System.Drawing.Point(196, 15);
            this.lDash2.Name = "lDash2";
            this.lDash2.Size = new System.Drawing.Size(10, 13);
            this.lDash2.Text = "-";
            // 
            // cjszp3
            // 
            this.cjszp3.Location = new System.Drawing.Point(210, 12);
            this.cjszp3.MaxLength = 6;
            this.cjszp3.Name = "cjszp3";
            this.cjszp3.Size = new System.Drawing.Size(70, 20);
            this.cjszp3.TabIndex = 3;
            this.cjszp3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cjsz_KeyPress);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(290, 10);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(90, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "Lekérdezés";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // lCegElnevezese
            // 
            this.lCegElnevezese.AutoSize = true;
            this.lCegElnevezese.Location = new System.Drawing.Point(12, 47);
            this.lCegElnevezese.Name = "lCegElnevezese";
            this.lCegElnevezese.Size = new System.Drawing.Size(82, 13);
            this.lCegElnevezese.Text = "Cég elnevezése:";
            // 
            // tbCegElnevezese
            // 
            this.tbCegElnevezese.Location = new System.Drawing.Point(110, 44);
            this.tbCegElnevezese.Name = "tbCegElnevezese";
            this.tbCegElnevezese.Size = new System.Drawing.Size(370, 20);
            this.tbCegElnevezese.TabIndex = 5;
            // 
            // lCegSzekhelye
            // 
            this.lCegSzekhelye.AutoSize = true;
            this.lCegSzekhelye.Location = new System.Drawing.Point(12, 77);
            this.lCegSzekhelye.Name = "lCegSzekhelye";
            this.lCegSzekhelye.Size = new System.Drawing.Size(77, 13);
            this.lCegSzekhelye.Text = "Cég székhelye:";
            // 
            // tbCegSzekhelye
            // 
            this.tbCegSzekhelye.Location = new System.Drawing.Point(110, 74);
            this.tbCegSzekhelye.Name = "tbCegSzekhelye";
            this.tbCegSzekhelye.Size = new System.Drawing.Size(370, 20);
            this.tbCegSzekhelye.TabIndex = 6;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(324, 108);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(405, 108);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CegeljarasCegadatokCgtDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 143);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbCegSzekhelye);
            this.Controls.Add(this.lCegSzekhelye);
            this.Controls.Add(this.tbCegElnevezese);
            this.Controls.Add(this.lCegElnevezese);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.cjszp3);
            this.Controls.Add(this.lDash2);
            this.Controls.Add(this.cjszp2);
            this.Controls.Add(this.lDash1);
            this.Controls.Add(this.cjszp1);
            this.Controls.Add(this.lCegjegyzekszam);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegeljarasCegadatokCgtDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cégadatok megadása";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CegeljarasCegadatokCgtDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

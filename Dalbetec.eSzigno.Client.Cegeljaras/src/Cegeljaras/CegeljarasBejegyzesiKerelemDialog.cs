/*
 * Collects the data for a company registration request: the company form chosen from a group of
 * radio buttons, plus the company name and seat. The constructor relabels and tags each radio
 * button from the enum list by position. btnOK_Click copies the text boxes and the checked
 * button's Tag into fields. The FormClosing handler repeats that copy and checks both texts
 * against an allowed-character pattern before letting an OK close through. After the dialog closes
 * with OK, the caller reads the result through the three read-only properties.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Dalbetec.Sdk.Commons;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
	public class CegeljarasBejegyzesiKerelemDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set only by btnOK_Click; until the first OK the strings are null and the form holds the
        /// enum's default value.
        /// </summary>
        private string mCegElnevezese;
        private string mCegSzekhelye;
        private CegformaType mCegformaType;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbCegforma;
		private System.Windows.Forms.RadioButton rbCegforma18;
		private System.Windows.Forms.RadioButton rbCegforma17;
		private System.Windows.Forms.RadioButton rbCegforma16;
		private System.Windows.Forms.RadioButton rbCegforma15;
		private System.Windows.Forms.RadioButton rbCegforma14;
		private System.Windows.Forms.RadioButton rbCegforma13;
		private System.Windows.Forms.RadioButton rbCegforma12;
		private System.Windows.Forms.RadioButton rbCegforma11;
		private System.Windows.Forms.RadioButton rbCegforma10;
		private System.Windows.Forms.RadioButton rbCegforma9;
		private System.Windows.Forms.RadioButton rbCegforma8;
		private System.Windows.Forms.RadioButton rbCegforma7;
		private System.Windows.Forms.RadioButton rbCegforma6;
		private System.Windows.Forms.RadioButton rbCegforma3;
		private System.Windows.Forms.RadioButton rbCegforma2;
		private System.Windows.Forms.RadioButton rbCegforma1;
		private System.Windows.Forms.RadioButton rbCegforma23;
		private System.Windows.Forms.RadioButton rbCegforma22;
		private System.Windows.Forms.RadioButton rbCegforma21;
		private System.Windows.Forms.RadioButton rbCegforma20;
		private System.Windows.Forms.RadioButton rbCegforma19;
		private System.Windows.Forms.Label lbCegElnevezese;
		private System.Windows.Forms.TextBox tbCegElnevezese;
		private System.Windows.Forms.Label lbCegSzekhelye;
		private System.Windows.Forms.TextBox tbCegSzekhelye;

		public CegeljarasBejegyzesiKerelemDialog()
		{
			InitializeComponent();

            List<RadioButton> radioButtons = new List<RadioButton>();
            // Only direct children of the group box are scanned, and the exact type test skips any
            // subclass of RadioButton.
            foreach( Control control in gbCegforma.Controls)
            {
                if (control.GetType() == typeof(RadioButton))
                {
                    RadioButton radioButton = control as RadioButton;
                    radioButtons.Add(radioButton);
                }
            }
            // Controls keeps the order of Controls.Add in InitializeComponent (23 down to 1), so
            // reversing gives 01 first and lines buttons up with the enum list by position.
            radioButtons.Reverse();
            List<CegformaType> cegformaTypes = EnumHelper.GetEnumList<CegformaType>();
            //Ezt a típust nem támogatjuk: GAZDASAGI_MUNKAKOZOSSEG
            cegformaTypes.Remove(CegformaType.GAZDASAGI_MUNKAKOZOSSEG);
            // Pairing is purely by index, so the form must hold exactly one radio button per
            // supported form, in the same order as the enum list.
            if (cegformaTypes.Count != radioButtons.Count)
            {
                // Thrown from the constructor, so the dialog is never created when the counts
                // differ, e.g. after a button is added with no matching enum member.
                throw new InvalidOperationException("A cégformákat nem lehet megjeleníteni.");
            }
            for(int i = 0; i < cegformaTypes.Count; i++)
            {
                // Kept as a boxed number, which btnOK_Click turns back into CegformaType when
                // reading the checked button.
                radioButtons[i].Tag = (int)cegformaTypes[i];
                // The designer text is overwritten, with the code padded to two digits, e.g. 9
                // becomes "09" followed by the enum's description.
                radioButtons[i].Text = string.Format("{0} {1}", ((int)cegformaTypes[i]).ToString("D2"), EnumHelper.GetDescriptionAttribute(cegformaTypes[i]));
            }
		}

		/// <summary>
		/// FormClosing validates the fields filled here, so they must be set before closing. The
		/// form is read from the Tag of the checked button.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            // The text is taken untrimmed, so any leading or trailing spaces reach the validation
            // in FormClosing.
            mCegElnevezese = tbCegElnevezese.Text;
            mCegSzekhelye = tbCegSzekhelye.Text;
            // The designer checks rbCegforma1, and radio buttons in one container keep at most one
            // checked, so this loop normally finds exactly one.
            foreach (Control cegformaControl in gbCegforma.Controls)
            {
                if (cegformaControl.GetType() == typeof(RadioButton))
                {
                    RadioButton radioButton = cegformaControl as RadioButton;
                    // Only the first checked button counts; if none is checked, the previously
                    // held value stays.
                    if (radioButton.Checked)
                    {
                        mCegformaType = (CegformaType)radioButton.Tag;
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Meaningful only after an OK close; after Cancel it still holds whatever the last OK
        /// click set, or the default.
        /// </summary>
        public CegformaType SelectedCegformaType
        {
            get
            {
                return mCegformaType;
            }
        }

        public string CegSzekhelye
        {
            get
            {
                return mCegSzekhelye;
            }
        }

        public string CegElnevezese
        {
            get
            {
                return mCegElnevezese;
            }
        }

        /// <summary>
        /// Only an OK close is validated; Cancel always closes.
        /// </summary>
        private void CegeljarasBejegyzesiKerelemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The pressed button sets DialogResult; closing from the title bar or pressing Escape
            // gives Cancel and skips the checks.
            if (DialogResult == DialogResult.OK)
            {
                // Mono closes the dialog as the OK button sets DialogResult, before its Click
                // handler has taken the fields.
                btnOK_Click(sender, EventArgs.Empty);
                // The first character may not be a space, but later ones may, so a leading space
                // is refused and a trailing one is accepted.
                string regex = "^[0-9A-Za-zÁÉÍÓÖŐÚÜŰáéíóöőúüű!\"'&<>\\(\\)\\*\\+\\./,:;@\\?#$%=\\[\\]_\\{\\|\\}\\^~§äÄß-][ 0-9A-Za-zÁÉÍÓÖŐÚÜŰáéíóöőúüű!\"'&<>\\(\\)\\*\\+\\./,:;@\\?#$%=\\[\\]_\\{\\|\\}\\^~§äÄß-]*$";
                // An empty field is never checked against the pattern, so it always passes.
                if ((mCegElnevezese.Length > 0 && !Regex.Match(mCegElnevezese, regex).Success ) ||
                    (mCegSzekhelye.Length > 0 && !Regex.Match(mCegSzekhelye, regex).Success)
                    ) 
                {
                    // The message box is modal to this dialog, so the user must dismiss it before
                    // editing can resume.
                    MessageBox.Show(this, "A szövegmezők nem megengedett karaktereket tartalmaznak!", "Karakterkódolási hiba",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Cancelling the close keeps the dialog open so the user can correct the text.
                    e.Cancel = true;
                    return;
                }
            }
            // Overrides any cancel already set on the event args, so every case that passes the
            // checks closes the dialog.
            e.Cancel = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbCegforma = new System.Windows.Forms.GroupBox();
            this.rbCegforma23 = new System.Windows.Forms.RadioButton();
            this.rbCegforma22 = new System.Windows.Forms.RadioButton();
            this.rbCegforma21 = new System.Windows.Forms.RadioButton();
            this.rbCegforma20 = new System.Windows.Forms.RadioButton();
            this.rbCegforma19 = new System.Windows.Forms.RadioButton();
            this.rbCegforma18 = new System.Windows.Forms.RadioButton();
            this.rbCegforma17 = new System.Windows.Forms.RadioButton();
            this.rbCegforma16 = new System.Windows.Forms.RadioButton();
            this.rbCegforma15 = new System.Windows.Forms.RadioButton();
            this.rbCegforma14 = new System.Windows.Forms.RadioButton();
            this.rbCegforma13 = new System.Windows.Forms.RadioButton();
            this.rbCegforma12 = new System.Windows.Forms.RadioButton();
            this.rbCegforma11 = new System.Windows.Forms.RadioButton();
            this.rbCegforma10 = new System.Windows.Forms.RadioButton();
            this.rbCegforma9 = new System.Windows.Forms.RadioButton();
            this.rbCegforma8 = new System.Windows.Forms.RadioButton();
            this.rbCegforma7 = new System.Windows.Forms.RadioButton();
            this.rbCegforma6 = new System.Windows.Forms.RadioButton();
            this.rbCegforma3 = new System.Windows.Forms.RadioButton();
            this.rbCegforma2 = new System.Windows.Forms.RadioButton();
            this.rbCegforma1 = new System.Windows.Forms.RadioButton();
            this.lbCegElnevezese = new System.Windows.Forms.Label();
            this.tbCegElnevezese = new System.Windows.Forms.TextBox();
            this.lbCegSzekhelye = new System.Windows.Forms.Label();
            this.tbCegSzekhelye = new System.Windows.Forms.TextBox();
            this.gbCegforma.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(610, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(691, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gbCegforma
            // 
            this.gbCegforma.Controls.Add(this.rbCegforma23);
            this.gbCegforma.Controls.Add(this.rbCegforma22);
            this.gbCegforma.Controls.Add(this.rbCegforma21);
            this.gbCegforma.Controls.Add(this.rbCegforma20);
            this.gbCegforma.Controls.Add(this.rbCegforma19);
            this.gbCegforma.Controls.Add(this.rbCegforma18);
            this.gbCegforma.Controls.Add(this.rbCegforma17);
            this.gbCegforma.Controls.Add(this.rbCegforma16);
            this.gbCegforma.Controls.Add(this.rbCegforma15);
            this.gbCegforma.Controls.Add(this.rbCegforma14);
            this.gbCegforma.Controls.Add(this.rbCegforma13);
            this.gbCegforma.Controls.Add(this.rbCegforma12);
            this.gbCegforma.Controls.Add(this.rbCegforma11);
            this.gbCegforma.Controls.Add(this.rbCegforma10);
            this.gbCegforma.Controls.Add(this.rbCegforma9);
            this.gbCegforma.Controls.Add(this.rbCegforma8);
            this.gbCegforma.Controls.Add(this.rbCegforma7);
            this.gbCegforma.Controls.Add(this.rbCegforma6);
            this.gbCegforma.Controls.Add(this.rbCegforma3);
            this.gbCegforma.Controls.Add(this.rbCegforma2);
            this.gbCegforma.Controls.Add(this.rbCegforma1);
            this.gbCegforma.Location = new System.Drawing.Point(13, 13);
            this.gbCegforma.Name = "gbCegforma";
            this.gbCegforma.Size = new System.Drawing.Size(750, 238);
            this.gbCegforma.TabIndex = 2;
            this.gbCegforma.TabStop = false;
            this.gbCegforma.Text = "Cégforma";
            // 
            // rbCegforma23
            // 
            this.rbCegforma23.AutoSize = true;
            this.rbCegforma23.Location = new System.Drawing.Point(6, 207);
            this.rbCegforma23.Name = "rbCegforma23";
            this.rbCegforma23.Size = new System.Drawing.Size(136, 17);
            this.rbCegforma23.TabIndex = 20;
            this.rbCegforma23.TabStop = true;
            this.rbCegforma23.Text = "23 Európai szövetkezet";
            this.rbCegforma23.UseVisualStyleBackColor = true;
            // 
            // rbCegforma22
            // 
            this.rbCegforma22.Location = new System.Drawing.Point(553, 155);
            this.rbCegforma22.Name = "rbCegforma22";
            this.rbCegforma22.Size = new System.Drawing.Size(162, 53);
            this.rbCegforma22.TabIndex = 19;
            this.rbCegforma22.TabStop = true;
            this.rbCegforma22.Text = "22 Külföldi székhelyű európai gazdasági egyesülés magyarországi telephelye";
            this.rbCegforma22.UseVisualStyleBackColor = true;
            // 
            // rbCegforma21
            // 
            this.rbCegforma21.AutoSize = true;
            this.rbCegforma21.Location = new System.Drawing.Point(370, 173);
            this.rbCegforma21.Name = "rbCegforma21";
            this.rbCegforma21.Size = new System.Drawing.Size(116, 17);
            this.rbCegforma21.TabIndex = 18;
            this.rbCegforma21.TabStop = true;
            this.rbCegforma21.Text = "21 Közjegyzői iroda";
            this.rbCegforma21.UseVisualStyleBackColor = true;
            // 
            // rbCegforma20
            // 
            this.rbCegforma20.AutoSize = true;
            this.rbCegforma20.Location = new System.Drawing.Point(181, 173);
            this.rbCegforma20.Name = "rbCegforma20";
            this.rbCegforma20.Size = new System.Drawing.Size(161, 17);
            this.rbCegforma20.TabIndex = 17;
            this.rbCegforma20.TabStop = true;
            this.rbCegforma20.Text = "20 Európai részvénytársaság";
            this.rbCegforma20.UseVisualStyleBackColor = true;
            // 
            // rbCegforma19
            // 
            this.rbCegforma19.Location = new System.Drawing.Point(6, 162);
            this.rbCegforma19.Name = "rbCegforma19";
            this.rbCegforma19.Size = new System.Drawing.Size(168, 39);
            this.rbCegforma19.TabIndex = 16;
            this.rbCegforma19.TabStop = true;
            this.rbCegforma19.Text = "19 Európai gazdasági egyesülés";
            this.rbCegforma19.UseVisualStyleBackColor = true;
            // 
            // rbCegforma18
            // 
            this.rbCegforma18.AutoSize = true;
            this.rbCegforma18.Location = new System.Drawing.Point(553, 130);
            this.rbCegforma18.Name = "rbCegforma18";
            this.rbCegforma18.Size = new System.Drawing.Size(119, 17);
            this.rbCegforma18.TabIndex = 15;
            this.rbCegforma18.Text = "18 Végrehajtói iroda";
            this.rbCegforma18.UseVisualStyleBackColor = true;
            // 
            // rbCegforma17
            // 
            this.rbCegforma17.Location = new System.Drawing.Point(370, 122);
            this.rbCegforma17.Name = "rbCegforma17";
            this.rbCegforma17.Size = new System.Drawing.Size(177, 44);
            this.rbCegforma17.TabIndex = 14;
            this.rbCegforma17.Text = "17 Külföldi vállalkozás magyarországi fióktelepe / Sportfióktelep";
            this.rbCegforma17.UseVisualStyleBackColor = true;
            // 
            // rbCegforma16
            // 
            this.rbCegforma16.AutoSize = true;
            this.rbCegforma16.Location = new System.Drawing.Point(181, 130);
            this.rbCegforma16.Name = "rbCegforma16";
            this.rbCegforma16.Size = new System.Drawing.Size(155, 17);
            this.rbCegforma16.TabIndex = 13;
            this.rbCegforma16.Text = "16 Vízgazdálkodási társulat";
            this.rbCegforma16.UseVisualStyleBackColor = true;
            // 
            // rbCegforma15
            // 
            this.rbCegforma15.AutoSize = true;
            this.rbCegforma15.Location = new System.Drawing.Point(7, 130);
            this.rbCegforma15.Name = "rbCegforma15";
            this.rbCegforma15.Size = new System.Drawing.Size(155, 17);
            this.rbCegforma15.TabIndex = 12;
            this.rbCegforma15.Text = "15 Erdőbirtokossági társulat";
            this.rbCegforma15.UseVisualStyleBackColor = true;
            // 
            // rbCegforma14
            // 
            this.rbCegforma14.AutoSize = true;
            this.rbCegforma14.Location = new System.Drawing.Point(553, 85);
            this.rbCegforma14.Name = "rbCegforma14";
            this.rbCegforma14.Size = new System.Drawing.Size(135, 17);
            this.rbCegforma14.TabIndex = 11;
            this.rbCegforma14.Text = "14 Közhasznú társaság";
            this.rbCegforma14.UseVisualStyleBackColor = true;
            // 
            // rbCegforma13
            // 
            this.rbCegforma13.AutoSize = true;
            this.rbCegforma13.Location = new System.Drawing.Point(370, 85);
            this.rbCegforma13.Name = "rbCegforma13";
            this.rbCegforma13.Size = new System.Drawing.Size(154, 17);
            this.rbCegforma13.TabIndex = 10;
            this.rbCegforma13.Text = "13 Oktatói munkaközösség";
            this.rbCegforma13.UseVisualStyleBackColor = true;
            // 
            // rbCegforma12
            // 
            this.rbCegforma12.Location = new System.Drawing.Point(181, 66);
            this.rbCegforma12.Name = "rbCegforma12";
            this.rbCegforma12.Size = new System.Drawing.Size(171, 54);
            this.rbCegforma12.TabIndex = 9;
            this.rbCegforma12.Text = "12 Külföldiek magyarországi közvetlen kereskedelmi képviselete";
            this.rbCegforma12.UseVisualStyleBackColor = true;
            // 
            // rbCegforma11
            // 
            this.rbCegforma11.AutoSize = true;
            this.rbCegforma11.Location = new System.Drawing.Point(7, 85);
            this.rbCegforma11.Name = "rbCegforma11";
            this.rbCegforma11.Size = new System.Drawing.Size(93, 17);
            this.rbCegforma11.TabIndex = 8;
            this.rbCegforma11.Text = "11 Egyéni cég";
            this.rbCegforma11.UseVisualStyleBackColor = true;
            // 
            // rbCegforma10
            // 
            this.rbCegforma10.AutoSize = true;
            this.rbCegforma10.Location = new System.Drawing.Point(553, 44);
            this.rbCegforma10.Name = "rbCegforma10";
            this.rbCegforma10.Size = new System.Drawing.Size(127, 17);
            this.rbCegforma10.TabIndex = 7;
            this.rbCegforma10.Text = "10 Részvénytársaság";
            this.rbCegforma10.UseVisualStyleBackColor = true;
            // 
            // rbCegforma9
            // 
            this.rbCegforma9.AutoSize = true;
            this.rbCegforma9.Location = new System.Drawing.Point(370, 44);
            this.rbCegforma9.Name = "rbCegforma9";
            this.rbCegforma9.Size = new System.Drawing.Size(177, 17);
            this.rbCegforma9.TabIndex = 6;
            this.rbCegforma9.Text = "09 Korlátolt felelősségű társaság";
            this.rbCegforma9.UseVisualStyleBackColor = true;
            // 
            // rbCegforma8
            // 
            this.rbCegforma8.AutoSize = true;
            this.rbCegforma8.Location = new System.Drawing.Point(181, 43);
            this.rbCegforma8.Name = "rbCegforma8";
            this.rbCegforma8.Size = new System.Drawing.Size(105, 17);
            this.rbCegforma8.TabIndex = 5;
            this.rbCegforma8.Text = "08 Közös vállalat";
            this.rbCegforma8.UseVisualStyleBackColor = true;
            // 
            // rbCegforma7
            // 
            this.rbCegforma7.AutoSize = true;
            this.rbCegforma7.Location = new System.Drawing.Point(7, 44);
            this.rbCegforma7.Name = "rbCegforma7";
            this.rbCegforma7.Size = new System.Drawing.Size(88, 17);
            this.rbCegforma7.TabIndex = 4;
            this.rbCegforma7.Text = "07 Egyesülés";
            this.rbCegforma7.UseVisualStyleBackColor = true;
            // 
            // rbCegforma6
            // 
            this.rbCegforma6.AutoSize = true;
            this.rbCegforma6.Location = new System.Drawing.Point(553, 19);
            this.rbCegforma6.Name = "rbCegforma6";
            this.rbCegforma6.Size = new System.Drawing.Size(110, 17);
            this.rbCegforma6.TabIndex = 3;
            this.rbCegforma6.Text = "06 Betéti társaság";
            this.rbCegforma6.UseVisualStyleBackColor = true;
            // 
            // rbCegforma3
            // 
            this.rbCegforma3.AutoSize = true;
            this.rbCegforma3.Location = new System.Drawing.Point(370, 19);
            this.rbCegforma3.Name = "rbCegforma3";
            this.rbCegforma3.Size = new System.Drawing.Size(138, 17);
            this.rbCegforma3.TabIndex = 2;
            this.rbCegforma3.Text = "03 Közkereseti társaság";
            this.rbCegforma3.UseVisualStyleBackColor = true;
            // 
            // rbCegforma2
            // 
            this.rbCegforma2.AutoSize = true;
            this.rbCegforma2.Location = new System.Drawing.Point(181, 19);
            this.rbCegforma2.Name = "rbCegforma2";
            this.rbCegforma2.Size = new System.Drawing.Size(99, 17);
            this.rbCegforma2.TabIndex = 1;
            this.rbCegforma2.Text = "02 Szövetkezet";
            this.rbCegforma2.UseVisualStyleBackColor = true;
            // 
            // rbCegforma1
            // 
            this.rbCegforma1.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.rbCegforma1.AutoSize = true;
            this.rbCegforma1.Checked = true;
            this.rbCegforma1.Location = new System.Drawing.Point(7, 20);
            this.rbCegforma1.Name = "rbCegforma1";
            this.rbCegforma1.Size = new System.Drawing.Size(74, 17);
            this.rbCegforma1.TabIndex = 0;
            this.rbCegforma1.TabStop = true;
            this.rbCegforma1.Text = "01 Vállalat";
            this.rbCegforma1.UseVisualStyleBackColor = true;
            // 
            // lbCegElnevezese
            // 
            this.lbCegElnevezese.AutoSize = true;
            this.lbCegElnevezese.Location = new System.Drawing.Point(10, 286);
            this.lbCegElnevezese.Name = "lbCegElnevezese";
            this.lbCegElnevezese.Size = new System.Drawing.Size(86, 13);
            this.lbCegElnevezese.TabIndex = 3;
            this.lbCegElnevezese.Text = "Cég elnevezése:";
            // 
            // tbCegElnevezese
            // 
            this.tbCegElnevezese.Location = new System.Drawing.Point(99, 283);
            this.tbCegElnevezese.Name = "tbCegElnevezese";
            this.tbCegElnevezese.Size = new System.Drawing.Size(664, 20);
            this.tbCegElnevezese.TabIndex = 4;
            // 
            // lbCegSzekhelye
            // 
            this.lbCegSzekhelye.AutoSize = true;
            this.lbCegSzekhelye.Location = new System.Drawing.Point(10, 319);
            this.lbCegSzekhelye.Name = "lbCegSzekhelye";
            this.lbCegSzekhelye.Size = new System.Drawing.Size(79, 13);
            this.lbCegSzekhelye.TabIndex = 5;
            this.lbCegSzekhelye.Text = "Cég székhelye:";
            // 
            // tbCegSzekhelye
            // 
            this.tbCegSzekhelye.Location = new System.Drawing.Point(99, 319);
            this.tbCegSzekhelye.Name = "tbCegSzekhelye";
            this.tbCegSzekhelye.Size = new System.Drawing.Size(664, 20);
            this.tbCegSzekhelye.TabIndex = 6;
            // 
            // CegeljarasBejegyzesiKerelemDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(775, 393);
            this.Controls.Add(this.tbCegSzekhelye);
            this.Controls.Add(this.lbCegSzekhelye);
            this.Controls.Add(this.tbCegElnevezese);
            this.Controls.Add(this.lbCegElnevezese);
            this.Controls.Add(this.gbCegforma);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegeljarasBejegyzesiKerelemDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bejegyzési kérelem";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CegeljarasBejegyzesiKerelemDialog_FormClosing);
            this.gbCegforma.ResumeLayout(false);
            this.gbCegforma.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

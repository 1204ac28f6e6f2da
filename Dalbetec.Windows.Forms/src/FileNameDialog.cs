/*
 * Asks the user for a single file name, using a message label, a text box and OK/Cancel buttons.
 * The text box limit starts at FileInfoEx.MAX_FILENAME_LENGTH, and MaxFileNameLength can only
 * lower it. When the form closes with OK, FormClosing scans the entered name for characters
 * returned by Path.GetInvalidFileNameChars. If any are found, it lists them in a message box,
 * cancels the close and refocuses the text box. Any other close result skips the check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Dalbetec.OperatingSystem;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Dialógus ablak a fájlnevek kezelésére vonatkozóan.
    /// </summary>
    public class FileNameDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox tbFileName;
        private Label lMessage;
        private Button bntCancel;
        private Button btnOK;

        /// <summary>
        /// Felhasználó felé megjeleníteni text
        /// </summary>
        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        /// <summary>
        /// Fájlnév
        /// </summary>
        public string FileName
        {
            get { return tbFileName.Text; }
            set { tbFileName.Text = value; }
        }

        /// <summary>
        /// Fájlnév maximális hossza
        /// </summary>
        public int MaxFileNameLength
        {
            get { return tbFileName.MaxLength; }
            set
            {
                // Only the upper bound is checked here. Too large a value throws before MaxLength
                // is touched, so the previous limit stays in effect.
                if (value > FileInfoEx.MAX_FILENAME_LENGTH)
                {
                    throw new ArgumentOutOfRangeException(
                        "MaxFileNameLength",
                        "MaxFileNameLength can not be more than " + FileInfoEx.MAX_FILENAME_LENGTH + "characters"
                    );
                }
                tbFileName.MaxLength = value;
            }
        }


        public FileNameDialog()
        {
            InitializeComponent();
            // Replaces the designer's 260 with the library constant, so the default limit follows
            // FileInfoEx.
            tbFileName.MaxLength = FileInfoEx.MAX_FILENAME_LENGTH;
        }

		private void FileNameDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Cancel, Escape (through CancelButton) and the close box all skip validation, so the
            // user can always leave. An empty name contains no invalid characters and therefore
            // closes with OK.
            if (DialogResult != DialogResult.OK) { return; } //nem kell ellenörizni

            StringBuilder invalidChars = new StringBuilder();
            char[] charSet = Path.GetInvalidFileNameChars();
            string fileName = tbFileName.Text;
            for (int i = 0; i < fileName.Length; i++)
			{
			    char c = fileName[i];
                // Every occurrence is listed followed by two spaces, so repeated characters repeat
                // in the list. For example, "a<b<" is reported as "<  <  ".
                if(Array.IndexOf<char>(charSet, c) != -1)
                {
                    invalidChars.Append(c);
                    invalidChars.Append("  ");
                }
			}
            if (invalidChars.Length > 0)
            {
                // Cancelling the close keeps the dialog open so the user can correct the name
                // after the message box is dismissed.
                e.Cancel = true;
                MessageBox.Show(this, string.Format("A megadott fájlnév érvénytelen karaktereket tartalmaz:{0}{1}{0}{0}Kérem, javítsa.", Environment.NewLine, invalidChars.ToString()),
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tbFileName.Focus();
            }
		}

        private void FileNameDialog_Load(object sender, EventArgs e)
        {
            tbFileName.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbFileName = new TextBox();
            this.lMessage = new Label();
            this.bntCancel = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // tbFileName
            // 
            this.tbFileName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.tbFileName.Location = new Point(12, 42);
            this.tbFileName.MaxLength = 260;
            this.tbFileName.Name = "tbFileName";
            this.tbFileName.Size = new Size(312, 20);
            this.tbFileName.TabIndex = 1;
            // 
            // lMessage
            // 
            this.lMessage.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.lMessage.Location = new Point(12, 9);
            this.lMessage.Name = "lMessage";
            this.lMessage.Size = new Size(312, 23);
            this.lMessage.TabIndex = 3;
            this.lMessage.Text = "label1";
            // 
            // bntCancel
            // 
            this.bntCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.bntCancel.DialogResult = DialogResult.Cancel;
            this.bntCancel.Location = new Point(249, 89);
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Size = new Size(75, 23);
            this.bntCancel.TabIndex = 4;
            this.bntCancel.Text = "Mégse";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(168, 89);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // FileNameDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bntCancel;
            this.ClientSize = new Size(336, 124);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.tbFileName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FileNameDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Fájl név megadása";
            this.Load += new EventHandler(this.FileNameDialog_Load);
			this.FormClosing += new FormClosingEventHandler(FileNameDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

/*
 * Shows a modal error window with a user-facing message, an error icon and a collapsible read-only
 * text box that lists each collected exception with its stack trace and inner exceptions. The
 * static helper creates the dialog, sets the title, adds one exception and sets the message, then
 * shows it. Layout work happens only in the Load handler, so Message and Exceptions must be filled
 * before ShowDialog. On load, the details text is built once and the message label is grown to fit
 * its text. Clicking the arrow picture or the details label shows or hides the details box and
 * resizes the window by a fixed height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dalbetec.OperatingSystem;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Kivétel jelzésére szolgáló ablak
    /// </summary>
    public class ExceptionDialog : Form
    {
        /// <summary>
        /// Megadja, hogy a hibaüzenetek kiterjesztésével, milyen magasan jelenik meg a kivétel ablak
        /// </summary>
        public const int EXCEPTION_MESSAGE_HEIGHT = 110;

        /// <summary>
        /// Toggled by pbDetails_Click. It starts false, which matches the hidden details box and
        /// the down-arrow image set in the constructor.
        /// </summary>
        private bool mDetailsVisible;
        private TextBox mTbException;
        /// <summary>
        /// The capacity of 1 fits the static helper, which adds a single exception. Callers can add
        /// more before the dialog loads.
        /// </summary>
        private List<Exception> mExceptions;

        private Button btnOK;
        private Label lDetails;
        private PictureBox pbDetails;
        private Label lMessage;
        private PictureBox pbIcon;
        private ImageList ilDetails;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Megjelenítja a kivétel ablakot, a domainben fellépő kivétellel
        /// </summary>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Ablak címe</param>
        /// <param name="message">Felhasználó felé, hibaüzenet</param>
        /// <param name="ex">Kivétel, ami a hibát okozta</param>
        public static void ShowExceptionDialog(IWin32Window owner, string title, string message, Exception ex)
        {
            using (ExceptionDialog dlg = new ExceptionDialog())
            {
                dlg.Text = title;
                // The details text is built from this list only in the Load handler, so exceptions
                // added after ShowDialog starts never appear.
                dlg.Exceptions.Add(ex);
                dlg.Message = message;
                dlg.ShowDialog(owner);
            }
        }        

        /// <summary>
        /// Felhasználó felé megjeleníteni text
        /// </summary>
        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        /// <summary>
        /// Kivételek gyűjtője
        /// </summary>
        public System.Collections.Generic.ICollection<Exception> Exceptions { get { return mExceptions; } }

        /// <summary>
        /// Kivétel ablak inicializálása
        /// </summary>
        public ExceptionDialog()
        {
            InitializeComponent();
            pbIcon.Image = SystemIcons.Error.ToBitmap();
            // Image 0 is the "Down16x16" arrow for the collapsed state and image 1 is the
            // "Up16x16" arrow for the expanded state. pbDetails_Click swaps between them.
            pbDetails.Image = this.ilDetails.Images[0];
            mTbException = new TextBox();
            mTbException.Multiline = true;
            mTbException.ReadOnly = true;
            mTbException.ScrollBars = ScrollBars.Vertical;
            // Bottom docking stretches the box across the form, so only the height matters. That
            // height equals the amount the window grows when the box is expanded, so the box fills
            // exactly the added strip.
            mTbException.Size = new Size(400, EXCEPTION_MESSAGE_HEIGHT);
            mTbException.Dock = DockStyle.Bottom;
            mTbException.Visible = false;
            mExceptions = new List<Exception>(1);
        }

        /// <summary>
        /// Appends indent copies of indentChar. Zero or a negative count appends nothing.
        /// </summary>
        private void InsertIndent(StringBuilder sb, char indentChar, int indent)
        {
            for (int i = 0; i < indent; i++ )
            {
                sb.Append(indentChar);
            }
        }

        /// <summary>
        /// Writes the message and the stack trace, each on its own line, then recurses into the
        /// inner exception with the indent raised by 2. A chain of three exceptions is therefore
        /// indented 0, 2 and 4 spaces. Only the first line of a multi-line stack trace gets the
        /// indent.
        /// </summary>
        private void ExceptionToString(StringBuilder sb, Exception ex, int indent)
        {
            InsertIndent(sb, ' ', indent);
            sb.Append(ex.Message);
            sb.Append(Environment.NewLine);
            
            InsertIndent(sb, ' ', indent);
            sb.Append(ex.StackTrace);
            sb.Append(Environment.NewLine);

            if (ex.InnerException != null)
            {
                sb.Append(Environment.NewLine);
                // No newline follows this heading, so the inner exception's indent and message
                // continue on the same line.
                sb.Append("*** Inner exception ***");
                ExceptionToString(sb, ex.InnerException, indent + 2);
            }
        }
        

        private void ExceptionDialog_Load(object sender, EventArgs e)
        {
            //részletek szöveg elkészítése
            StringBuilder sb = new StringBuilder();
            // An empty list leaves the details box with empty text.
            foreach (Exception ex in mExceptions)
            {
                ExceptionToString(sb, ex, 0);
                sb.Append("-----------------------------------------------------------------------------------------------------------------------------------");
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
            }
            mTbException.Text = sb.ToString();

            //text hosszához szövegdoboz magasságának beállítása
            int oldHeight = lMessage.Size.Height;                  
            using(Graphics g = this.CreateGraphics())
            {
                // Measuring at the label's current width keeps the width fixed and wraps the text,
                // so only the height changes. The 1.1 factor adds margin: a measured 27.3 becomes
                // 28 after Ceiling, then 30.8, then 30 after the cast.
                SizeF size = g.MeasureString(lMessage.Text, lMessage.Font, lMessage.Width);                                
                lMessage.Height = (int)(Math.Ceiling(size.Height) * 1.1);
            }

            //mennyivel kell nyújtani, vagy zsugorítani az ablakon?
            if (lMessage.Size.Height > oldHeight)
            {
                // Only growth moves things. A shorter message shrinks the label, but the window
                // and the lower controls keep their designer positions.
                int increasing = lMessage.Size.Height - oldHeight;
                // The window and the three controls below the message all shift by the same
                // amount. For example, a label that grows from 40 to 70 moves each of them down by
                // 30.
                this.Height += increasing;
                pbDetails.Top += increasing;
                lDetails.Top += increasing;
                btnOK.Top += increasing;
            }           
        }

        private void pbDetails_Click(object sender, EventArgs e)
        {
            // The window grows or shrinks by exactly EXCEPTION_MESSAGE_HEIGHT, and the box is
            // docked to the bottom, so it occupies the added strip. Collapsing removes the box and
            // the strip together.
            mDetailsVisible = !mDetailsVisible;                        
            mTbException.Visible = mDetailsVisible;
            if (mDetailsVisible)
            {
                this.Height += EXCEPTION_MESSAGE_HEIGHT; 
                this.Controls.Add(mTbException);
                pbDetails.Image = this.ilDetails.Images[1]; 
            }
            else
            {
                this.Height -= EXCEPTION_MESSAGE_HEIGHT;                
                this.Controls.Remove(mTbException);
                pbDetails.Image = this.ilDetails.Images[0];
            }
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
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
            this.btnOK = new Button();
            this.lDetails = new Label();
            this.lMessage = new Label();
            this.ilDetails = new ImageList(this.components);
            this.pbDetails = new PictureBox();
            this.pbIcon = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lDetails
            // 
            resources.ApplyResources(this.lDetails, "lDetails");
            this.lDetails.Name = "lDetails";
            this.lDetails.Click += new EventHandler(this.pbDetails_Click);
            // 
            // lMessage
            // 
            resources.ApplyResources(this.lMessage, "lMessage");
            this.lMessage.Name = "lMessage";
            // 
            // ilDetails
            // 
            this.ilDetails.ImageStream = ((ImageListStreamer)(resources.GetObject("ilDetails.ImageStream")));
            this.ilDetails.TransparentColor = Color.Transparent;
            this.ilDetails.Images.SetKeyName(0, "Down16x16.png");
            this.ilDetails.Images.SetKeyName(1, "Up16x16.ico");
            // 
            // pbDetails
            // 
            resources.ApplyResources(this.pbDetails, "pbDetails");
            this.pbDetails.Name = "pbDetails";
            this.pbDetails.TabStop = false;
            this.pbDetails.Click += new EventHandler(this.pbDetails_Click);
            // 
            // pbIcon
            // 
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            // 
            // ExceptionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lDetails);
            this.Controls.Add(this.pbDetails);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ExceptionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.ExceptionDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

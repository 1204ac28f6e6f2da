/*
 * Base form for progress windows, with a status label on top, a progress bar in the remaining
 * space and an optional cancel panel on the right. Subclasses push updates through SetProgress and
 * record the outcome in mError and mCancelled. Callers read that outcome through Error and
 * Cancelled after the dialog closes. OnLoad resets the outcome and the display each time the form
 * loads. Cancelable couples the title-bar control box with the cancel panel, and the constructor
 * starts with both hidden.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Dalbetec.Common;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Hosszabb lefutású művelet futás közben kijelzésére szolgáló ablak őse.
    /// </summary>
    public class ProgressDialogBase : Form
    {
        /// <summary>
        /// Kivétel, amely miatt a folyamat sikertelen volt
        /// </summary>
        protected Exception mError;
        /// <summary>
        /// Folyamat megszakítva?
        /// </summary>
        protected bool mCancelled;

        private IContainer components;
        /// <summary>
        /// Its DialogResult is Cancel, so clicking it closes a modal dialog with Cancel. Derived
        /// dialogs react to that in OnFormClosing.
        /// </summary>
        private Button btnCancel;
        /// <summary>
        /// Folyamatjelzőt biztosító vezérlő
        /// </summary>
        protected ProgressBar progressBar;
        /// <summary>
        /// Műveletleíró vezérlő
        /// </summary>
        protected Label lblStatusMessage;
        /// <summary>
        /// Műveletmegszakítást biztosító vezérlő panel
        /// </summary>
        protected Panel panelCancel;

        /// <summary>
        /// Folyamatkijelző ablak alap inicializálása
        /// </summary>
        protected ProgressDialogBase()
        {
            InitializeComponent();
            // This must come after InitializeComponent because it uses panelCancel. With it off,
            // the user has neither the cancel button nor the title-bar close button.
            this.Cancelable = false;
        }

        /// <summary>
        /// Folyamat megszakítva?
        /// </summary>
        public bool Cancelled { get { return mCancelled; } }

        /// <summary>
        /// Kivétel, amely miatt a folyamat sikertelen volt
        /// </summary>
        public Exception Error { get { return mError; } }

        /// <summary>
        /// Megszakítható-e a folyamat?
        /// </summary>
        public bool Cancelable
        {
            get
            {
                // Control.Visible reports false while the form itself is not shown. Reading this
                // before the dialog appears therefore returns false, even right after it was set
                // to true.
                return panelCancel.Visible;
            }
            set
            {
                // Hiding the control box removes the title-bar close button, so an operation that
                // cannot be cancelled also cannot be closed from the caption.
                this.ControlBox = value;
                panelCancel.Visible = value;
            }
        }

        /// <summary>
        /// Beállítja, hogy a folyamat hol tart
        /// </summary>
        protected void SetProgress(ProgressChangedArgsEx progressChangedEventArgs)
        {
            //folyamat állapota            
            switch (progressChangedEventArgs.ProgressLength)
            {
                // Marquee animates without showing a position. The percentage below is still
                // assigned, but it is not displayed in this style.
                case ProgressLength.Unknown:
                    progressBar.Style = ProgressBarStyle.Marquee;
                    break;
                case ProgressLength.Known:
                // Any other enum value is treated like Known and shows a continuous bar.
                default:
                    progressBar.Style = ProgressBarStyle.Continuous;
                    break;
            }
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum. Those
            // stay at the default 0..100 here, so reported percentages must fall in that range.
            progressBar.Value = progressChangedEventArgs.ProgressPercentage;
            //műveletleíró a lehetőséghez képest
            lblStatusMessage.Text = progressChangedEventArgs.StatusMessage;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Derived OnLoad overrides call this before starting their worker, so the reset below
            // always happens before any work begins.
            base.OnLoad(e);
            //alapértelemezett beállítások
            mError = null; //kivétel
            mCancelled = false; //megszakítás
            progressBar.Value = 0; //folyamat
            progressBar.Style = ProgressBarStyle.Continuous;
            lblStatusMessage.Text = string.Empty; //műveletleíró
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
            this.progressBar = new ProgressBar();
            this.lblStatusMessage = new Label();
            this.panelCancel = new Panel();            
            this.btnCancel = new Button();
            Panel panel1 = new Panel();
            panel1.SuspendLayout();
            this.panelCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(this.progressBar);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 24);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(2, 0, 2, 0);
            panel1.Size = new System.Drawing.Size(303, 31);
            panel1.TabIndex = 3;
            //
            //progessBar
            //
            this.progressBar.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(5, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(293, 23);
            this.progressBar.TabIndex = 1;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Dock = DockStyle.Top;
            this.lblStatusMessage.Location = new System.Drawing.Point(0, 0);
            this.lblStatusMessage.Margin = new Padding(0);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Padding = new Padding(5, 5, 5, 3);
            this.lblStatusMessage.Size = new System.Drawing.Size(385, 24);
            this.lblStatusMessage.TabIndex = 1;
            this.lblStatusMessage.Text = "status";
            // 
            // panelCancel
            // 
            this.panelCancel.Controls.Add(this.btnCancel);
            this.panelCancel.Dock = DockStyle.Right;
            this.panelCancel.Location = new System.Drawing.Point(303, 24);
            this.panelCancel.Name = "panelCancel";
            this.panelCancel.Size = new System.Drawing.Size(82, 31);
            this.panelCancel.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ProgressDialogBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 55);
            this.Controls.Add(panel1);
            this.Controls.Add(this.panelCancel);
            this.Controls.Add(this.lblStatusMessage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ProgressDialogBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "aNotes2";
            panel1.ResumeLayout(false);
            this.panelCancel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Base form for progress dialogs. It lays out a message, the current item, a 0..100 progress bar
 * and a Cancel button, and offers Close(DialogResult) so a worker thread can end the dialog. The
 * protected controls are for derived classes to update, and to hook Cancel. CancelButton is wired
 * to btnCancel, so Esc clicks it as well.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Base of dialogs that follow a background operation: a message, the item being worked on,
    /// a progress bar (0..100) and a Cancel button whose handling is left to the derived dialog.
    /// </summary>
    public class LongProcessDialog : Form
    {
        protected Label lMessage;
        protected Label lCurrent;
        protected ProgressBar progressBar1;
        protected Button btnCancel;

        public LongProcessDialog()
        {
            lMessage = new Label();
            lCurrent = new Label();
            progressBar1 = new ProgressBar();
            btnCancel = new Button();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Size = new Size(557, 16);
            lMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            lCurrent.Location = new Point(12, 28);
            lCurrent.Size = new Size(557, 16);
            lCurrent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Long item names, such as paths, end in an ellipsis instead of being cut off.
            lCurrent.AutoEllipsis = true;

            progressBar1.Location = new Point(12, 50);
            progressBar1.Size = new Size(476, 23);
            progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;

            btnCancel.Text = "Mégse";
            btnCancel.Location = new Point(494, 50);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            CancelButton = btnCancel;
            ClientSize = new Size(581, 95);
            Controls.Add(lMessage);
            Controls.Add(lCurrent);
            Controls.Add(progressBar1);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // There is no close box, and btnCancel has no DialogResult, so clicking Cancel alone
            // does not close the dialog.
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        /// <summary>
        /// Closes the dialog with the result, from any thread.
        /// </summary>
        public void Close(DialogResult result)
        {
            // A call from another thread is queued onto the UI thread with BeginInvoke and returns
            // at once without waiting. The queued call re-enters this method on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<DialogResult>(Close), result);
                return;
            }
            // Setting DialogResult before Close makes ShowDialog return this result.
            DialogResult = result;
            Close();
        }
    }
}

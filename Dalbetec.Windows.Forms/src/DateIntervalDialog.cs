/*
 * Modal dialog built in code with two short-format date pickers, finished by DialogButtons.Add.
 * The two properties widen the picked days to whole days: the start at midnight, the end at the
 * last tick. OnClosing checks those widened values whenever the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks for an interval of days. FromValue is the start of its day, ToValue the end of its
    /// day; OK is refused while the start is after the end. The interval offered first is the
    /// last month.
    /// </summary>
    public class DateIntervalDialog : Form
    {
        private Label lFrom;
        private Label lTo;
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;

        public DateIntervalDialog()
        {
            lFrom = new Label();
            lTo = new Label();
            dtpFrom = new DateTimePicker();
            dtpTo = new DateTimePicker();
            SuspendLayout();

            lFrom.Text = "Kezdete:";
            lFrom.Location = new Point(12, 15);
            lFrom.Size = new Size(70, 16);
            dtpFrom.Location = new Point(88, 12);
            dtpFrom.Size = new Size(160, 20);
            dtpFrom.Format = DateTimePickerFormat.Short;
            // AddMonths clamps to the target month's length, e.g. opened on 31 March the start
            // becomes 28 or 29 February.
            dtpFrom.Value = DateTime.Today.AddMonths(-1);

            lTo.Text = "Vége:";
            lTo.Location = new Point(12, 45);
            lTo.Size = new Size(70, 16);
            dtpTo.Location = new Point(88, 42);
            dtpTo.Size = new Size(160, 20);
            dtpTo.Format = DateTimePickerFormat.Short;
            dtpTo.Value = DateTime.Today;

            DialogButtons.Add(this, 92, 76, new Size(260, 110), AnchorStyles.Top | AnchorStyles.Left, lFrom, dtpFrom, lTo, dtpTo);
            Text = "Időszak";
            ResumeLayout(false);
        }

        public DateTime FromValue
        {
            // .Date drops any time part the picker carries, so day D yields D at 00:00:00.
            get { return dtpFrom.Value.Date; }
        }

        public DateTime ToValue
        {
            // Adding a day and stepping back one tick gives D at 23:59:59.9999999, so the end day
            // itself is included in the interval.
            get { return dtpTo.Value.Date.AddDays(1).AddTicks(-1); }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only an OK close is checked; Cancel always closes. Equal days pass, since D 00:00 is
            // not after D 23:59:59.9999999, while a start of D+1 with an end of D is rejected.
            if (DialogResult == DialogResult.OK && FromValue > ToValue)
            {
                MessageBox.Show(this, "Az időszak kezdete nem lehet későbbi a végénél.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling the close keeps the dialog open so the user can correct the dates.
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}

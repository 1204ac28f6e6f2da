/*
 * Number prompt backed by a NumericUpDown with no decimal places. The int properties cast to and
 * from its decimal values. Set Minimum and Maximum before Value, because Value is clamped against
 * whatever bounds are current at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks for a whole number between Minimum and Maximum under a message.
    /// </summary>
    public class InputNumberDialog : Form
    {
        private Label lMessage;
        private NumericUpDown nudValue;

        public InputNumberDialog()
        {
            lMessage = new Label();
            nudValue = new NumericUpDown();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Size = new Size(336, 44);

            nudValue.Location = new Point(12, 58);
            nudValue.Size = new Size(120, 20);
            nudValue.DecimalPlaces = 0;

            DialogButtons.Add(this, 192, 90, new Size(360, 124), AnchorStyles.Top | AnchorStyles.Left, lMessage, nudValue);
            ResumeLayout(false);
        }

        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        public int Minimum
        {
            get { return (int)nudValue.Minimum; }
            // NumericUpDown keeps its bounds ordered and pulls its current value into a new range,
            // so changing a bound can change Value too.
            set { nudValue.Minimum = value; }
        }

        public int Maximum
        {
            get { return (int)nudValue.Maximum; }
            set { nudValue.Maximum = value; }
        }

        /// <summary>
        /// A value outside Minimum..Maximum is set to the nearer bound.
        /// </summary>
        public int Value
        {
            get { return (int)nudValue.Value; }
            // Clamping first avoids the ArgumentOutOfRangeException NumericUpDown throws for an
            // out-of-range Value, e.g. with bounds 1..10 setting 25 stores 10 and setting -3
            // stores 1.
            set { nudValue.Value = Math.Max(nudValue.Minimum, Math.Min(nudValue.Maximum, value)); }
        }
    }
}

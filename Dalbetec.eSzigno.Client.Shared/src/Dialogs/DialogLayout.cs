using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Layout shared by the small dialogs of the library that are built in code: a fixed dialog
    /// with a column of rows and a button row at the bottom.
    /// </summary>
    public class DialogLayout : Form
    {
        protected readonly TableLayoutPanel mRows;
        protected readonly FlowLayoutPanel mButtons;

        public DialogLayout()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            mRows = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 1 };
            mButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            Controls.Add(mRows);
            Controls.Add(mButtons);
        }

        protected T AddRow<T>(T control) where T : Control
        {
            mRows.Controls.Add(control);
            return control;
        }

        protected Label AddLabel(string text, int width = 360)
        {
            return AddRow(new Label { Text = text, AutoSize = true, MaximumSize = new Size(width, 0) });
        }

        protected Button AddButton(string text, DialogResult result)
        {
            var button = new Button { Text = text, DialogResult = result, AutoSize = true };
            // Added right to left: the first button stands rightmost.
            mButtons.Controls.Add(button);
            if (result == DialogResult.OK || result == DialogResult.Yes)
            {
                AcceptButton = button;
            }
            else if (result == DialogResult.Cancel || result == DialogResult.No)
            {
                CancelButton = button;
            }
            return button;
        }
    }
}

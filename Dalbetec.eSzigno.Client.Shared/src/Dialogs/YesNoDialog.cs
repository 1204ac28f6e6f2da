using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Localization;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Question with Yes and No buttons; ShowDialog returns DialogResult.Yes or No. The buttons
    /// speak the given language, by default the current one.
    /// </summary>
    public class YesNoDialog : DialogLayout
    {
        public YesNoDialog(string text, string caption, Icon icon = null, Language? language = null)
        {
            Text = caption;
            Language lang = language ?? LanguageManager.CurrentLanguage;
            bool hungarian = lang == Language.HUN;

            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            if (icon != null)
            {
                row.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
            }
            row.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0) });
            AddRow(row);

            AddButton(hungarian ? "Nem" : "No", DialogResult.No);
            AddButton(hungarian ? "Igen" : "Yes", DialogResult.Yes);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Shows an image (the QR code of mobile signing) with a text above and a status line below.
    /// It is shown modeless; closing it disposes it, which the caller sees through IsDisposed.
    /// </summary>
    public class ImageShowDialog : DialogLayout
    {
        public ImageShowDialog(Bitmap image, string text, string title, string status)
        {
            Text = title;
            TopMost = true;
            AddLabel(text);
            AddRow(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize });
            AddLabel(status);
            AddButton(LocalizedString.Instance.cancel, DialogResult.Cancel).Click += (s, e) => Close();
        }
    }
}

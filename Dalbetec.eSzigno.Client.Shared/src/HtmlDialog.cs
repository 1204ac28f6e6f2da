/*
 * Shows an HTML statement, decoded from Base64, with accept and reject buttons whose captions come
 * from the same statement. It also lets the user pick an optional save path through a checkbox.
 * Link clicks are kept out of the embedded browser and handed to the system shell. The chosen path
 * is shown in a label, shortened with an ellipsis to fit the label's width and recomputed on
 * resize.
 */
using Dalbetec.eSzigno.Client.Shared.Settings;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dalbetec.eSzigno.Client.Shared
{
    public partial class HtmlDialog : Form
    {
        /// <summary>
        /// Path chosen by the user; empty means no file was chosen or the checkbox was cleared.
        /// </summary>
        public string savePath;
        
        private ToolTip pathToolTip = new ToolTip();

        /// <summary>
        /// Builds the text outward from "...", adding one character from the start, then one from
        /// the end, and returns the first candidate at least maxWidth-3 pixels wide. For a too-wide
        /// "C:\a\b.txt" it tries "...", "C...", "C...t", "C:...t" and so on. If the two ends meet,
        /// the full path is returned.
        /// </summary>
        private String ShortenPath(string path, Font font, int maxWidth, Graphics g)
        {
            if (string.IsNullOrEmpty(path))
                return path;

            var pathWidth = TextRenderer.MeasureText(path, font).Width;
            if (pathWidth <= maxWidth)
                return path;

            string ellipsis = "...";
            int left = 0;
            int right = path.Length;
            int iteration = 0;

            while (left < right)
            {
                string candidate = path.Substring(0, left) + ellipsis + path.Substring(right);
                if (TextRenderer.MeasureText(candidate, font).Width >= maxWidth - 3)
                    return candidate;

                // Alternately remove from the start or the end
                if (iteration % 2 == 0)
                    left++;
                else
                    right--;

                iteration++;
            }

            return path;
        }

        public HtmlDialog(Statement foundStatement)
        {
            InitializeComponent();
            
            var htmlBytes = Convert.FromBase64String(foundStatement.value);
            // Removing target=_blank keeps link clicks inside this control, so
            // webBrowser_Navigating sees them.
            webBrowser.DocumentText = System.Text.Encoding.UTF8.GetString(htmlBytes).Replace("target=_blank", "");
            btnCancel.Text = foundStatement.value_of_rejected;
            btnOk.Text = foundStatement.value_of_accepted;

            savePath = "";
            lblSavePathValue.Visible = false;
            lblSavePathLabel.Visible = false;
        }

        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // about:blank is let through because setting DocumentText navigates there. Every other
            // navigation is cancelled: http, https and mailto targets are opened by the shell, and
            // any other scheme is dropped.
            if (e.Url.ToString() == "about:blank")
            {
                return;
            }
            e.Cancel = true;
            string scheme = e.Url.Scheme;
            if (scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps || scheme == Uri.UriSchemeMailto)
            {
                Dalbetec.OperatingSystem.Shell.Open(e.Url.ToString());
            }
        }

        private void cbSaveJwt_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box opens a save dialog. Cancelling it or giving an empty name unchecks
            // the box again, which re-raises this handler and runs the clearing branch.
            if (cbSaveJwt.Checked)
            {
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                    saveFileDialog.DefaultExt = "txt";
                    saveFileDialog.AddExtension = true;
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        if (saveFileDialog.FileName != "")
                        {
                            savePath = saveFileDialog.FileName;
                            using (Graphics g = lblSavePathValue.CreateGraphics())
                            {
                                lblSavePathValue.Visible = true;
                                lblSavePathValue.Text = ShortenPath(savePath, lblSavePathValue.Font, lblSavePathValue.Width, g);

                            }
                            pathToolTip.SetToolTip(lblSavePathValue, savePath);
                            lblSavePathLabel.Visible = true;
                        }
                        else
                        {
                            savePath = "";
                            lblSavePathValue.Visible = false;
                            lblSavePathLabel.Visible = false;
                            cbSaveJwt.Checked = false;
                        }
                    }
                    else
                    {
                        savePath = "";
                        lblSavePathValue.Visible = false;
                        lblSavePathLabel.Visible = false;
                        cbSaveJwt.Checked = false;
                    }
                }
            }
            else
            {
                savePath = "";
                lblSavePathValue.Visible = false;
                lblSavePathLabel.Visible = false;
            }
        }

        private void HtmlDialog_Resize(object sender, EventArgs e)
        {
            using (Graphics g = lblSavePathValue.CreateGraphics())
            {
                // With no path chosen, the label gets "..."; the text is recomputed even while the
                // label is hidden, so it already fits when shown.
                lblSavePathValue.Text = ShortenPath(savePath == "" ? "..." : savePath , lblSavePathValue.Font, lblSavePathValue.Width, g);
            }
        }
    }
}

/*
 * Builds the settings panel for the visible PDF signature and keeps its controls consistent with
 * one another. The constructor lays out pairs of labels and controls in a two-column grid, fills
 * each combo box from an enum and each number box from the stored settings, and wires every
 * control that affects others to UpdateEnabled. The caller reads the user's choices back through
 * the read-only properties. LoadOriginalImage, which also runs after an image is picked, fills
 * SigImg. The panel only reads the settings object it was built from.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;

namespace PDFSigSettings
{
    /// <summary>
    /// Settings page part for the visible PDF signature. A client that is not registered signs
    /// with the default image only: the own-image choice stays closed.
    /// </summary>
    public class SignImgSettingsPanel : UserControl
    {
        /// <summary>
        /// Pixels of an image per point of the page when it is placed at its natural size.
        /// </summary>
        public const double MAGIC_RATIO = 1.0;
        /// <summary>
        /// A4 page in points.
        /// </summary>
        public const float PAPER_WIDTH = 595f;
        public const float PAPER_HEIGHT = 842f;

        /// <summary>
        /// Fixed at construction; when false, the image source is forced to the default and its
        /// controls stay disabled whatever else is chosen.
        /// </summary>
        private readonly bool mRegistered;
        private readonly CheckBox cbVisible, cbAutoPos;
        private readonly ComboBox cbSource, cbCaption, cbPage, cbAlign, cbSizeMode;
        private readonly NumericUpDown nudX, nudY, nudWidth, nudHeight;
        private readonly TextBox tbTitle, tbImage;
        private readonly Button btnImage;

        public SignImgSettingsPanel(Settings settings, bool registered)
        {
            mRegistered = registered;
            LocalizedString loc = LocalizedString.Instance;
            Width = 320;
            AutoScroll = true;
            // Controls fill the grid left to right, so each label is followed by its control on
            // the same row; the check boxes span both columns.
            var rows = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            Controls.Add(rows);

            cbVisible = new CheckBox { Text = loc.pdf_visible_signature, AutoSize = true, Checked = settings.VisibleSig };
            rows.Controls.Add(cbVisible);
            rows.SetColumnSpan(cbVisible, 2);
            cbSource = AddCombo(rows, loc.pdf_image_source, typeof(SigImgSource), settings.SigImgSource);
            // The path box and its browse button fill one grid row between them, with no label.
            tbImage = new TextBox { Width = 150, Text = settings.ImgFilePath ?? "" };
            btnImage = new Button { Text = "...", AutoSize = true };
            btnImage.Click += (s, e) => ChooseImage();
            rows.Controls.Add(tbImage);
            rows.Controls.Add(btnImage);
            cbCaption = AddCombo(rows, loc.pdf_caption, typeof(SigCapMode), settings.SigCapMode);
            tbTitle = new TextBox { Width = 150, Text = settings.SignImgTitle ?? "" };
            rows.Controls.Add(new Label { Text = loc.pdf_caption_text, AutoSize = true });
            rows.Controls.Add(tbTitle);
            cbPage = AddCombo(rows, loc.pdf_page, typeof(SigImgPageNum), settings.SignImgPageNum);
            cbAlign = AddCombo(rows, loc.pdf_position, typeof(SignImgAlign), settings.ImgAlign);
            cbAutoPos = new CheckBox { Text = loc.pdf_auto_position, AutoSize = true, Checked = settings.SignImgAutoposDefault };
            rows.Controls.Add(cbAutoPos);
            rows.SetColumnSpan(cbAutoPos, 2);
            nudX = AddNumber(rows, loc.pdf_distance_x, settings.SignImgDistanceX);
            nudY = AddNumber(rows, loc.pdf_distance_y, settings.SignImgDistanceY);
            cbSizeMode = AddCombo(rows, loc.pdf_size_mode, typeof(SignImgSizeMode), settings.ImgSizeMode);
            nudWidth = AddNumber(rows, loc.pdf_width, settings.SignImgWidth);
            nudHeight = AddNumber(rows, loc.pdf_height, settings.SignImgHeight);

            // Handlers are wired only after every control exists, so UpdateEnabled never meets a
            // null field.
            cbVisible.CheckedChanged += (s, e) => UpdateEnabled();
            cbAutoPos.CheckedChanged += (s, e) => UpdateEnabled();
            cbSource.SelectedIndexChanged += (s, e) => UpdateEnabled();
            cbCaption.SelectedIndexChanged += (s, e) => UpdateEnabled();
            cbSizeMode.SelectedIndexChanged += (s, e) => UpdateEnabled();
            // Shows the source that will actually be used; this selection raises
            // SelectedIndexChanged, which runs UpdateEnabled.
            if (!mRegistered)
            {
                cbSource.SelectedItem = SigImgSource.DEFAULT;
            }
            // Needed as well, because the handlers fire only on a change, and a registered client
            // changes nothing here.
            UpdateEnabled();
        }

        /// <summary>
        /// Adds a label and a drop-down list holding every value of the enum, in the order
        /// Enum.GetValues returns them. The stored value is selected by equality with the boxed
        /// items. If it is not among them, nothing gets selected and the first value is taken
        /// instead, so the casts in the properties below have an item to work on.
        /// </summary>
        private static ComboBox AddCombo(TableLayoutPanel rows, string label, Type enumType, object value)
        {
            rows.Controls.Add(new Label { Text = label, AutoSize = true });
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            foreach (object item in Enum.GetValues(enumType))
            {
                combo.Items.Add(item);
            }
            combo.SelectedItem = value;
            if (combo.SelectedIndex < 0)
            {
                combo.SelectedIndex = 0;
            }
            rows.Controls.Add(combo);
            return combo;
        }

        /// <summary>
        /// Adds a label and a number box from 0 to 100 with one decimal place; larger stored values
        /// are clamped, so a stored 250 is shown and read back as 100.
        /// </summary>
        private static NumericUpDown AddNumber(TableLayoutPanel rows, string label, uint value)
        {
            rows.Controls.Add(new Label { Text = label, AutoSize = true });
            var number = new NumericUpDown { Minimum = 0, Maximum = 100, DecimalPlaces = 1, Width = 80, Value = Math.Min(100, value) };
            rows.Controls.Add(number);
            return number;
        }

        /// <summary>
        /// Everything depends on the visible-signature box. The own image path also needs a
        /// registered client and the imagefile source, and the caption text needs the
        /// otherdefaultvisible mode. The offsets and the size mode need automatic placement off,
        /// and then only the width or the height box is enabled, matching the size mode.
        /// </summary>
        private void UpdateEnabled()
        {
            bool visible = cbVisible.Checked;
            cbSource.Enabled = visible && mRegistered;
            // Read through the property, which yields the default source for a client that is not
            // registered, so ownImage is false for it.
            bool ownImage = SigImgSource == SigImgSource.imagefile;
            tbImage.Enabled = btnImage.Enabled = visible && mRegistered && ownImage;
            cbCaption.Enabled = cbPage.Enabled = cbAlign.Enabled = cbAutoPos.Enabled = visible;
            tbTitle.Enabled = visible && SigCapMode == SigCapMode.otherdefaultvisible;
            bool custom = visible && !cbAutoPos.Checked;
            nudX.Enabled = nudY.Enabled = cbSizeMode.Enabled = custom;
            nudWidth.Enabled = custom && ImgSizeMode == SignImgSizeMode.width;
            nudHeight.Enabled = custom && ImgSizeMode == SignImgSizeMode.height;
        }

        private void ChooseImage()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif" })
            {
                // Only a confirmed choice replaces the path and reloads SigImg; cancelling leaves
                // both as they were.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    tbImage.Text = dialog.FileName;
                    LoadOriginalImage();
                }
            }
        }

        public bool VisibleSignature { get { return cbVisible.Checked; } }
        public bool AutoPosition { get { return cbAutoPos.Checked; } }
        /// <summary>
        /// Always the default image for a client that is not registered.
        /// </summary>
        public SigImgSource SigImgSource { get { return mRegistered ? (SigImgSource)cbSource.SelectedItem : SigImgSource.DEFAULT; } }
        public SigCapMode SigCapMode { get { return (SigCapMode)cbCaption.SelectedItem; } }
        public SigImgPageNum SigPageNum { get { return (SigImgPageNum)cbPage.SelectedItem; } }
        public SignImgAlign ImgAlign { get { return (SignImgAlign)cbAlign.SelectedItem; } }
        public SignImgSizeMode ImgSizeMode { get { return (SignImgSizeMode)cbSizeMode.SelectedItem; } }
        public float SignImgDistanceX { get { return (float)nudX.Value; } }
        public float SignImgDistanceY { get { return (float)nudY.Value; } }
        public float SignImgWidth { get { return (float)nudWidth.Value; } }
        public float SignImgHeight { get { return (float)nudHeight.Value; } }
        public string TitleText { get { return tbTitle.Text; } }
        public string ImgFilePath { get { return tbImage.Text; } }

        /// <summary>
        /// The chosen image at its own size, null when none is chosen or it cannot be read.
        /// </summary>
        public Image SigImg { get; private set; }

        /// <summary>
        /// Reads the chosen image file into SigImg, so its size can be checked against the page.
        /// </summary>
        public void LoadOriginalImage()
        {
            // Cleared first, so a missing, empty or unreadable path leaves SigImg null rather than
            // an earlier image.
            SigImg = null;
            if (!String.IsNullOrEmpty(ImgFilePath) && File.Exists(ImgFilePath))
            {
                try
                {
                    // The bytes are read whole and the image is copied into a new Bitmap. The
                    // result then depends neither on the stream, which is disposed here, nor on
                    // the file, which is not held open.
                    using (var stream = new MemoryStream(File.ReadAllBytes(ImgFilePath)))
                    {
                        SigImg = new Bitmap(Image.FromStream(stream));
                    }
                }
                catch (ArgumentException)
                {
                    // Image.FromStream throws ArgumentException on data it cannot decode as an
                    // image; other failures are not caught here.
                    SigImg = null;
                }
            }
        }
    }
}

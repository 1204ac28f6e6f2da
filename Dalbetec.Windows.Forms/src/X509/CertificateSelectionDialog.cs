/*
 * Shows a list of certificates and lets the user pick one or several of them. The constructor
 * builds one row per certificate and stores the certificate in the row's Tag. SelectedCertificates
 * later reads those tags back. UpdateButtons runs on each selection change so that OK and View
 * match the current selection. Choosing a row with OK or a double click closes the form with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.Properties;

namespace Dalbetec.Windows.Forms.X509
{
    /// <summary>
    /// Lists certificates (issued to, issued by, valid until, friendly name) for X509UI's
    /// selection. OK is enabled while at least one certificate is selected; a double click
    /// chooses the certificate under the mouse.
    /// </summary>
    internal class CertificateSelectionDialog : Form
    {
        private Label lMessage;
        private ListView lvCertificates;
        private Button btnView;
        private Button btnOK;
        private Button btnCancel;
        private ImageList ilCertificates;

        /// <summary>
        /// Multiple rows can be selected only when the flag is MultiSelection; any other flag
        /// allows one row. With an empty collection the list stays empty and OK stays disabled.
        /// </summary>
        public CertificateSelectionDialog(X509Certificate2Collection certificates, X509SelectionFlag selectionFlag)
        {
            InitializeComponent();
            lvCertificates.MultiSelect = selectionFlag == X509SelectionFlag.MultiSelection;
            foreach (X509Certificate2 certificate in certificates)
            {
                // The false argument gives the subject's simple name for the first column; true,
                // on the next line, gives the issuer's.
                ListViewItem item = new ListViewItem(certificate.GetNameInfo(X509NameType.SimpleName, false));
                item.SubItems.Add(certificate.GetNameInfo(X509NameType.SimpleName, true));
                item.SubItems.Add(certificate.NotAfter.ToShortDateString());
                item.SubItems.Add(certificate.FriendlyName);
                // Image 1 marks a certificate that is no longer (or not yet) valid.
                item.ImageIndex = (DateTime.Now > certificate.NotAfter || DateTime.Now < certificate.NotBefore) ? 1 : 0;
                // SelectedCertificates and btnView_Click cast this Tag back to X509Certificate2,
                // so every row must carry its certificate here.
                item.Tag = certificate;
                lvCertificates.Items.Add(item);
            }
            if (lvCertificates.Items.Count > 0)
            {
                // The first row starts selected so that OK is usable at once whenever there is at
                // least one certificate.
                lvCertificates.Items[0].Selected = true;
            }
            // Called directly so that the buttons match the starting selection, including the
            // empty list where both buttons stay disabled.
            UpdateButtons();
        }

        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        /// <summary>
        /// The certificates selected in the list, in list order.
        /// </summary>
        public X509Certificate2Collection SelectedCertificates
        {
            get
            {
                // A new collection is built on each read, so later changes to the selection do not
                // alter one already returned.
                X509Certificate2Collection selected = new X509Certificate2Collection();
                foreach (ListViewItem item in lvCertificates.SelectedItems)
                {
                    selected.Add((X509Certificate2)item.Tag);
                }
                return selected;
            }
        }

        private void UpdateButtons()
        {
            btnOK.Enabled = lvCertificates.SelectedItems.Count > 0;
            // View needs exactly one selected row, because btnView_Click reads only
            // SelectedItems[0].
            btnView.Enabled = lvCertificates.SelectedItems.Count == 1;
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            X509UI.DisplayCertificate(this, (X509Certificate2)lvCertificates.SelectedItems[0].Tag);
        }

        private void lvCertificates_DoubleClick(object sender, EventArgs e)
        {
            // A double click with nothing selected does nothing; otherwise setting DialogResult
            // closes the modal form with the current selection.
            if (lvCertificates.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The image list is not a child control, so disposing the form's controls would
                // not reach it; it is disposed here.
                ilCertificates.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order here must match the order of the sub-items added in the constructor:
        /// subject, issuer, expiry date, friendly name.
        /// </summary>
        private void InitializeComponent()
        {
            lMessage = new Label();
            lvCertificates = new ListView();
            btnView = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            ilCertificates = new ImageList();
            SuspendLayout();

            ilCertificates.ColorDepth = ColorDepth.Depth32Bit;
            ilCertificates.ImageSize = new Size(16, 16);
            ilCertificates.Images.Add(Resources.certificate16x16);
            ilCertificates.Images.Add(Resources.expired_cert16x16);

            lMessage.Location = new Point(12, 9);
            lMessage.Size = new Size(536, 30);
            lMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            lvCertificates.Location = new Point(12, 42);
            lvCertificates.Size = new Size(536, 220);
            lvCertificates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvCertificates.View = View.Details;
            lvCertificates.FullRowSelect = true;
            lvCertificates.HideSelection = false;
            lvCertificates.SmallImageList = ilCertificates;
            lvCertificates.Columns.Add("Kiállítva", 160);
            lvCertificates.Columns.Add("Kiállító", 160);
            lvCertificates.Columns.Add("Érvényes", 80);
            lvCertificates.Columns.Add("Rövid név", 120);
            lvCertificates.SelectedIndexChanged += (s, e) => UpdateButtons();
            lvCertificates.DoubleClick += lvCertificates_DoubleClick;

            btnView.Text = "Tanúsítvány megtekintése";
            btnView.Location = new Point(12, 272);
            btnView.Size = new Size(160, 23);
            btnView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnView.Click += btnView_Click;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(392, 272);
            btnOK.Size = new Size(75, 23);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            btnCancel.Text = "Mégse";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(473, 272);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(560, 307);
            MinimumSize = new Size(400, 240);
            Controls.Add(lMessage);
            Controls.Add(lvCertificates);
            Controls.Add(btnView);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}

/*
 * Read-only certificate viewer built in code. The constructor stores the certificate, builds the
 * controls and then fills the pages in order: general text with an icon, the field list, then the
 * chain tree. InitializeComponent must run before the fill methods, because they write into its
 * controls. Field items keep their full value in Tag for the text box below the list.
 * Double-clicking another certificate in the chain passes it to X509UI.DisplayCertificate.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.Properties;

namespace Dalbetec.Windows.Forms.X509
{
    /// <summary>
    /// Shows one certificate for X509UI on three pages: general data, every field with its value,
    /// and the certification path built from the stores (without revocation checks).
    /// </summary>
    internal class CertificateDialog : Form
    {
        private readonly X509Certificate2 mCertificate;
        private TabControl tcPages;
        private Label lGeneral;
        private PictureBox pbCertificate;
        private ListView lvFields;
        private TextBox tbFieldValue;
        private TreeView tvPath;
        private Label lPathStatus;
        private ImageList ilIcons;
        private Button btnOK;

        public CertificateDialog(X509Certificate2 certificate)
        {
            mCertificate = certificate;
            InitializeComponent();
            Text = "Tanúsítvány";
            FillGeneral();
            FillFields();
            FillPath();
        }

        private void FillGeneral()
        {
            StringBuilder sb = new StringBuilder();
            // SimpleName with false gives the subject's name; with true it gives the issuer's.
            sb.AppendLine("Kiállítva: " + mCertificate.GetNameInfo(X509NameType.SimpleName, false));
            sb.AppendLine();
            sb.AppendLine("Kiállító: " + mCertificate.GetNameInfo(X509NameType.SimpleName, true));
            sb.AppendLine();
            sb.AppendLine("Érvényesség: " + mCertificate.NotBefore + " - " + mCertificate.NotAfter);
            if (mCertificate.HasPrivateKey)
            {
                sb.AppendLine();
                sb.AppendLine("A tanúsítványhoz tartozik magánkulcs.");
            }
            lGeneral.Text = sb.ToString();
            // The icon reflects only the validity dates, not the chain, so a current but untrusted
            // certificate still gets the normal icon.
            bool valid = DateTime.Now >= mCertificate.NotBefore && DateTime.Now <= mCertificate.NotAfter;
            pbCertificate.Image = valid ? Resources.certificate32x32 : Resources.expired_cert32x32;
        }

        /// <summary>
        /// Image indexes: 0 field, 1 extension, 2 critical extension, 3 property.
        /// </summary>
        private void FillFields()
        {
            AddField("Verzió", "V" + mCertificate.Version, 0);
            AddField("Sorozatszám", mCertificate.SerialNumber, 0);
            AddField("Aláírási algoritmus", mCertificate.SignatureAlgorithm.FriendlyName ?? mCertificate.SignatureAlgorithm.Value, 0);
            AddField("Kiállító", mCertificate.Issuer, 0);
            AddField("Érvényesség kezdete", mCertificate.NotBefore.ToString(), 0);
            AddField("Érvényesség vége", mCertificate.NotAfter.ToString(), 0);
            AddField("Tulajdonos", mCertificate.Subject, 0);
            // Shows the key algorithm's name followed by the multi-line encoded key; the list
            // column keeps only the first line.
            AddField("Nyilvános kulcs", mCertificate.PublicKey.Oid.FriendlyName + Environment.NewLine + mCertificate.PublicKey.EncodedKeyValue.Format(true), 0);
            foreach (X509Extension extension in mCertificate.Extensions)
            {
                string name = extension.Oid.FriendlyName;
                // Extensions without a friendly name fall back to their dotted OID; critical ones
                // get image 2 and others image 1.
                AddField(string.IsNullOrEmpty(name) ? extension.Oid.Value : name, extension.Format(true), extension.Critical ? 2 : 1);
            }
            AddField("Ujjlenyomat", mCertificate.Thumbprint, 3);
            if (!string.IsNullOrEmpty(mCertificate.FriendlyName))
            {
                AddField("Rövid név", mCertificate.FriendlyName, 3);
            }
        }

        private void AddField(string name, string value, int imageIndex)
        {
            ListViewItem item = new ListViewItem(name, imageIndex);
            // The list shows the first line; the box below shows the whole value.
            item.SubItems.Add(value.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)[0]);
            // The SelectedIndexChanged handler copies this full value into tbFieldValue when
            // exactly one item is selected.
            item.Tag = value;
            lvFields.Items.Add(item);
        }

        private void FillPath()
        {
            using (X509Chain chain = new X509Chain())
            {
                // Revocation is not checked, so building needs no CRL or OCSP access and revoked
                // certificates are not reported as such.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // Build returns false on any chain error, yet ChainElements still holds the
                // partial chain, which the tree shows.
                bool valid = chain.Build(mCertificate);
                TreeNodeCollection nodes = tvPath.Nodes;
                // Elements run from the certificate to the root; the tree shows the root on top.
                for (int i = chain.ChainElements.Count - 1; i >= 0; i--)
                {
                    X509Certificate2 element = chain.ChainElements[i].Certificate;
                    TreeNode node = new TreeNode(element.GetNameInfo(X509NameType.SimpleName, false), 0, 0);
                    node.Tag = element;
                    nodes.Add(node);
                    // Each element becomes the only child of the previous one, so the tree is a
                    // single branch, e.g. root > intermediate > certificate.
                    nodes = node.Nodes;
                }
                tvPath.ExpandAll();
                // A valid chain starts with the confirming sentence, and the chain status texts
                // are appended after it.
                StringBuilder status = new StringBuilder(valid ? "A tanúsítványlánc rendben van." : "");
                foreach (X509ChainStatus chainStatus in chain.ChainStatus)
                {
                    status.AppendLine(chainStatus.StatusInformation);
                }
                lPathStatus.Text = status.ToString();
            }
        }

        private void tvPath_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            X509Certificate2 element = (X509Certificate2)e.Node.Tag;
            // Double-clicking the shown certificate itself does nothing; X509Certificate.Equals
            // compares issuer and serial number.
            if (!element.Equals(mCertificate))
            {
                X509UI.DisplayCertificate(this, element);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ilIcons was created without a container, so it is disposed here. The path tab's
                // image list is freed by the Disposed handler instead.
                ilIcons.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order in which images are added to ilIcons fixes the indexes FillFields uses: field,
        /// extension, critical extension, property. OK is both AcceptButton and CancelButton, so
        /// Enter and Esc both close with OK.
        /// </summary>
        private void InitializeComponent()
        {
            tcPages = new TabControl();
            lGeneral = new Label();
            pbCertificate = new PictureBox();
            lvFields = new ListView();
            tbFieldValue = new TextBox();
            tvPath = new TreeView();
            lPathStatus = new Label();
            ilIcons = new ImageList();
            btnOK = new Button();
            SuspendLayout();

            ilIcons.ColorDepth = ColorDepth.Depth32Bit;
            ilIcons.ImageSize = new Size(16, 16);
            ilIcons.Images.Add(Resources.cert_field16x16);
            ilIcons.Images.Add(Resources.cert_field_ext16x16);
            ilIcons.Images.Add(Resources.cert_field_critical_ext16x16);
            ilIcons.Images.Add(Resources.cert_field_prop16x16);

            TabPage general = new TabPage("Általános");
            pbCertificate.Location = new Point(12, 12);
            pbCertificate.Size = new Size(32, 32);
            lGeneral.Location = new Point(56, 12);
            lGeneral.Size = new Size(380, 300);
            general.Controls.Add(pbCertificate);
            general.Controls.Add(lGeneral);

            TabPage details = new TabPage("Részletek");
            lvFields.Dock = DockStyle.Fill;
            lvFields.View = View.Details;
            lvFields.FullRowSelect = true;
            lvFields.HideSelection = false;
            lvFields.MultiSelect = false;
            lvFields.SmallImageList = ilIcons;
            lvFields.Columns.Add("Mező", 160);
            lvFields.Columns.Add("Érték", 240);
            lvFields.SelectedIndexChanged += (s, e) =>
                tbFieldValue.Text = lvFields.SelectedItems.Count == 1 ? (string)lvFields.SelectedItems[0].Tag : string.Empty;
            tbFieldValue.Dock = DockStyle.Bottom;
            tbFieldValue.Multiline = true;
            tbFieldValue.ReadOnly = true;
            tbFieldValue.ScrollBars = ScrollBars.Vertical;
            tbFieldValue.Height = 110;
            details.Controls.Add(lvFields);
            details.Controls.Add(tbFieldValue);

            TabPage path = new TabPage("Tanúsítványlánc");
            ImageList pathIcons = new ImageList();
            pathIcons.ColorDepth = ColorDepth.Depth32Bit;
            pathIcons.Images.Add(Resources.certificate16x16);
            tvPath.ImageList = pathIcons;
            tvPath.Dock = DockStyle.Fill;
            tvPath.NodeMouseDoubleClick += tvPath_NodeMouseDoubleClick;
            lPathStatus.Dock = DockStyle.Bottom;
            lPathStatus.Height = 60;
            path.Controls.Add(tvPath);
            path.Controls.Add(lPathStatus);
            Disposed += (s, e) => pathIcons.Dispose();

            tcPages.TabPages.Add(general);
            tcPages.TabPages.Add(details);
            tcPages.TabPages.Add(path);
            tcPages.Location = new Point(8, 8);
            tcPages.Size = new Size(456, 380);
            tcPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(389, 396);
            btnOK.Size = new Size(75, 23);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(472, 428);
            Controls.Add(tcPages);
            Controls.Add(btnOK);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}

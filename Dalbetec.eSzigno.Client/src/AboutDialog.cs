using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// The program's name, version, copyright and registration state.
    /// </summary>
    public class AboutDialog : Form
    {
        private PictureBox pictureBox1;
        private Label lblTitle;
        private Label lblVersion;
        private Label lblCopyright;
        private Label lblRegistration;
        private Button btnOK;

        /// <summary>
        /// The version of the program's assembly; the update check compares it with the newest.
        /// </summary>
        public static Version AssemblyVersion
        {
            get { return typeof(AboutDialog).Assembly.GetName().Version; }
        }

        /// <summary>
        /// The program's title from its assembly, or the assembly name when it has none.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // A missing attribute or an empty title falls back to the assembly's name.
                var title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(typeof(AboutDialog).Assembly, typeof(AssemblyTitleAttribute));
                if (title != null && title.Title.Length > 0)
                {
                    return title.Title;
                }
                return typeof(AboutDialog).Assembly.GetName().Name;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(typeof(AboutDialog).Assembly, typeof(AssemblyCopyrightAttribute));
                return copyright != null ? copyright.Copyright : string.Empty;
            }
        }

        public AboutDialog()
        {
            // Must come first, because it creates the labels filled below.
            InitializeComponent();
            LocalizedString loc = LocalizedString.Instance;
            Text = AssemblyTitle;
            lblTitle.Text = AssemblyTitle;
            // The version's components are joined by dots, e.g. v1.2.3.4.
            lblVersion.Text = "v" + AssemblyVersion;
            lblCopyright.Text = AssemblyCopyright;
            lblRegistration.Text = ClientRegistration.Instance.ClientIsRegistered ? loc.registered_client : loc.not_registered_client;
        }

        /// <summary>
        /// Lays out the picture, the labels and a single OK button. That button is both the accept
        /// and the cancel button, so Enter and Escape both close the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
            this.pictureBox1 = new PictureBox();
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.lblCopyright = new Label();
            this.lblRegistration = new Label();
            this.btnOK = new Button();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            this.pictureBox1.Image = Properties.Resources.splashloop;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(this.Font.FontFamily, 12f, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(156, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(158, 48);
            this.lblVersion.Name = "lblVersion";
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Location = new System.Drawing.Point(158, 72);
            this.lblCopyright.Name = "lblCopyright";
            this.lblRegistration.AutoSize = true;
            this.lblRegistration.Location = new System.Drawing.Point(158, 96);
            this.lblRegistration.Name = "lblRegistration";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(302, 150);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 187);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblRegistration);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows a fixed-size about dialog whose texts all come from the program assembly's metadata. The
 * static properties read that metadata through ProgramAssembly and can be used without creating
 * the form. The constructor builds the controls first and fills them afterwards, because the
 * labels do not exist until InitializeComponent has run.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// The program's about box (Help menu "Névjegy"). Its static members read the program assembly's
    /// attributes, which the project file sets: the window title, and the version that also keys the
    /// trusted certificate store in Program.
    /// </summary>
    public class AboutDialog : Form
    {
        private Label lTitle;
        private Label lVersion;
        private Label lCopyright;
        private Label lDescription;
        private Button btnOk;

        public AboutDialog()
        {
            InitializeComponent();
            Text = string.Format("Névjegy - {0}", AssemblyTitle);
            lTitle.Text = AssemblyTitle;
            lVersion.Text = string.Format("Verzió: {0}", AssemblyVersion);
            lCopyright.Text = AssemblyCopyright;
            // The description label shows the product attribute, which is empty when the attribute
            // is missing.
            lDescription.Text = AssemblyProduct;
        }

        private static Assembly ProgramAssembly
        {
            // This is the assembly that contains this class, so the attributes read are that
            // assembly's, whichever program loads it.
            get { return typeof(AboutDialog).Assembly; }
        }

        public static Version AssemblyVersion
        {
            // The version comes from the assembly name, i.e. the AssemblyVersion attribute.
            get { return ProgramAssembly.GetName().Version; }
        }

        /// <summary>The AssemblyTitle attribute, or the assembly's file name without one.</summary>
        public static string AssemblyTitle
        {
            get
            {
                var title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(ProgramAssembly, typeof(AssemblyTitleAttribute));
                if (title != null && !string.IsNullOrEmpty(title.Title))
                {
                    return title.Title;
                }
                return System.IO.Path.GetFileNameWithoutExtension(ProgramAssembly.CodeBase);
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(ProgramAssembly, typeof(AssemblyProductAttribute));
                // With no product attribute the result is an empty string, never null.
                return product != null ? product.Product : string.Empty;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(ProgramAssembly, typeof(AssemblyCopyrightAttribute));
                return copyright != null ? copyright.Copyright : string.Empty;
            }
        }

        /// <summary>
        /// The OK button is both AcceptButton and CancelButton, so Enter and Esc both close the
        /// dialog with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            lTitle = new Label();
            lVersion = new Label();
            lCopyright = new Label();
            lDescription = new Label();
            btnOk = new Button();
            SuspendLayout();

            lTitle.AutoSize = true;
            lTitle.Font = new Font(Font, FontStyle.Bold);
            lTitle.Location = new Point(12, 12);
            lTitle.Name = "lTitle";

            lVersion.AutoSize = true;
            lVersion.Location = new Point(12, 40);
            lVersion.Name = "lVersion";

            lCopyright.AutoSize = true;
            lCopyright.Location = new Point(12, 62);
            lCopyright.Name = "lCopyright";

            lDescription.AutoSize = true;
            lDescription.Location = new Point(12, 84);
            lDescription.Name = "lDescription";

            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(237, 116);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.Text = "OK";

            AcceptButton = btnOk;
            CancelButton = btnOk;
            ClientSize = new Size(324, 151);
            Controls.Add(lTitle);
            Controls.Add(lVersion);
            Controls.Add(lCopyright);
            Controls.Add(lDescription);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

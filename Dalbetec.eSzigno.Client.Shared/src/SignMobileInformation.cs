/*
 * Informs the user about mobile signing options, with a link to a web page and a "don't show
 * again" option. The link opens a Hungarian or an English page depending on the language setting.
 * On closing, the chosen dialog result is passed to the don't-ask-again control, which records it
 * in the registry.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Settings;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Give information about the guests`s mobile signing options.
    /// </summary>
    public class SignMobileInformation : Form
    {
        private LocalizedString mLoc;

        private IContainer components;
        private Button button1;
        private Button button2;
        private Label label1;
        private LinkLabel linkLabel1;
        private DontAskAgain dontAskAgain1;

        /// <summary>
        /// Construct a dialog about mobile singing.
        /// </summary>
        public SignMobileInformation()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            // InitializeComponent sets OwnerName to null, so it is assigned here to the form's
            // name to identify this dialog's stored preference.
            dontAskAgain1.OwnerName = this.Name;
            dontAskAgain1.SetDontAskAgainText(mLoc.dont_show_again);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabel1.LinkVisited = true;

            string Lang;
            using (Settings.GeneralSettings generalSettings = new Settings.GeneralSettings(false))
            {
                Lang = generalSettings.Language.ToString();
            }

            // Only the "HUN" language setting selects the Hungarian page; every other value opens
            // the English one.
            if (Lang == "HUN")
            {
                Dalbetec.OperatingSystem.Shell.Open("https://signing.example/hu/mobile-solutions.html");
            }
            else
            {
                Dalbetec.OperatingSystem.Shell.Open("https://signing.example/en/mobile-solutions.html");
            }
        }

        private void SignMobileInformation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The dialog result set by the OK or Cancel button is stored with the don't-ask-again
            // choice.
            dontAskAgain1.SetInRegistry(this.DialogResult);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignMobileInformation));
            button1 = new Button();
            button2 = new Button();
            label1 = new Label();
            linkLabel1 = new LinkLabel();
            dontAskAgain1 = new DontAskAgain();
            SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.DialogResult = DialogResult.OK;
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(button2, "button2");
            button2.DialogResult = DialogResult.Cancel;
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // linkLabel1
            // 
            linkLabel1.ActiveLinkColor = Color.Red;
            resources.ApplyResources(linkLabel1, "linkLabel1");
            linkLabel1.Name = "linkLabel1";
            linkLabel1.TabStop = true;
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // dontAskAgain1
            // 
            resources.ApplyResources(dontAskAgain1, "dontAskAgain1");
            dontAskAgain1.Name = "dontAskAgain1";
            dontAskAgain1.OwnerName = null;
            // 
            // SignMobileInformation
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(linkLabel1);
            Controls.Add(label1);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(dontAskAgain1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SignMobileInformation";
            ShowIcon = false;
            FormClosing += SignMobileInformation_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

using System;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// Represents a "don't ask me again" checkbox.
    /// </summary>
    public partial class DontAskAgain : UserControl
    {
        /// <summary>
        /// Gets or sets the owner name of the user control.
        /// </summary>
        public String OwnerName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DontAskAgain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the text of the checkbox.
        /// </summary>
        /// <param name="text">Text</param>
        public void SetDontAskAgainText(String text)
        {
            this.cbDontAsk.Text = text;
        }

        /// <summary>
        /// Sets the checked mode of the checkbox. In this mode, the checkbox will be checked if there is
        /// an entry in the registry for the specified owner name. Before this method is called the owner name
        /// has to be set using the OwnerName property.
        /// </summary>
        public void SetCheckedMode()
        {
            // Reads the stored decision keyed by OwnerName. OwnerName must be set before this is
            // called.
            using (DontAskAgainSettings settings = new DontAskAgainSettings(true))
            {
                // Don't ask the status
                this.cbDontAsk.Checked =
                    settings.CheckRegistryExistence(this.OwnerName);
            }
        }

        /// <summary>
        /// Handles registry write.
        /// </summary>
        /// <param name="res">Result of the dialog</param>
        public void SetInRegistry(DialogResult res)
        {
            // When checked, the result is stored under OwnerName as its enum name, e.g. "OK". When
            // unchecked, any stored entry for OwnerName is removed.
            using (DontAskAgainSettings settings = new DontAskAgainSettings(true))
            {
                if (this.cbDontAsk.Checked)
                {
                    // Saving the decision
                    settings.SetShowingStatus(this.OwnerName, res.ToString());
                }
                else
                    settings.RemoveDialogInfo(this.OwnerName);
            }
        }
    }
}

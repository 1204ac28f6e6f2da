using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.Settings
{
    /// <summary>
    /// One page of a SettingsDialog. The dialog shows ThisControl when the page's node is
    /// selected, calls LoadSettings for every page when it loads and SaveSettings for every page
    /// when it closes with OK.
    /// </summary>
    public interface ISettingsPanel
    {
        /// <summary>
        /// Text of the page's node and of the title bar above the page.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Index of the page's icon in the dialog's ilSettingsPanelIcons.
        /// </summary>
        int ImageIndex { get; }

        /// <summary>
        /// The control shown in the content area.
        /// </summary>
        Control ThisControl { get; }

        void LoadSettings();

        /// <summary>
        /// Saves the page. Setting cancel keeps the dialog open; the returned control, if any, gets
        /// the focus so the user can correct it.
        /// </summary>
        Control SaveSettings(ref bool cancel);
    }
}

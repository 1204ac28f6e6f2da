using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    /// <summary>
    /// The pages behind a ClosableTabControl: the tabs in display order and the content control
    /// of each tab.
    /// </summary>
    public interface ITabPageCollection
    {
        IEnumerable<ClosableTab> Tabs { get; }

        /// <summary>
        /// The content of the tab, or null when the tab has none.
        /// </summary>
        Control this[ClosableTab tab] { get; }

        /// <summary>
        /// Called after the strip closed the tab.
        /// </summary>
        void Remove(ClosableTab tab);
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// The rows of the settings pages laid out in code: labels and check boxes whose texts come
    /// from the page's resources, and drop-down lists.
    /// </summary>
    internal static class SettingsRows
    {
        internal static Label NewLabel(ComponentResourceManager resources, string name, int top)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(12, top);
            label.Name = name;
            resources.ApplyResources(label, name);
            return label;
        }

        internal static ComboBox NewList(string name, int top)
        {
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            list.Location = new Point(15, top);
            list.Name = name;
            list.Size = new Size(300, 21);
            return list;
        }

        internal static CheckBox NewCheck(ComponentResourceManager resources, string name, int top)
        {
            CheckBox check = new CheckBox();
            check.AutoSize = true;
            check.Location = new Point(15, top);
            check.Name = name;
            resources.ApplyResources(check, name);
            return check;
        }

        /// <summary>
        /// Puts the rows on the page in their order and gives the page its name and size.
        /// </summary>
        internal static void Fill(UserControl page, string name, params Control[] rows)
        {
            page.AutoScaleMode = AutoScaleMode.Font;
            page.Controls.AddRange(rows);
            page.Name = name;
            page.Size = new Size(400, 300);
        }
    }
}

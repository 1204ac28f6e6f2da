using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// An enum member in a combo box, shown by its Description (its name when it has none).
    /// </summary>
    internal class EnumComboItem
    {
        public EnumComboItem(Enum value)
        {
            Value = value;
        }

        public Enum Value { get; private set; }

        public override string ToString()
        {
            var field = Value.GetType().GetField(Value.ToString());
            var description = field != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) : null;
            return description != null ? description.Description : Value.ToString();
        }

        /// <summary>
        /// Fills the combo with every member of the enum type and selects the given one.
        /// </summary>
        public static void Fill(ComboBox comboBox, Enum selected)
        {
            comboBox.Items.Clear();
            foreach (Enum value in Enum.GetValues(selected.GetType()))
            {
                int index = comboBox.Items.Add(new EnumComboItem(value));
                if (value.Equals(selected))
                {
                    comboBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// The selected member, or fallback when nothing is selected.
        /// </summary>
        public static T Selected<T>(ComboBox comboBox, T fallback)
        {
            var item = comboBox.SelectedItem as EnumComboItem;
            return item != null ? (T)(object)item.Value : fallback;
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Warns that a document does not match its schema, lists the errors (which may be null) and
    /// asks whether to go on; ShowDialog returns Yes or No.
    /// </summary>
    public class SchemaErrorsDialog : YesNoDialog
    {
        public SchemaErrorsDialog(string text, string caption, Icon icon, List<KeyValuePair<string, string>> errors)
            : base(text, caption, icon)
        {
            if (errors != null && errors.Count > 0)
            {
                var list = new ListView { View = View.Details, Width = 520, Height = 160, FullRowSelect = true };
                list.Columns.Add(LocalizedString.Instance.error, 200);
                list.Columns.Add(LocalizedString.Instance.details, 300);
                foreach (var error in errors)
                {
                    list.Items.Add(new ListViewItem(new[] { error.Key, error.Value }));
                }
                AddRow(list);
            }
        }
    }
}

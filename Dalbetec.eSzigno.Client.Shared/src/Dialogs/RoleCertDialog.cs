using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Asks which attribute (role) certificate to request for the signature: the authority's URL,
    /// the role and the version. The hash names the signature being made.
    /// </summary>
    public class RoleCertDialog : DialogLayout
    {
        private readonly TextBox mUrl;
        private readonly TextBox mRole;
        private readonly ComboBox mVersion;

        public RoleCertDialog(System.IntPtr hash, string url)
        {
            LocalizedString loc = LocalizedString.Instance;
            Text = loc.attribute_certificate;
            AddLabel(loc.role_cert_url);
            mUrl = AddRow(new TextBox { Text = url, Width = 360 });
            AddLabel(loc.role_name);
            mRole = AddRow(new TextBox { Text = "/", Width = 360 });
            AddLabel(loc.version);
            mVersion = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 });
            mVersion.Items.AddRange(new object[] { "v2", "v1" });
            mVersion.SelectedIndex = 0;
            AddButton(loc.cancel, DialogResult.Cancel);
            AddButton("OK", DialogResult.OK);
        }

        public string URL { get { return mUrl.Text; } }
        public string Role { get { return mRole.Text; } }
        public string Version { get { return (string)mVersion.SelectedItem; } }
    }
}

/*
 * Lets the user pick or type the address to send a signed document to, keeping a list of addresses
 * in the current user's registry. The constructor reads the stored address into the text box and
 * the space-separated address list into the list view. Add, Choose, Clear and double-click edit
 * these two controls. Send writes them back to the registry before closing with OK, while Cancel
 * closes without saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared
{
     /// <summary>
     /// Dialog to choose a URI for sending the signed document.
     /// </summary>
    public class SendOnlineDialog : Form
    {
        private IContainer components;
        private TextBox tbURL;
        private Button btnAdd;
        private ListView listView1;
        private Label label1;
        private Button btnChoose;
        private Button btnClear;
        private Button btnSend;
        private Button btnCancel;
        private CheckBox cbSave;

        /// <summary>
        /// The URI chosen by the user.
        /// </summary>
        public string URL
        {
            // Returns the text box contents at the time of the call, whether typed or chosen from
            // the list.
            get { return tbURL.Text; }
        }

        /// <summary>
        /// Registry value holding the address list as one space-separated string, so an address
        /// containing a space would be split into several.
        /// </summary>
        private string REGISTRY_VALUE_DEFAULT_URLS = "DefaultPostURLs";
        private string REGISTRY_VALUE_STORED_URL = "StoredURL";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// Reads the list of default URI's from the registry.
        /// </remarks>
        public SendOnlineDialog()
        {
            InitializeComponent();
            RegistryKey regKey = null;

            try
            {
                // Read-only open; if the key is absent it is created, so opening the dialog can
                // create the key.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0");
                // In case we do not find that subkey we should create it
                if (regKey == null)
                {
                    regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0");
                }

                tbURL.Text = regKey.GetValue(REGISTRY_VALUE_STORED_URL, "") as string;
                // Example: "a b " splits into "a", "b" and "", and the empty piece is skipped
                // below. A missing value gives no entries.
                String[] urlList = (regKey.GetValue(REGISTRY_VALUE_DEFAULT_URLS, "") as string).Split(new[] { ' ' });
                foreach (String url in urlList)
                {
                    if (url != "")
                        listView1.Items.Add(new ListViewItem(url));
                }
            }
            finally
            {
                // The key is closed even if reading throws, since the finally block runs either
                // way.
                if (regKey != null)
                    regKey.Close();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Non-empty text is appended as is; duplicates are allowed.
            if (tbURL.Text.Length > 0)
                listView1.Items.Add(new ListViewItem(tbURL.Text));
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                tbURL.Text = listView1.SelectedItems[0].Text;
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Removes every selected address from the list; it is saved only when Send is pressed.
            if (listView1.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    listView1.Items.Remove(item);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            RegistryKey regKey = null;

            try
            {
                // This open is writable, since values are stored below; a newly created key is
                // writable too.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0", true);
                // In case we do not find that subkey we should create it
                if (regKey == null)
                {
                    regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0");
                }

                // Remember the actually chosen URI if required by the user
                if (cbSave.Checked)
                    regKey.SetValue(REGISTRY_VALUE_STORED_URL, tbURL.Text);
                // Remember the URI's in the listview
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                // The whole list is always written, replacing the old value. Example: items "a"
                // and "b" are stored as "a b " with a trailing space, which the constructor's
                // split ignores.
                foreach (ListViewItem item in listView1.Items)
                {
                    sb.Append(item.Text + " ");
                }
                regKey.SetValue(REGISTRY_VALUE_DEFAULT_URLS, sb.ToString());
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking an entry acts the same as pressing Choose.
            btnChoose_Click(sender, e);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SendOnlineDialog));
            tbURL = new TextBox();
            btnAdd = new Button();
            listView1 = new ListView();
            label1 = new Label();
            btnChoose = new Button();
            btnClear = new Button();
            btnSend = new Button();
            btnCancel = new Button();
            cbSave = new CheckBox();
            SuspendLayout();
            // 
            // tbURL
            // 
            resources.ApplyResources(tbURL, "tbURL");
            tbURL.Name = "tbURL";
            // 
            // btnAdd
            // 
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // 
            // listView1
            // 
            resources.ApplyResources(listView1, "listView1");
            listView1.Name = "listView1";
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.List;
            listView1.DoubleClick += listView1_DoubleClick;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // btnChoose
            // 
            resources.ApplyResources(btnChoose, "btnChoose");
            btnChoose.Name = "btnChoose";
            btnChoose.UseVisualStyleBackColor = true;
            btnChoose.Click += btnChoose_Click;
            // 
            // btnClear
            // 
            resources.ApplyResources(btnClear, "btnClear");
            btnClear.Name = "btnClear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += btnClear_Click;
            // 
            // btnSend
            // 
            resources.ApplyResources(btnSend, "btnSend");
            btnSend.Name = "btnSend";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += btnSend_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // cbSave
            // 
            resources.ApplyResources(cbSave, "cbSave");
            cbSave.Name = "cbSave";
            cbSave.UseVisualStyleBackColor = true;
            // 
            // SendOnlineDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(cbSave);
            Controls.Add(btnCancel);
            Controls.Add(btnSend);
            Controls.Add(btnClear);
            Controls.Add(btnChoose);
            Controls.Add(label1);
            Controls.Add(listView1);
            Controls.Add(btnAdd);
            Controls.Add(tbURL);
            Name = "SendOnlineDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

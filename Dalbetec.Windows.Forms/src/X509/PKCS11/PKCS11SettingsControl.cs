/*
 * Keeps an editable list of PKCS#11 module file paths in a list box. Paths come in through the
 * DriverPaths setter or the Add button's file dialog, and both routes go through AddPath. AddPath
 * drops empty values and paths already in the list. Every change calls UpdateButtons, which keeps
 * Remove enabled only while something is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.X509.PKCS11
{
    /// <summary>
    /// Edits the list of PKCS#11 driver (module) paths: add a library file, remove the selected
    /// ones. A path is listed once.
    /// </summary>
    public class PKCS11SettingsControl : UserControl
    {
        private ListBox lbDriverPaths;
        private Button btnAdd;
        private Button btnRemove;
        private OpenFileDialog ofdDriver;

        public PKCS11SettingsControl()
        {
            InitializeComponent();
            UpdateButtons();
        }

        public IEnumerable<string> DriverPaths
        {
            // Copies the items into a new list, so the caller gets a snapshot that later edits do
            // not change.
            get
            {
                List<string> paths = new List<string>();
                foreach (string path in lbDriverPaths.Items)
                {
                    paths.Add(path);
                }
                return paths;
            }
            set
            {
                // Assignment replaces the whole list, and null simply leaves it empty.
                lbDriverPaths.Items.Clear();
                if (value != null)
                {
                    foreach (string path in value)
                    {
                        AddPath(path);
                    }
                }
                UpdateButtons();
            }
        }

        private void AddPath(string path)
        {
            // Contains compares with string equality, so paths that differ only in letter case are
            // both kept.
            if (!string.IsNullOrEmpty(path) && !lbDriverPaths.Items.Contains(path))
            {
                lbDriverPaths.Items.Add(path);
            }
        }

        private void UpdateButtons()
        {
            btnRemove.Enabled = lbDriverPaths.SelectedItems.Count > 0;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (ofdDriver.ShowDialog(this) == DialogResult.OK)
            {
                AddPath(ofdDriver.FileName);
                UpdateButtons();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The selection is copied first because removing items changes SelectedItems while it
            // is being enumerated.
            List<object> selected = new List<object>();
            foreach (object item in lbDriverPaths.SelectedItems)
            {
                selected.Add(item);
            }
            foreach (object item in selected)
            {
                lbDriverPaths.Items.Remove(item);
            }
            UpdateButtons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The file dialog is not among the child controls, so it is disposed here
                // explicitly.
                ofdDriver.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lbDriverPaths = new ListBox();
            btnAdd = new Button();
            btnRemove = new Button();
            ofdDriver = new OpenFileDialog();
            SuspendLayout();

            lbDriverPaths.Location = new Point(0, 0);
            lbDriverPaths.Size = new Size(270, 240);
            lbDriverPaths.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbDriverPaths.SelectionMode = SelectionMode.MultiExtended;
            lbDriverPaths.HorizontalScrollbar = true;
            lbDriverPaths.SelectedIndexChanged += (s, e) => UpdateButtons();

            btnAdd.Text = "Hozzáadás...";
            btnAdd.Location = new Point(276, 0);
            btnAdd.Size = new Size(80, 23);
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.Click += btnAdd_Click;

            btnRemove.Text = "Törlés";
            btnRemove.Location = new Point(276, 29);
            btnRemove.Size = new Size(80, 23);
            btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRemove.Click += btnRemove_Click;

            ofdDriver.Title = "PKCS#11 modul";
            ofdDriver.Filter = "PKCS#11 modul (*.dll;*.so;*.dylib)|*.dll;*.so;*.dylib|Minden fájl (*.*)|*.*";

            Controls.Add(lbDriverPaths);
            Controls.Add(btnAdd);
            Controls.Add(btnRemove);
            Size = new Size(356, 282);
            ResumeLayout(false);
        }
    }
}

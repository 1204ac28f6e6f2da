/*
 * Collects a duplicate-free list of PDF paths, a destination folder and a mobile-signing flag in a
 * form built from DialogLayout's row helpers, and exposes them through read-only properties. Files
 * come from a multi-select file picker or from every .pdf file directly inside a chosen folder.
 * Both routes pass through AddFiles, so a path string is listed at most once. The sign button
 * closes nothing by itself: its handler runs the static Check and sets OK only when Check returns
 * null, so a caller that gets OK reads values that passed Check at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Chooses the PDF files of a mass signing run, the folder the signed copies go to and
    /// whether to sign with the mobile application. At most SigningLimit files are accepted.
    /// </summary>
    public class MassPDFSignerDialog : DialogLayout
    {
        public const int DEFAULT_SIGNING_LIMIT = 20;

        /// <summary>
        /// Most files one run signs; the registration sets it for a registered client.
        /// </summary>
        public static int SigningLimit = DEFAULT_SIGNING_LIMIT;

        private readonly ListBox mFiles;
        private readonly TextBox mDstPath;
        private readonly CheckBox mMobile;

        public MassPDFSignerDialog()
        {
            LocalizedString loc = LocalizedString.Instance;
            Text = loc.doctype_mass_pdf_sign;
            AddLabel(String.Format(loc.mass_sign_files, SigningLimit));
            // MultiExtended allows Shift and Ctrl selection, so Remove can drop several entries at
            // once.
            mFiles = AddRow(new ListBox { Width = 460, Height = 160, SelectionMode = SelectionMode.MultiExtended, HorizontalScrollbar = true });
            var fileButtons = AddRow(new FlowLayoutPanel { AutoSize = true });
            var add = new Button { Text = loc.mass_sign_add_files, AutoSize = true };
            add.Click += (s, e) => ChooseFiles();
            var addFolder = new Button { Text = loc.mass_sign_add_folder, AutoSize = true };
            addFolder.Click += (s, e) => ChooseFolder();
            var remove = new Button { Text = loc.mass_sign_remove, AutoSize = true };
            // The selection is copied to a list first, because removing items changes the live
            // SelectedItems collection while the loop would still be walking it.
            remove.Click += (s, e) => { foreach (object item in mFiles.SelectedItems.Cast<object>().ToList()) mFiles.Items.Remove(item); };
            fileButtons.Controls.AddRange(new Control[] { add, addFolder, remove });
            AddLabel(loc.mass_sign_destination);
            var dstRow = AddRow(new FlowLayoutPanel { AutoSize = true, WrapContents = false });
            mDstPath = new TextBox { Width = 380 };
            var browse = new Button { Text = "...", AutoSize = true };
            browse.Click += (s, e) =>
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        mDstPath.Text = dialog.SelectedPath;
                    }
                }
            };
            dstRow.Controls.AddRange(new Control[] { mDstPath, browse });
            mMobile = AddRow(new CheckBox { Text = loc.mass_sign_mobile, AutoSize = true });
            AddButton(loc.cancel, DialogResult.Cancel);
            // With DialogResult.None, a click leaves the form open; the handler below decides
            // whether to close.
            Button ok = AddButton(loc.sign, DialogResult.None);
            ok.Click += (s, e) =>
            {
                string error = Check(PdfFiles, DstPath);
                if (error != null)
                {
                    MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
        }

        public List<string> PdfFiles
        {
            // Each read returns a new list in display order, so changing it does not affect the
            // list box.
            get { return mFiles.Items.Cast<string>().ToList(); }
        }

        public string DstPath
        {
            get { return mDstPath.Text; }
        }

        public bool IsMobileSign
        {
            get { return mMobile.Checked; }
        }

        /// <summary>
        /// Why the choice cannot be signed, or null when it can: files are needed, no more than
        /// SigningLimit, and an existing destination folder.
        /// </summary>
        public static string Check(ICollection<string> pdfFiles, string dstPath)
        {
            LocalizedString loc = LocalizedString.Instance;
            // The checks run in this order and only the first failure is reported; for example, 25
            // files with a limit of 20 give the too-many message even when no destination is set.
            if (pdfFiles.Count == 0)
            {
                return loc.mass_sign_no_files;
            }
            if (pdfFiles.Count > SigningLimit)
            {
                return String.Format(loc.mass_sign_too_many, SigningLimit);
            }
            // The folder's existence is checked on every click of the sign button, but it is not
            // checked again after the dialog closes.
            if (String.IsNullOrEmpty(dstPath) || !Directory.Exists(dstPath))
            {
                return loc.mass_sign_no_destination;
            }
            return null;
        }

        private void AddFiles(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                // Items are compared as whole path strings, so re-adding the same selection or
                // folder adds nothing new.
                if (!mFiles.Items.Contains(file))
                {
                    mFiles.Items.Add(file);
                }
            }
        }

        private void ChooseFiles()
        {
            // The filter text comes from localization, and the pattern limits the picker to .pdf
            // files.
            using (var dialog = new OpenFileDialog { Multiselect = true, Filter = string.Format("{0} (*.pdf)|*.pdf", LocalizedString.Instance.pdf_files) })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddFiles(dialog.FileNames);
                }
            }
        }

        private void ChooseFolder()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // GetFiles searches only the top level of the folder, and the paths are sorted
                    // before they are added. The number of files is not limited here, so a large
                    // folder fills the list, and the limit is applied only by Check when the user
                    // signs.
                    AddFiles(Directory.GetFiles(dialog.SelectedPath, "*.pdf").OrderBy(f => f));
                }
            }
        }
    }
}

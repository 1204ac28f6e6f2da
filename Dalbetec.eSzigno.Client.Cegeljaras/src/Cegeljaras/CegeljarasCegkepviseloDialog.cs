/*
 * Asks for the name of the company representative belonging to an inserted document, and shows the
 * document title with its file name. When the dossier already has an application form, its XML
 * content is scanned for names nested under representative elements. Those names are offered as
 * choices in an editable combo box, so a name can still be typed freely. The caller reads the
 * trimmed text afterwards through RepresenterName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// Az aláírási nyilatkozatot (aláírás-mintát) adó cégképviselő neve, amely a dokumentum címe
    /// mögé kerül. A dosszié már beillesztett kérelem-formanyomtatványában szereplő képviselők
    /// közül választható, vagy beírható.
    /// </summary>
    public class CegeljarasCegkepviseloDialog : Form
    {
        private Label lDocument;
        private Label lRepresenter;
        private ComboBox cbRepresenter;
        private Button btnOK;
        private Button btnCancel;

        /// <param name="title">The chosen document title.</param>
        /// <param name="path">The file being inserted.</param>
        /// <param name="applicationForm">The dossier's application form, or null if it has none yet.</param>
        public CegeljarasCegkepviseloDialog(string title, string path, ES3Document applicationForm)
        {
            InitializeComponent();
            this.Icon = Dalbetec.eSzigno.Client.Shared.Properties.Resources.eszigno3;
            lDocument.Text = title + ": " + Path.GetFileName(path);
            // Without a form the list stays empty, and the name can only be typed.
            if (applicationForm != null)
            {
                foreach (string name in GetRepresenterNames(applicationForm.Content))
                {
                    cbRepresenter.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// The trimmed name; empty when none was given.
        /// </summary>
        public string RepresenterName
        {
            // Nothing in this dialog requires a name, so an OK close can still yield an empty
            // string.
            get { return cbRepresenter.Text.Trim(); }
        }

        /// <summary>
        /// The names in the form: the text of each name element (local name containing "nev" or
        /// "név") that stands inside a representative element (local name containing "kepvisel" or
        /// "képvisel"), in document order, each once. A form that is not XML gives none.
        /// </summary>
        private static List<string> GetRepresenterNames(byte[] formContent)
        {
            List<string> names = new List<string>();
            XmlDocument form = new XmlDocument();
            // With no resolver, external DTDs and entities are never fetched while loading.
            form.XmlResolver = null;
            try
            {
                using (MemoryStream stream = new MemoryStream(formContent))
                {
                    form.Load(stream);
                }
            }
            catch (XmlException)
            {
                // Only malformed XML is caught here; other exceptions reach the caller.
                return names;
            }

            foreach (XmlElement element in form.GetElementsByTagName("*"))
            {
                string name = element.InnerText.Trim();
                // Only an element whose first child is not an element counts, so containers are
                // skipped, and InnerText joins all of its descendant text. Duplicates are compared
                // case-sensitively, so "A B" and "a b" are both kept.
                if (element.FirstChild is XmlElement || name.Length == 0 || names.Contains(name)
                    || !IsNameElement(element.LocalName))
                {
                    continue;
                }
                // The representative element may be any ancestor, not only the parent: in
                // kepviselok/kepviselo/adatok/nev the name is found two levels up. The walk ends
                // at the document node, which is not an XmlElement.
                for (XmlNode parent = element.ParentNode; parent is XmlElement; parent = parent.ParentNode)
                {
                    string parentName = parent.LocalName.ToLowerInvariant();
                    if (parentName.Contains("kepvisel") || parentName.Contains("képvisel"))
                    {
                        names.Add(name);
                        break;
                    }
                }
            }
            return names;
        }

        private static bool IsNameElement(string localName)
        {
            // Matching is by lowercase substring, so local names such as "cegnev" or "Nev" also
            // count.
            string name = localName.ToLowerInvariant();
            return name.Contains("nev") || name.Contains("név");
        }

        private void InitializeComponent()
        {
            this.lDocument = new System.Windows.Forms.Label();
            this.lRepresenter = new System.Windows.Forms.Label();
            this.cbRepresenter = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lDocument
            // 
            this.lDocument.AutoEllipsis = true;
            this.lDocument.Location = new System.Drawing.Point(12, 12);
            this.lDocument.Name = "lDocument";
            this.lDocument.Size = new System.Drawing.Size(410, 18);
            this.lDocument.TabIndex = 0;
            // 
            // lRepresenter
            // 
            this.lRepresenter.AutoSize = true;
            this.lRepresenter.Location = new System.Drawing.Point(12, 41);
            this.lRepresenter.Name = "lRepresenter";
            this.lRepresenter.Size = new System.Drawing.Size(111, 13);
            this.lRepresenter.TabIndex = 1;
            this.lRepresenter.Text = "A cégképviselő neve:";
            // 
            // cbRepresenter
            // 
            this.cbRepresenter.FormattingEnabled = true;
            this.cbRepresenter.Location = new System.Drawing.Point(130, 38);
            this.cbRepresenter.Name = "cbRepresenter";
            this.cbRepresenter.Size = new System.Drawing.Size(292, 21);
            this.cbRepresenter.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(266, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(347, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CegeljarasCegkepviseloDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 107);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cbRepresenter);
            this.Controls.Add(this.lRepresenter);
            this.Controls.Add(this.lDocument);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegeljarasCegkepviseloDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cégképviselő";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

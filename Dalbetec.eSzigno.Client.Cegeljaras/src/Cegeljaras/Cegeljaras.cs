/*
 * Builds a modal picker that lists document titles read from an XSD enumeration and lets the user
 * click one. The constructor loads the schema file and turns each enumeration entry's appinfo text
 * into a path of bold group nodes that ends in a regular-font leaf. It then prunes and expands the
 * top level of the tree. Position numbers in the appinfo put nodes at fixed 1-based slots, and
 * empty placeholder nodes pad the collection when needed. Clicking a regular-font leaf stores its
 * text in DocumentTitle and closes the dialog with OK. NodeSorter orders nodes by their leading
 * numbers once it is assigned as the tree's sorter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Cegeljaras;
using Dalbetec.eSzigno.Client.Cegeljaras.Properties;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using log4net;
using Dalbetec.eSzigno.Client.Cegeljaras;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// Callers read DocumentTitle after ShowDialog returns OK; it stays null when the dialog is
    /// cancelled.
    /// </summary>
    public class CegeljarasDocumentTitleDialog : Form
    {
        #region Constants
        /// <summary>
        /// Bound to the xsd prefix that every XPath query in this class uses, so it must equal the
        /// namespace of the schema file's elements or no node is found.
        /// </summary>
        private static string NAMESPACE_XSD = "http://www.w3.org/2001/XMLSchema";
        #endregion

        #region Members
        /// <summary>
        /// Compared exactly, case included, with a fixed title in DeleteUnwantedNodes to decide
        /// which top-level nodes stay.
        /// </summary>
        string mDossierTitle;
        /// <summary>
        /// Set only by a click on a regular-font node.
        /// </summary>
        string mDocumentTitle;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lDocName;
        private Dalbetec.eSzigno.Client.Shared.TreeViewEx tvDocumentTitle;
        private System.Windows.Forms.Label lFilter;
        private System.Windows.Forms.TextBox tbSearch;
        #endregion

        #region Construction
        /// <summary>
        /// InitializeComponent must run before FillTreeView because every node font is derived from
        /// tvDocumentTitle.Font; a missing or malformed schema file makes this constructor throw.
        /// </summary>
        public CegeljarasDocumentTitleDialog(string dossierTitle)
        {
            InitializeComponent();

            mDossierTitle = dossierTitle;
            FillTreeView();
        }
        #endregion

        #region Properties
        public string DocumentTitle
        {
            get
            {
                return mDocumentTitle;
            }
        }
        #endregion
        #region -Funkciók-
        private void FillTreeView()
        {
            TreeNodeEx rootNode = InsertRootNode("A dokumentumok listája a 2006. évi V. törvény alapján");

            XmlNamespaceManager xmlnsManager;
            XmlNodeList nodeList = LoadXmlSchema(out xmlnsManager);
            foreach (XmlNode node in nodeList)
            {
                // Reading the value attribute throws if a child has none; after Truncate this text
                // becomes the leaf text and later DocumentTitle.
                string nameValue = Truncate(node.Attributes["value"].Value);
                string appInfo;
                try
                {
                    // When the entry has no appinfo element, SelectSingleNode yields null and
                    // reading InnerText throws, which the catch turns into a plain leaf appended
                    // directly under the root.
                    appInfo = node.SelectSingleNode("xsd:annotation/xsd:appinfo", xmlnsManager).InnerText;                    
                }
                catch
                {
                    AddNode(rootNode, nameValue);
                    continue;
                }                
                // An empty appinfo, or one containing "Elavult@", leaves the title out of the tree
                // entirely.
                if (!string.IsNullOrEmpty(appInfo) && appInfo.IndexOf("Elavult@") <= -1 )
                {
                    // Each '#'-separated group adds the same title once more, so one title can
                    // appear under several branches; the two cursors walk the string left to right
                    // across iterations.
                    int numberOfGroups = GetNumberOfGroup(appInfo, '#');
                    int previousPositionInGroup = 0, nextPositionInGroup = 0;
                    for (int i = 0; i < numberOfGroups; i++)
                    {
                        TreeNodeEx groupNode = rootNode;
                        string location = GetPositions(appInfo, '#', ref previousPositionInGroup, ref nextPositionInGroup);

                        // Stays 0 when the group has no '@' part, which makes InsertNode append
                        // the leaf instead of placing it at a slot.
                        int leafPosition = 0;

                        //lezáró szám kiszedése a csoportból
                        location = GetLeafPosition(location, '@', ref leafPosition);

                        // An empty location, as in a group "@5", places the leaf straight under
                        // the root.
                        if (!string.IsNullOrEmpty(location))
                        {
                            int numberOfLocation = GetNumberOfGroup(location, '_');
                            int previousPositionInDot = 0, nextPositionInDot = 0;
                            for (int j = 0; j < numberOfLocation; j++)
                            {
                                string level = GetPositions(location, '_', ref previousPositionInDot, ref nextPositionInDot);
                                int leafPositionInLocation = 0;
                                // Without a '$' suffix the position stays 0 and a new group node
                                // is appended.
                                level = GetLeafPosition(level, '$', ref leafPositionInLocation);

                                // groupNode descends one level per pass, so the leaf ends up under
                                // the deepest level.
                                groupNode = InsertNonLeafNode(groupNode, level, leafPositionInLocation);
                            }
                        }
                        InsertNode(groupNode, nameValue, leafPosition);
                    }
                }
            }
            // Pruning runs before expansion, so only the surviving top-level nodes are considered
            // for expanding.
            DeleteUnwantedNodes(rootNode);
            ExpandParentGroupNodes(rootNode);

        }
        /// <summary>
        /// Only the root and its direct bold children are touched. A group is expanded when at
        /// least one child is a placeholder or a bold subgroup, so groups holding only leaves stay
        /// collapsed.
        /// </summary>
        private void ExpandParentGroupNodes(TreeNodeEx rootTreeNode)
        {
            rootTreeNode.Expand();
            for (TreeNodeEx groupNode = (TreeNodeEx)rootTreeNode.FirstNode; groupNode != null; groupNode = (TreeNodeEx)groupNode.NextNode)
            {
                // The empty-text test comes first, so placeholder nodes, which get no font here,
                // are skipped before NodeFont is read; the same short-circuit covers the child
                // test below.
                if (!(groupNode.Text == string.Empty) && groupNode.NodeFont.Bold)
                {
                    foreach (TreeNodeEx childNode in groupNode.Nodes)
                    {
                        if (childNode.Text == string.Empty || childNode.NodeFont.Bold)
                        {
                            groupNode.Expand();
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Eltávolítja a felesleges dokumnet címeket.
        /// Ha a benyújtott dosszié neve Névfoglalási kérelem, akkor csak az abban szereplő dokumnetumok jelennek meg.Minden más Névfoglalási kérelmet tartalamző dokumnet címet eltávolít.
        /// Ha a benyújtott dosszié nem Névfoglalási kérelem, akkor az Névfoglalási kérelmet tartalamző dokumnet címeket eltávolítja.
        /// </summary>
        private void DeleteUnwantedNodes(TreeNodeEx rootTreeNode)
        {
            String NevfoglalasiKerelem = "Névfoglalási kérelem";
            TreeNodeEx nextNode = (TreeNodeEx)rootTreeNode.FirstNode;
            while (nextNode != null)
            {
                TreeNodeEx node = nextNode;
                // The next sibling is read before Remove so the walk does not depend on the
                // removed node; only direct children of the root are examined.
                nextNode = (TreeNodeEx)node.NextNode;
                // With that exact dossier title, every top-level node not containing the phrase
                // goes, empty placeholders included; with any other title only nodes containing it
                // go.
                if (mDossierTitle.Equals(NevfoglalasiKerelem))
                {
                    if (node.Text.IndexOf(NevfoglalasiKerelem) < 0)
                        node.Remove();
                }
                else if (node.Text.IndexOf(NevfoglalasiKerelem) > -1)
                    node.Remove();
            }
        }
        /// <summary>
        /// Reuses the first child whose text equals level exactly and ignores nonLeafPosition in
        /// that case. Otherwise it creates a bold node at that slot, so a group's position is fixed
        /// by the first entry that names it.
        /// </summary>
        private TreeNodeEx InsertNonLeafNode(TreeNodeEx parentNode, string level, int nonLeafPosition)
        {
            Font fontBold = new Font(tvDocumentTitle.Font, FontStyle.Bold);
            bool isLevelExists = false;
            for (TreeNodeEx subNode = (TreeNodeEx)parentNode.FirstNode; subNode != null; subNode = (TreeNodeEx)subNode.NextNode)
            {
                if (subNode.Text.Equals(level))
                {
                    isLevelExists = true;
                    parentNode = subNode;
                    break;
                }
            }
            if (!isLevelExists)
            {
                parentNode = InsertNode(parentNode, level, nonLeafPosition);
                parentNode.NodeFont = fontBold;
            }
            return parentNode;
        }

        /// <summary>
        /// Splits at the last separator only: "A$2" with '$' gives "A" and sets leafPosition to 2.
        /// Text without the separator comes back unchanged and leaves leafPosition as it was. A
        /// non-numeric or empty suffix makes Convert.ToInt32 throw, and FillTreeView does not catch
        /// that.
        /// </summary>
        private string GetLeafPosition(string location, char c, ref int leafPosition)
        {
            int idxSeparator = location.LastIndexOf(c);
            if (idxSeparator > -1)
            {
                string value = location.Substring(idxSeparator + 1);
                location = location.Substring(0, idxSeparator);
                leafPosition = Convert.ToInt32(value);
            }
            return location;
        }

        /// <summary>
        /// Returns the piece from previousPositionInGroup up to the next separator or the end, and
        /// moves the cursor past the separator. For "A#B" starting at 0 it returns "A" with cursor
        /// 2, then "B" with cursor 4. The callers stop after GetNumberOfGroup pieces, so the cursor
        /// is not used beyond the string.
        /// </summary>
        private string GetPositions(string str, char separator, ref int previousPositionInGroup, ref int nextPositionInGroup)
        {
            nextPositionInGroup = str.IndexOf(separator, previousPositionInGroup);
            if (nextPositionInGroup < 0)
                nextPositionInGroup = str.Length;
            string location = str.Substring(previousPositionInGroup, nextPositionInGroup - previousPositionInGroup);
            previousPositionInGroup = nextPositionInGroup + 1;
            return location;
        }

        /// <summary>
        /// Counts separators plus one, so "" gives 1 and "A##B" gives 3 with an empty middle piece.
        /// </summary>
        private int GetNumberOfGroup(string str,char separator)
        {
            int n = 1;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == separator)
                    n++;
            }
            return n;
        }

        /// <summary>
        /// Both overloads append at the end, with no slot handling.
        /// </summary>
        private void AddNode(TreeNodeEx rootNode, TreeNodeEx subNode)
        {
            rootNode.Nodes.Add(subNode);
        }

        private TreeNodeEx AddNode(TreeNodeEx node, string subTitle)
        {
            TreeNodeEx newNode = CreateNode(subTitle);
            AddNode(node, newNode);
            return newNode;
        }

        /// <summary>
        /// index is 1-based and 0 appends. When the collection is shorter, empty placeholders fill
        /// it up to index and that slot is then overwritten. Example: with 1 child and index 3, two
        /// placeholders are added and the new node replaces the third entry. A later entry for slot
        /// 2 replaces the placeholder there, and a later entry for an occupied slot replaces the
        /// node there.
        /// </summary>
        private TreeNodeEx InsertNode(TreeNodeEx node, string subTitle, int index)
        {
            TreeNodeEx newNode = CreateNode(subTitle);
            if (node.Nodes.Count < index)
            {
                TreeNodeEx[] tmpNodes = new TreeNodeEx[index - node.Nodes.Count];
                for (int i = 0; i < tmpNodes.Length; i++)
                    tmpNodes[i] = new TreeNodeEx();
                node.Nodes.AddRange(tmpNodes);
            }
            if (index > 0)
                node.Nodes[index - 1] = newNode;
            else
                node.Nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Every regular-font node counts as a selectable leaf in the click handler; group and root
        /// nodes get bold fonts afterwards.
        /// </summary>
        private TreeNodeEx CreateNode(string title)
        {
            Font fontRegular = new Font(tvDocumentTitle.Font, FontStyle.Regular);
            return new TreeNodeEx(title) { NodeFont=fontRegular};
        }

        /// <summary>
        /// The root goes into the tree's own collection, so it is the only top-level node and all
        /// pruning and expansion work on its children.
        /// </summary>
        private TreeNodeEx InsertRootNode(string title)
        {
            TreeNodeEx rootNode = CreateNode(title);
            Font fontBold = new Font(tvDocumentTitle.Font, FontStyle.Bold);
            rootNode.NodeFont= fontBold;
            tvDocumentTitle.Nodes.Add(rootNode);
            return rootNode;
        }
        /// <summary>
        /// Null and empty values are returned as they are.
        /// </summary>
        private string Truncate(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // The marker is searched as literal text, not as a regular expression: "Title( - .*)?"
            // becomes "Title", and values without it are kept whole.
            int idx = value.LastIndexOf("( - .*)?");
            if (idx < 0)
                return value;
            else
                return value.Substring(0, idx);
        }

        /// <summary>
        /// Reads the schema file, navigates to the string restriction of the
        /// Document/DocumentProfile/Title element and returns its child nodes, each expected to
        /// carry a value attribute. A missing file, bad XML or a missing or empty restriction ends
        /// in an exception.
        /// </summary>
        private XmlNodeList LoadXmlSchema(out XmlNamespaceManager xmlnsManager)
        {
            XmlDocument doc = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(Folders.SchemaDirectory + "\\e-cegeljaras2023.xsd"))
            {
                doc.Load(reader);
            }

            xmlnsManager = CreateXmlNamespaceManager(doc);
            var node = doc.DocumentElement.SelectSingleNode("/xsd:schema/xsd:element[@name='Document']/xsd:complexType/xsd:sequence/xsd:element[@name='DocumentProfile']/xsd:complexType/xsd:sequence/xsd:element[@name='Title']/xsd:simpleType/xsd:restriction[@base='string']", xmlnsManager);
            if (node == null || !node.HasChildNodes)
                throw new InvalidOperationException("Az e-Cégeljáráshoz tartozó sémadefiniciós fájl hibás vagy sérült!");

            return node.ChildNodes;
        }

        private XmlNamespaceManager CreateXmlNamespaceManager(XmlDocument document)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(document.NameTable);
            xmlnsManager.AddNamespace("xsd", NAMESPACE_XSD);
            return xmlnsManager;
        }

        /// <summary>
        /// Assigning a comparer to TreeViewNodeSorter makes the tree sort its nodes with
        /// NodeSorter.
        /// </summary>
        private void SortTreeView()
        {
            tvDocumentTitle.TreeViewNodeSorter = new NodeSorter();
        }
        #endregion

        #region -- Eseménykezelők
        /// <summary>
        /// Only nodes with a non-bold font count as choices; bold root and group nodes, and
        /// placeholders without a font, do nothing when clicked.
        /// </summary>
        private void tvDocumentTitle_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.NodeFont != null && !e.Node.NodeFont.Bold)
            {
                mDocumentTitle = e.Node.Text;
                // Setting DialogResult makes ShowDialog return OK to the caller.
                DialogResult = DialogResult.OK;
                Close();
            }

        }
        #endregion

        /// <summary>
        /// Every change of the search text is handed to the tree's Filter at once.
        /// </summary>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            tvDocumentTitle.Filter = tbSearch.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel is also the form's CancelButton, so Esc or the button closes the dialog with
        /// Cancel; only the tree click and search text events are wired to handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.lDocName = new System.Windows.Forms.Label();
            this.tvDocumentTitle = new Dalbetec.eSzigno.Client.Shared.TreeViewEx();
            this.lFilter = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(468, 634);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Mégse";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lDocName
            // 
            this.lDocName.AutoSize = true;
            this.lDocName.Location = new System.Drawing.Point(391, 13);
            this.lDocName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lDocName.Name = "lDocName";
            this.lDocName.Size = new System.Drawing.Size(261, 17);
            this.lDocName.TabIndex = 1;
            this.lDocName.Text = "Kérem válassza ki a dokumentum nevét!";
            // 
            // tvDocumentTitle
            // 
            this.tvDocumentTitle.Filter = null;
            this.tvDocumentTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tvDocumentTitle.HotTracking = true;
            this.tvDocumentTitle.Location = new System.Drawing.Point(4, 50);
            this.tvDocumentTitle.Margin = new System.Windows.Forms.Padding(4);
            this.tvDocumentTitle.Name = "tvDocumentTitle";
            this.tvDocumentTitle.ShowRootLines = false;
            this.tvDocumentTitle.Size = new System.Drawing.Size(1027, 565);
            this.tvDocumentTitle.TabIndex = 2;
            this.tvDocumentTitle.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvDocumentTitle_NodeMouseClick);
            // 
            // lFilter
            // 
            this.lFilter.AutoSize = true;
            this.lFilter.Location = new System.Drawing.Point(4, 13);
            this.lFilter.Name = "lFilter";
            this.lFilter.Size = new System.Drawing.Size(49, 17);
            this.lFilter.TabIndex = 3;
            this.lFilter.Text = "Keres:";
            // 
            // tbSearch
            // 
            this.tbSearch.Location = new System.Drawing.Point(59, 10);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(325, 22);
            this.tbSearch.TabIndex = 4;
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // CegeljarasDocumentTitleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1036, 677);
            this.Controls.Add(this.tbSearch);
            this.Controls.Add(this.lFilter);
            this.Controls.Add(this.tvDocumentTitle);
            this.Controls.Add(this.lDocName);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CegeljarasDocumentTitleDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dokumentum nevének megadása";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
    #region -- SORTER --
    /// <summary>
    /// Orders nodes by the digits at the start of their text and puts numbered nodes after
    /// unnumbered ones.
    /// </summary>
    internal class NodeSorter : System.Collections.IComparer
    {
        /// <summary>
        /// When both texts have leading digits they compare by value, so "9 b" comes before "10 a".
        /// A numbered text sorts after an unnumbered one. Two unnumbered texts use String.Compare
        /// with the current culture.
        /// </summary>
        public int Compare(object x, object y)
        {
            TreeNodeEx nodeX = x as TreeNodeEx;
            TreeNodeEx nodeY = y as TreeNodeEx;
            string numberX = CutDownDigit(nodeX.Text);
            string numberY = CutDownDigit(nodeY.Text);
            bool numberXIsDigit = !String.IsNullOrEmpty(numberX);
            bool numberYIsDigit = !String.IsNullOrEmpty(numberY);
            if (numberXIsDigit && numberYIsDigit)
            {
                int nx = Convert.ToInt32(numberX);
                int ny = Convert.ToInt32(numberY);
                return nx - ny;
            }
            else if (numberXIsDigit)
            {
                return 1;
            }
            else if (numberYIsDigit)
            {
                return -1;
            }
            else
            {
                return String.Compare(nodeX.Text, nodeY.Text);
            }
        }
        /// <summary>
        ///  A függvény megkapott paramétere elölről haladva az első olyan karakterlánc, amelyben található numerikus karakter. 
        ///  A http://hagyja-jovat.kormany.hu/download/e/f1/60000/v2006_vig_v2.0.xsd sémafájlban a szótári elemek csomópontjainak 
        ///  neveiben a rendezés érdekében az aposztóf karakter után numerikus érték jelenik meg a csomóponok nevében. Erre létezik 
        ///  olyan eset, amikor a numerikus érték után még egy karakter van. Ezt a függvényt azért írtam,(CutDownDigit), hogy a nyomtványok csomóponok nevéből kiszedjem a számértékeket.
        ///  Ha nem található az paraméterként kapott karakterlánc elején numerikus karakter akkor üres karakterlánccal tér vissza.
        /// </summary>
        private string CutDownDigit(string st)
        {
            // Builds the prefix character by character until the first non-digit: "12a" gives "12"
            // and "a12" gives "".
            string value = "";
            foreach (char c in st)
            {
                if (!char.IsDigit(c))
                    break;
                value += c.ToString();
            }
            return value;

        }
        #endregion
    }
}

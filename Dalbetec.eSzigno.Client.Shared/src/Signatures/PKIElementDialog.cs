using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.Common.Collections;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
	/// <summary>
	/// Dialog displaying the properties of a PKI element.
	/// </summary>
	public class PKIElementDialog : Form
	{
		/// <summary>
		/// Indexes of the item images of the lists and trees: group, name, value, named value,
		/// response and the two verdicts.
		/// </summary>
		public enum TreeViewImageKeys
		{
			ItemGroup = 0,
			ItemName = 1,
			ItemValue = 2,
			ItemValueName = 3,
			Response = 4,
			NotOK = 5,
			OK = 6
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TreeView tvDetails;
	
		private System.Windows.Forms.ColumnHeader colField;
		private System.Windows.Forms.ColumnHeader colValue;
		private System.Windows.Forms.ImageList imageList1;
		protected System.Windows.Forms.ListView lvElements;

		/// <summary>
		/// Maps each list row, by reference, to the tree nodes shown when that row is selected.
		/// </summary>
		private Dictionary<ListViewItem, List<TreeNode>> mPKIItemProperties;


		/// <summary>
		/// Constructor
		/// </summary>
		public PKIElementDialog()
		{
			InitializeComponent();
			// Derived constructors run after this one, so the dictionary already exists when they
			// call AddPKIItemProperty.
			mPKIItemProperties = new Dictionary<ListViewItem, List<TreeNode>>();
		}

		/// <summary>
		/// Contains added PKI item properties 
		/// </summary>
		public IDictionary<ListViewItem, List<TreeNode>> PKIItemProperties
		{
			get { return mPKIItemProperties; }
		}

		/// <summary>
		/// Adds given field-value pair to the currently dispayed PKI item's properties
		/// If a certificate is specified it sets the selectable event of
		/// the new sub item added to the list view for lauching certificate dialog
		/// </summary>
		/// <param name="field">Field</param>
		/// <param name="value">Value</param>
		/// <param name="imageIndex">The image index of the image to show in the list view</param>
		public void AddPKIItemProperty(string field, string value, int imageIndex)
		{
			AddPKIItemProperty(field, value, imageIndex, null);
		}

		/// <summary>
		/// Adds given field-value pair to the currently dispayed PKI item's properties
		/// If a certificate is specified it sets the selectable event of
		/// the new sub item added to the list view for lauching certificate dialog.
		/// </summary>
		/// <param name="field">Field</param>
		/// <param name="value">Value</param>
		/// <param name="imageIndex">The image index of the image to show in the list view</param>
		/// <param name="certificate">Certificate the field is dispayed from</param>
		public void AddPKIItemProperty(string field, string value, int imageIndex, X509Certificate2 certificate)
		{
			ListViewItem item = new ListViewItem(field);
			item.SubItems.Add(value);
			item.ImageIndex = imageIndex;
			// Holds the certificate or null. Only rows with a certificate open the certificate
			// dialog on double-click.
			item.Tag = certificate;

			// new tree nodes
			TreeNode subNode = new TreeNode(field, imageIndex, imageIndex);
			// By default a row's tree is its field name with the value as the only child.
			TreeNode node = new TreeNode(value, imageIndex, imageIndex);
			subNode.Nodes.Add(node);
			List<TreeNode> treeNodeList = new List<TreeNode>() { subNode };

			mPKIItemProperties.Add(item, treeNodeList);
		}

		//----------------------------------------------------------
		// Control events
		//----------------------------------------------------------

		/// <summary>
		/// Handles the Load event
		/// </summary>
		/// <param name="sender">The event's sender</param>
		/// <param name="e">Event arguments</param>
		private void PKIElementDialog_Load(object sender, System.EventArgs e)
		{
			// Rows reach the list view only on Load. Properties added after the form has loaded
			// are not shown.
			foreach (ListViewItem item in mPKIItemProperties.Keys)
			{
				lvElements.Items.Add(item);
			}
			// This runs after the rows are added, so the column widths fit their contents.
			colField.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			colValue.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		/// <summary>
		/// Handles the SelectedItem event
		/// </summary>
		/// <param name="sender">The event's sender</param>
		/// <param name="e">Event arguments</param>
		private void lvElements_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection sic = this.lvElements.SelectedItems;
			// The event also fires on deselection, when the count is 0. The current tree is then
			// kept. MultiSelect is off, so the count never exceeds 1.
			if (sic.Count != 1)
			{
				return;
			}
			// The same TreeNode objects are reused on every selection. A node still in a tree
			// cannot be added again, so the tree must be cleared first.
			tvDetails.Nodes.Clear();
			// Every row in the list came from this dictionary in Load, so the lookup always finds
			// its key.
			mPKIItemProperties[sic[0]].Each(node =>
			{
				tvDetails.Nodes.Add(node);
			});
			tvDetails.ExpandAll();
		}

		/// <summary>
		/// Handles the DoubleClick event, if the event occured on an item
		/// with an associated certificate it displays the certificate dialog.
		/// </summary>
		/// <param name="sender">The event's sender</param>
		/// <param name="e">Event arguments</param>
		private void lvElements_DoubleClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedListViewItemCollection sic = this.lvElements.SelectedItems;
			if (sic.Count != 1)
			{
				return;
			}
			X509Certificate2 cert = sic[0].Tag as X509Certificate2;
			if (cert == null)
			{
				return;
			}
			X509UI.DisplayCertificate(this, cert);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not from the finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.SplitContainer splitContainer1;

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PKIElementDialog));
			this.lvElements = new System.Windows.Forms.ListView();
			this.colField = new System.Windows.Forms.ColumnHeader();
			this.colValue = new System.Windows.Forms.ColumnHeader();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tvDetails = new System.Windows.Forms.TreeView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(splitContainer1, "splitContainer1");
			splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			resources.ApplyResources(splitContainer1.Panel1, "splitContainer1.Panel1");
			splitContainer1.Panel1.Controls.Add(this.lvElements);
			// 
			// splitContainer1.Panel2
			// 
			resources.ApplyResources(splitContainer1.Panel2, "splitContainer1.Panel2");
			splitContainer1.Panel2.Controls.Add(this.tvDetails);
			// 
			// lvElements
			// 
			resources.ApplyResources(this.lvElements, "lvElements");
			this.lvElements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colField,
            this.colValue});
			this.lvElements.FullRowSelect = true;
			this.lvElements.MultiSelect = false;
			this.lvElements.Name = "lvElements";
			this.lvElements.SmallImageList = this.imageList1;
			this.lvElements.UseCompatibleStateImageBehavior = false;
			this.lvElements.View = System.Windows.Forms.View.Details;
			this.lvElements.SelectedIndexChanged += new System.EventHandler(this.lvElements_SelectedIndexChanged);
			this.lvElements.DoubleClick += new System.EventHandler(this.lvElements_DoubleClick);
			// 
			// colField
			// 
			resources.ApplyResources(this.colField, "colField");
			// 
			// colValue
			// 
			resources.ApplyResources(this.colValue, "colValue");
			// 
			// imageList1
			//
			this.imageList1.Images.AddStrip((System.Drawing.Image)(resources.GetObject("imageList1.Strip")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Property0_16x16.png");
			this.imageList1.Images.SetKeyName(1, "Property1_16x16.png");
			this.imageList1.Images.SetKeyName(2, "Property2_16x16.png");
			this.imageList1.Images.SetKeyName(3, "Property_bottle_neck_16x16.png");
			this.imageList1.Images.SetKeyName(4, "Property_cert_16x16.png");
			this.imageList1.Images.SetKeyName(5, "Property_invalid_doc_16x16.png");
			this.imageList1.Images.SetKeyName(6, "Property_ok_16x16.png");
			this.imageList1.Images.SetKeyName(7, "Property_ok2_16x16.png");
			this.imageList1.Images.SetKeyName(8, "Property_ts_16x16.png");
			// 
			// tvDetails
			// 
			resources.ApplyResources(this.tvDetails, "tvDetails");
			this.tvDetails.ImageList = this.imageList1;
			this.tvDetails.Name = "tvDetails";
			// 
			// panel1
			//
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.btnOk);
			this.panel1.Name = "panel1";
			// 
			// btnOk
			//
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			//
			// PKIElementDialog
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnOk;
			this.Controls.Add(splitContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "PKIElementDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.PKIElementDialog_Load);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
			splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

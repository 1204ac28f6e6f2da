namespace Dalbetec.eArchivum.Winforms.Settings
{
	partial class DriveScanSettings
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label1;
			this.treeView = new Dalbetec.Windows.Forms.TreeViewExtensions.TreeViewEx();
			label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			label1.Location = new System.Drawing.Point(3, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(387, 20);
			label1.TabIndex = 4;
			label1.Text = "Keresés a megjelölt meghajtókon és könyvtárakban:";
			label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// treeView
			// 
			this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView.HighlightTracking = false;
			this.treeView.Location = new System.Drawing.Point(3, 45);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(387, 307);
			this.treeView.TabIndex = 6;
			this.treeView.ThreeStateCheckboxes = true;
			// 
			// DriveScanSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeView);
			this.Controls.Add(label1);
			this.Name = "DriveScanSettings";
			this.Size = new System.Drawing.Size(393, 355);
			this.ResumeLayout(false);
		}

		#endregion

		private Dalbetec.Windows.Forms.TreeViewExtensions.TreeViewEx treeView;
	}
}

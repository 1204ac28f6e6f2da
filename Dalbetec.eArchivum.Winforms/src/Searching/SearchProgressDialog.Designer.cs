namespace Dalbetec.eArchivum.Winforms.Searching
{
	partial class SearchProgressDialog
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SearchProgressDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(581, 95);
			this.Name = "SearchProgressDialog";
			this.Text = "Keresés...";
			this.Load += new System.EventHandler(this.SearchProgressDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}

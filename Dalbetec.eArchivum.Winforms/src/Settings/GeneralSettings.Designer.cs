namespace Dalbetec.eArchivum.Winforms.Settings
{
	partial class GeneralSettings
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
			System.Windows.Forms.Label label1;
			this.nupMaxFilenameLength = new System.Windows.Forms.NumericUpDown();
			label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nupMaxFilenameLength)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 23);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(125, 13);
			label1.TabIndex = 0;
			label1.Text = "Maximális fájlnév hossza:";
			// 
			// nupMaxFilenameLength
			// 
			this.nupMaxFilenameLength.Location = new System.Drawing.Point(134, 21);
			this.nupMaxFilenameLength.Maximum = new decimal(new int[] {
			248,
			0,
			0,
			0});
			this.nupMaxFilenameLength.Minimum = new decimal(new int[] {
			8,
			0,
			0,
			0});
			this.nupMaxFilenameLength.Name = "nupMaxFilenameLength";
			this.nupMaxFilenameLength.Size = new System.Drawing.Size(62, 20);
			this.nupMaxFilenameLength.TabIndex = 1;
			this.nupMaxFilenameLength.Value = new decimal(new int[] {
			10,
			0,
			0,
			0});
			// 
			// GeneralSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.nupMaxFilenameLength);
			this.Controls.Add(label1);
			this.Name = "GeneralSettings";
			this.Size = new System.Drawing.Size(258, 201);
			((System.ComponentModel.ISupportInitialize)(this.nupMaxFilenameLength)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.NumericUpDown nupMaxFilenameLength;
	}
}

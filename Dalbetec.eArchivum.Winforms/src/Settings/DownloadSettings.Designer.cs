namespace Dalbetec.eArchivum.Winforms.Settings
{
	partial class DownloadSettings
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
			System.Windows.Forms.Label label4;
			System.Windows.Forms.GroupBox groupBox1;
			this.rbDelete = new System.Windows.Forms.RadioButton();
			this.rbNotAdd = new System.Windows.Forms.RadioButton();
			this.rbAddFile = new System.Windows.Forms.RadioButton();
			this.btnBrowseDestDir = new System.Windows.Forms.Button();
			this.tbDestDir = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			groupBox1 = new System.Windows.Forms.GroupBox();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(3, 181);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(164, 13);
			label4.TabIndex = 10;
			label4.Text = "Alapértelmezett letöltési könyvtár:";
			// 
			// groupBox1
			// 
			groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			groupBox1.Controls.Add(this.rbDelete);
			groupBox1.Controls.Add(this.rbNotAdd);
			groupBox1.Controls.Add(this.rbAddFile);
			groupBox1.Location = new System.Drawing.Point(3, 19);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(347, 137);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "Letöltött fájlok";
			// 
			// rbDelete
			// 
			this.rbDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rbDelete.Location = new System.Drawing.Point(6, 97);
			this.rbDelete.Name = "rbDelete";
			this.rbDelete.Size = new System.Drawing.Size(335, 38);
			this.rbDelete.TabIndex = 4;
			this.rbDelete.TabStop = true;
			this.rbDelete.Text = "A letöltött fájlok megtekintés után automatikusan törlődnek a számítógépről, így ismét csak az archívumban lesznek elérhetőek.";
			this.rbDelete.UseVisualStyleBackColor = true;
			this.rbDelete.CheckedChanged += new System.EventHandler(this.rbDelete_CheckedChanged);
			// 
			// rbNotAdd
			// 
			this.rbNotAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rbNotAdd.Location = new System.Drawing.Point(6, 67);
			this.rbNotAdd.Name = "rbNotAdd";
			this.rbNotAdd.Size = new System.Drawing.Size(335, 24);
			this.rbNotAdd.TabIndex = 3;
			this.rbNotAdd.TabStop = true;
			this.rbNotAdd.Text = "A letöltött fájlok lokális elérési útját a program nem jegyzi meg.";
			this.rbNotAdd.UseVisualStyleBackColor = true;
			// 
			// rbAddFile
			// 
			this.rbAddFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rbAddFile.Location = new System.Drawing.Point(6, 22);
			this.rbAddFile.Name = "rbAddFile";
			this.rbAddFile.Size = new System.Drawing.Size(335, 39);
			this.rbAddFile.TabIndex = 2;
			this.rbAddFile.TabStop = true;
			this.rbAddFile.Text = "A letöltött fájlok lokális elérési útját a program automatikusan megjegyzi, így a legközelebbi megtekintéskor már nem kell őket újra letölteni.";
			this.rbAddFile.UseVisualStyleBackColor = true;
			// 
			// btnBrowseDestDir
			// 
			this.btnBrowseDestDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseDestDir.Location = new System.Drawing.Point(312, 194);
			this.btnBrowseDestDir.Name = "btnBrowseDestDir";
			this.btnBrowseDestDir.Size = new System.Drawing.Size(38, 23);
			this.btnBrowseDestDir.TabIndex = 6;
			this.btnBrowseDestDir.Text = "...";
			this.btnBrowseDestDir.UseVisualStyleBackColor = true;
			this.btnBrowseDestDir.Click += new System.EventHandler(this.btnBrowseDestDir_Click);
			// 
			// tbDestDir
			// 
			this.tbDestDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbDestDir.Location = new System.Drawing.Point(3, 197);
			this.tbDestDir.MaxLength = 248;
			this.tbDestDir.Name = "tbDestDir";
			this.tbDestDir.Size = new System.Drawing.Size(303, 20);
			this.tbDestDir.TabIndex = 5;
			// 
			// DownloadSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(groupBox1);
			this.Controls.Add(this.btnBrowseDestDir);
			this.Controls.Add(this.tbDestDir);
			this.Controls.Add(label4);
			this.Name = "DownloadSettings";
			this.Size = new System.Drawing.Size(353, 241);
			groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnBrowseDestDir;
		private System.Windows.Forms.TextBox tbDestDir;
		private System.Windows.Forms.RadioButton rbAddFile;
		private System.Windows.Forms.RadioButton rbNotAdd;
		private System.Windows.Forms.RadioButton rbDelete;
	}
}

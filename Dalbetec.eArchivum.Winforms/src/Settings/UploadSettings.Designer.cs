namespace Dalbetec.eArchivum.Winforms.Settings
{
	partial class UploadSettings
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
			this.lTimeOut1 = new System.Windows.Forms.Label();
			this.chbDisableTimeOut = new System.Windows.Forms.CheckBox();
			this.lTimeOut2 = new System.Windows.Forms.Label();
			this.nudTimeout = new System.Windows.Forms.NumericUpDown();
			this.tbUploadURL = new System.Windows.Forms.TextBox();
			this.tbAuthCert = new System.Windows.Forms.TextBox();
			this.btnSelectAuthCert = new System.Windows.Forms.Button();
			this.btnClearAuthCert = new System.Windows.Forms.Button();
			this.tbDownloadURL = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(191, 13);
			label1.TabIndex = 0;
			label1.Text = "Dalbetec archívum URL a feltöltéshez:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 123);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(136, 13);
			label2.TabIndex = 2;
			label2.Text = "Authentikációs tanúsítvány";
			// 
			// groupBox1
			// 
			groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			groupBox1.Controls.Add(this.lTimeOut1);
			groupBox1.Controls.Add(this.chbDisableTimeOut);
			groupBox1.Controls.Add(this.lTimeOut2);
			groupBox1.Controls.Add(this.nudTimeout);
			groupBox1.Location = new System.Drawing.Point(3, 181);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(418, 91);
			groupBox1.TabIndex = 6;
			groupBox1.TabStop = false;
			groupBox1.Text = "Időkorlát";
			// 
			// lTimeOut1
			// 
			this.lTimeOut1.Location = new System.Drawing.Point(6, 54);
			this.lTimeOut1.Name = "lTimeOut1";
			this.lTimeOut1.Size = new System.Drawing.Size(205, 27);
			this.lTimeOut1.TabIndex = 13;
			this.lTimeOut1.Text = "Az időkorlát mértéke kapcsolódásonként és fájlonként:";
			// 
			// chbDisableTimeOut
			// 
			this.chbDisableTimeOut.AutoSize = true;
			this.chbDisableTimeOut.Location = new System.Drawing.Point(6, 23);
			this.chbDisableTimeOut.Name = "chbDisableTimeOut";
			this.chbDisableTimeOut.Size = new System.Drawing.Size(268, 17);
			this.chbDisableTimeOut.TabIndex = 12;
			this.chbDisableTimeOut.Text = "Nincs időkorlát az internetes kommunikáció közben";
			this.chbDisableTimeOut.UseVisualStyleBackColor = true;
			this.chbDisableTimeOut.CheckedChanged += new System.EventHandler(this.chbDisableTimeOut_CheckedChanged);
			// 
			// lTimeOut2
			// 
			this.lTimeOut2.AutoSize = true;
			this.lTimeOut2.Location = new System.Drawing.Point(273, 58);
			this.lTimeOut2.Name = "lTimeOut2";
			this.lTimeOut2.Size = new System.Drawing.Size(59, 13);
			this.lTimeOut2.TabIndex = 11;
			this.lTimeOut2.Text = "másodperc";
			// 
			// nudTimeout
			// 
			this.nudTimeout.Location = new System.Drawing.Point(217, 56);
			this.nudTimeout.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.nudTimeout.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudTimeout.Name = "nudTimeout";
			this.nudTimeout.Size = new System.Drawing.Size(50, 20);
			this.nudTimeout.TabIndex = 13;
			this.nudTimeout.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(3, 70);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(188, 13);
			label3.TabIndex = 16;
			label3.Text = "Dalbetec archívum URL a letöltéshez:";
			// 
			// tbUploadURL
			// 
			this.tbUploadURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbUploadURL.Location = new System.Drawing.Point(3, 38);
			this.tbUploadURL.MaxLength = 2000;
			this.tbUploadURL.Name = "tbUploadURL";
			this.tbUploadURL.Size = new System.Drawing.Size(418, 20);
			this.tbUploadURL.TabIndex = 1;
			// 
			// tbAuthCert
			// 
			this.tbAuthCert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbAuthCert.Location = new System.Drawing.Point(3, 139);
			this.tbAuthCert.Name = "tbAuthCert";
			this.tbAuthCert.ReadOnly = true;
			this.tbAuthCert.Size = new System.Drawing.Size(289, 20);
			this.tbAuthCert.TabIndex = 3;
			// 
			// btnSelectAuthCert
			// 
			this.btnSelectAuthCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectAuthCert.Location = new System.Drawing.Point(298, 137);
			this.btnSelectAuthCert.Name = "btnSelectAuthCert";
			this.btnSelectAuthCert.Size = new System.Drawing.Size(62, 23);
			this.btnSelectAuthCert.TabIndex = 4;
			this.btnSelectAuthCert.Text = "Kiválaszt";
			this.btnSelectAuthCert.UseVisualStyleBackColor = true;
			this.btnSelectAuthCert.Click += new System.EventHandler(this.btnSelectAuthCert_Click);
			// 
			// btnClearAuthCert
			// 
			this.btnClearAuthCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearAuthCert.Location = new System.Drawing.Point(366, 137);
			this.btnClearAuthCert.Name = "btnClearAuthCert";
			this.btnClearAuthCert.Size = new System.Drawing.Size(55, 23);
			this.btnClearAuthCert.TabIndex = 5;
			this.btnClearAuthCert.Text = "Töröl";
			this.btnClearAuthCert.UseVisualStyleBackColor = true;
			this.btnClearAuthCert.Click += new System.EventHandler(this.btnClearAuthCert_Click);
			// 
			// tbDownloadURL
			// 
			this.tbDownloadURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbDownloadURL.Location = new System.Drawing.Point(3, 86);
			this.tbDownloadURL.MaxLength = 2000;
			this.tbDownloadURL.Name = "tbDownloadURL";
			this.tbDownloadURL.Size = new System.Drawing.Size(418, 20);
			this.tbDownloadURL.TabIndex = 2;
			// 
			// UploadSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbDownloadURL);
			this.Controls.Add(label3);
			this.Controls.Add(groupBox1);
			this.Controls.Add(this.btnClearAuthCert);
			this.Controls.Add(this.btnSelectAuthCert);
			this.Controls.Add(this.tbAuthCert);
			this.Controls.Add(label2);
			this.Controls.Add(this.tbUploadURL);
			this.Controls.Add(label1);
			this.Name = "UploadSettings";
			this.Size = new System.Drawing.Size(424, 286);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox tbUploadURL;
		private System.Windows.Forms.TextBox tbAuthCert;
		private System.Windows.Forms.Button btnSelectAuthCert;
		private System.Windows.Forms.Button btnClearAuthCert;
		private System.Windows.Forms.CheckBox chbDisableTimeOut;
		private System.Windows.Forms.NumericUpDown nudTimeout;
		private System.Windows.Forms.Label lTimeOut1;
		private System.Windows.Forms.Label lTimeOut2;
		private System.Windows.Forms.TextBox tbDownloadURL;
	}
}

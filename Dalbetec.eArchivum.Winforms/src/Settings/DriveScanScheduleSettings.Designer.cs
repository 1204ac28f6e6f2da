namespace Dalbetec.eArchivum.Winforms.Settings
{
	partial class DriveScanScheduleSettings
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
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label1;
			System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
			this.cbDay = new System.Windows.Forms.ComboBox();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.lblNextRun = new System.Windows.Forms.Label();
			this.cbFrequency = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(3, 292);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(142, 13);
			label2.TabIndex = 6;
			label2.Text = "Következő indítás időpontja:";
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(3, 14);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(374, 24);
			label1.TabIndex = 11;
			label1.Text = "Automatikus gyűjtés indításának gyakorisága:";
			label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// flowLayoutPanel1
			// 
			flowLayoutPanel1.Controls.Add(this.cbDay);
			flowLayoutPanel1.Controls.Add(this.dtpTime);
			flowLayoutPanel1.Location = new System.Drawing.Point(0, 97);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			flowLayoutPanel1.Size = new System.Drawing.Size(380, 28);
			flowLayoutPanel1.TabIndex = 14;
			// 
			// cbDay
			// 
			this.cbDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDay.FormattingEnabled = true;
			this.cbDay.Items.AddRange(new object[] {
			"Hétfő",
			"Kedd",
			"Szerda",
			"Csütörtök",
			"Péntek",
			"Szombat",
			"Vasárnap"});
			this.cbDay.Location = new System.Drawing.Point(3, 3);
			this.cbDay.Name = "cbDay";
			this.cbDay.Size = new System.Drawing.Size(100, 21);
			this.cbDay.TabIndex = 9;
			this.cbDay.SelectedIndexChanged += new System.EventHandler(this.cbDay_SelectedIndexChanged);
			// 
			// dtpTime
			// 
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTime.Location = new System.Drawing.Point(109, 3);
			this.dtpTime.MinimumSize = new System.Drawing.Size(4, 21);
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.Size = new System.Drawing.Size(84, 21);
			this.dtpTime.TabIndex = 10;
			this.dtpTime.ValueChanged += new System.EventHandler(this.dtpTime_ValueChanged);
			// 
			// lblNextRun
			// 
			this.lblNextRun.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblNextRun.Location = new System.Drawing.Point(151, 292);
			this.lblNextRun.Name = "lblNextRun";
			this.lblNextRun.Size = new System.Drawing.Size(226, 13);
			this.lblNextRun.TabIndex = 7;
			this.lblNextRun.Text = "label3";
			// 
			// cbFrequency
			// 
			this.cbFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cbFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFrequency.FormattingEnabled = true;
			this.cbFrequency.Items.AddRange(new object[] {
			"Soha",
			"Minden nap",
			"Minden héten"});
			this.cbFrequency.Location = new System.Drawing.Point(3, 41);
			this.cbFrequency.Name = "cbFrequency";
			this.cbFrequency.Size = new System.Drawing.Size(374, 21);
			this.cbFrequency.TabIndex = 8;
			this.cbFrequency.SelectedIndexChanged += new System.EventHandler(this.cbFrequency_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 81);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(89, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "Indítás időpontja:";
			// 
			// DriveScanScheduleSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(flowLayoutPanel1);
			this.Controls.Add(this.label3);
			this.Controls.Add(label1);
			this.Controls.Add(this.cbFrequency);
			this.Controls.Add(this.lblNextRun);
			this.Controls.Add(label2);
			this.Name = "DriveScanScheduleSettings";
			this.Size = new System.Drawing.Size(380, 315);
			flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblNextRun;
		private System.Windows.Forms.DateTimePicker dtpTime;
		private System.Windows.Forms.ComboBox cbDay;
		private System.Windows.Forms.ComboBox cbFrequency;
		private System.Windows.Forms.Label label3;
	}
}

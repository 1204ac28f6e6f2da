/*
 * Shows three read-only text values in a fixed dialog whose labels and layout come from the form's
 * resources. OK, or Enter through AcceptButton, closes it.
 */
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
	public class ViewAcknowledgementData : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelSourceLocation;
		private System.Windows.Forms.TextBox textBoxSourceLocation;
		private System.Windows.Forms.Label labelCreationTime;
		private System.Windows.Forms.Label labelFileDigest;
		private TextBox textBoxCreationTime;
		private TextBox textBoxFileDigest;
		private Button buttonOk;
		
		/// <summary>
		/// Callers outside the class must use the constructor that fills the three boxes.
		/// </summary>
		private ViewAcknowledgementData()
		{
			InitializeComponent();
		}
		
		public ViewAcknowledgementData(string sourceLocation, string creationLocalTime, string fileDigest)
		{
			InitializeComponent();
			
			this.textBoxSourceLocation.Text = sourceLocation;
			this.textBoxCreationTime.Text = creationLocalTime;
			this.textBoxFileDigest.Text = fileDigest;
			this.Icon = Properties.Resources.eszigno3;
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Releases the designer container when disposing explicitly, while the base class disposes
		/// the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewAcknowledgementData));
			this.labelSourceLocation = new System.Windows.Forms.Label();
			this.textBoxSourceLocation = new System.Windows.Forms.TextBox();
			this.labelCreationTime = new System.Windows.Forms.Label();
			this.labelFileDigest = new System.Windows.Forms.Label();
			this.textBoxCreationTime = new System.Windows.Forms.TextBox();
			this.textBoxFileDigest = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelSourceLocation
			// 
			resources.ApplyResources(this.labelSourceLocation, "labelSourceLocation");
			this.labelSourceLocation.Name = "labelSourceLocation";
			// 
			// textBoxSourceLocation
			// 
			this.textBoxSourceLocation.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.textBoxSourceLocation, "textBoxSourceLocation");
			this.textBoxSourceLocation.Name = "textBoxSourceLocation";
			this.textBoxSourceLocation.ReadOnly = true;
			// 
			// labelCreationTime
			// 
			resources.ApplyResources(this.labelCreationTime, "labelCreationTime");
			this.labelCreationTime.Name = "labelCreationTime";
			// 
			// labelFileDigest
			// 
			resources.ApplyResources(this.labelFileDigest, "labelFileDigest");
			this.labelFileDigest.Name = "labelFileDigest";
			// 
			// textBoxCreationTime
			// 
			this.textBoxCreationTime.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.textBoxCreationTime, "textBoxCreationTime");
			this.textBoxCreationTime.Name = "textBoxCreationTime";
			this.textBoxCreationTime.ReadOnly = true;
			// 
			// textBoxFileDigest
			// 
			this.textBoxFileDigest.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.textBoxFileDigest, "textBoxFileDigest");
			this.textBoxFileDigest.Name = "textBoxFileDigest";
			this.textBoxFileDigest.ReadOnly = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ViewAcknowledgementData
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxFileDigest);
			this.Controls.Add(this.textBoxCreationTime);
			this.Controls.Add(this.labelFileDigest);
			this.Controls.Add(this.labelCreationTime);
			this.Controls.Add(this.textBoxSourceLocation);
			this.Controls.Add(this.labelSourceLocation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewAcknowledgementData";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		#region EventHandling
		
		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}

/*
 * A fixed-size dialog with a label, a borderless rich text box and two buttons, whose texts and
 * layout all come from the form's resources. Next closes it with DialogResult.OK and Cancel with
 * DialogResult.Cancel, so the caller decides what to do from the ShowDialog result.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.eSzigno.Client.Shared.Properties;

namespace Dalbetec.eSzigno.Client
{
	/// <summary>
	/// Summary description for CertRenewDialog.
	/// </summary>
	public class CertRenewDialog : System.Windows.Forms.Form
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button CertRenewNext;
		private System.Windows.Forms.Button CertRenewCancel;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Label CertRenewLabel;

		public CertRenewDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not when the finalizer
			// runs.
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertRenewDialog));
			this.CertRenewNext = new System.Windows.Forms.Button();
			this.CertRenewCancel = new System.Windows.Forms.Button();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.CertRenewLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// CertRenewNext
			// 
			resources.ApplyResources(this.CertRenewNext, "CertRenewNext");
			this.CertRenewNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CertRenewNext.Name = "CertRenewNext";
			this.CertRenewNext.UseVisualStyleBackColor = true;
			// 
			// CertRenewCancel
			// 
			resources.ApplyResources(this.CertRenewCancel, "CertRenewCancel");
			this.CertRenewCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CertRenewCancel.Name = "CertRenewCancel";
			this.CertRenewCancel.UseVisualStyleBackColor = true;
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = System.Drawing.SystemColors.MenuBar;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.Name = "richTextBox1";
			// 
			// CertRenewLabel
			// 
			resources.ApplyResources(this.CertRenewLabel, "CertRenewLabel");
			this.CertRenewLabel.Name = "CertRenewLabel";
			// 
			// CertRenewDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.CertRenewLabel);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.CertRenewCancel);
			this.Controls.Add(this.CertRenewNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CertRenewDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

/*
 * Shows a licence in a dialog: InitializeComponent builds an OK button and a rich text box and
 * hooks Load, whose handler fills the box from an RTF file next to the executable, chosen by UI
 * culture. OK is the accept button, so Enter also closes with DialogResult.OK.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client
{
	public class LicenceDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.RichTextBox rtbLicence;

		public LicenceDialog()
		{
			InitializeComponent();
		}

		private void LicenceDialog_Load(object sender, EventArgs e)
		{
			string filepath;
			// Only an exact "en-US" match gets English; any other culture, such as "en-GB", gets
			// the Hungarian file.
			if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "en-US")
			{
				filepath = Path.Combine(Path.Combine(Folders.ExecutableDirectory.FullName, "en-US"),
				"license_ENG.rtf");
				this.rtbLicence.LoadFile(filepath, RichTextBoxStreamType.RichText);
			}
			else
			{
				filepath = Path.Combine(Path.Combine(Folders.ExecutableDirectory.FullName, "hu-HU"),
				"license_HUN.rtf");
				this.rtbLicence.LoadFile(filepath, RichTextBoxStreamType.RichText);
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on explicit disposal, not from the finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceDialog));
			this.btnOk = new System.Windows.Forms.Button();
			this.rtbLicence = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// rtbLicence
			// 
			resources.ApplyResources(this.rtbLicence, "rtbLicence");
			this.rtbLicence.Name = "rtbLicence";
			// 
			// LicenceDialog
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rtbLicence);
			this.Controls.Add(this.btnOk);
			this.Name = "LicenceDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.LicenceDialog_Load);
			this.ResumeLayout(false);

		}
	}
}

/*
 * Modal warning dialog whose Continue button closes it with OK and whose Cancel button closes it
 * with Cancel, so the caller decides by the returned DialogResult. InitializeComponent builds the
 * layout from the form's resources, and the constructor then replaces the picture box image with
 * the shell's stock warning icon, fetched through SHGetStockIconInfo. A beep plays when the dialog
 * first appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dalbetec.eSzigno.Client
{
	public class PDFModificationDetectedDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pbWarning;
		private System.Windows.Forms.Label labelModDetected;
		private System.Windows.Forms.Button buttonContinue;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panel1;

		public PDFModificationDetectedDialog()
		{

			InitializeComponent();

			//
			// A probléma hátterében az áll hogy a System.Drawing nem tudja 
			// kezelni a m.széria figyelmeztetõ ikonját meg egyéb ICO file-ból
			// betöltött és possible több méretû ikonokat. Kénytelenek voltunk
			// visszatérni a Win API-hoz!hivatalos hivatkozás: 

			// http://msdn.microsoft.com/en-us/library/windows/desktop/bb762222%28v=vs.85%29.aspx
			// 
			// C++ példa:  http://www.codeproject.com/Articles/103098/How-to-use-the-Shell-s-Sexy-Windows-Vista-Icons

			// SIID_WARNING 78

			SHSTOCKICONINFO sii = new SHSTOCKICONINFO();

			// The shell function reads cbSize to learn which structure layout it was given, so it
			// must hold the marshalled size before the call.
			sii.cbSize = (UInt32) Marshal.SizeOf(typeof(SHSTOCKICONINFO)); 

			uint SHGSI_ICON = 0x000000100;

			SHGetStockIconInfo(78, SHGSI_ICON, 
			                                ref sii);

			// The icon handle filled in by the call is turned into a bitmap, because the
			// PictureBox shows an Image rather than an icon handle.
			pbWarning.Image = System.Drawing.Icon.FromHandle(sii.hIcon).ToBitmap();
			pbWarning.SizeMode = PictureBoxSizeMode.CenterImage;

		}

		/// <summary>
		/// Wired to Shown in InitializeComponent, so the beep sounds once, when the dialog is first
		/// displayed, and not at construction.
		/// </summary>
		private void PDFModificationDetectedDialog_Shown(object sender, EventArgs e)
		{
			System.Media.SystemSounds.Beep.Play();
		}

		[DllImport("Shell32.dll")]
		static public extern int SHGetStockIconInfo(UInt32 siid, UInt32 uFlags, ref SHSTOCKICONINFO psii);

		/// <summary>
		/// Sequential layout with Unicode strings and an inline 260-character path buffer makes the
		/// struct match the native layout the shell fills in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct SHSTOCKICONINFO {
			public uint cbSize;
			public IntPtr hIcon;
			public int iSysIconIndex;
			public int iIcon;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=260)]
			public string szPath;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit Dispose, not from the finalizer path.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFModificationDetectedDialog));
			this.pbWarning = new System.Windows.Forms.PictureBox();
			this.labelModDetected = new System.Windows.Forms.Label();
			this.buttonContinue = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pbWarning)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbWarning
			// 
			resources.ApplyResources(this.pbWarning, "pbWarning");
			this.pbWarning.BackColor = System.Drawing.SystemColors.Window;
			this.pbWarning.Name = "pbWarning";
			this.pbWarning.TabStop = false;
			// 
			// labelModDetected
			// 
			resources.ApplyResources(this.labelModDetected, "labelModDetected");
			this.labelModDetected.BackColor = System.Drawing.SystemColors.Window;
			this.labelModDetected.Name = "labelModDetected";
			// 
			// buttonContinue
			// 
			resources.ApplyResources(this.buttonContinue, "buttonContinue");
			this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonContinue.Name = "buttonContinue";
			this.buttonContinue.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.Controls.Add(this.labelModDetected);
			this.panel1.Controls.Add(this.pbWarning);
			this.panel1.Name = "panel1";
			// 
			// PDFModificationDetectedDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonContinue);
			this.Controls.Add(this.panel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PDFModificationDetectedDialog";
			this.Shown += new System.EventHandler(this.PDFModificationDetectedDialog_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pbWarning)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

	}

}

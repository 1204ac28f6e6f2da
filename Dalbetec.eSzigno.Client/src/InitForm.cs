/*
 * Shows a borderless splash dialog while a background worker creates and configures a signing
 * session, then hands that session, or the worker's error, back to the caller. ShowInitForm runs
 * the form modally. The Load handler starts the worker, and progress posts update the status
 * label. The completed handler stores the result or error and closes the form, which returns
 * control to ShowInitForm. The schema loader has to be assigned before the dialog is shown,
 * because the worker calls it for Hungarian.
 */
using log4net;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Localization;
using Dalbetec.XSign4Net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client
{
	/// <summary>
	/// Splash screen that builds the signing session on a worker and closes itself once the worker
	/// finishes, whether it succeeds or fails.
	/// </summary>
	public class InitForm : Form
	{
		/// <summary>
		/// Takes an object argument (Load passes null), reports ProgressChangedArgsEx and yields
		/// the XSignSession.
		/// </summary>
		private AsyncWorker<object, ProgressChangedArgsEx, XSignSession> mWorker;

		private Exception mError;

		private XSignSession mXSignSession;

		private LocalizedString mLoc;

		private IContainer components;

		private PictureBox pictureBox1;

		private Label lblStatus;

		private Panel panel1;

		private Label versionLabel;

		/// <summary>
		/// Assigned by ShowInitForm before ShowDialog; the worker dereferences it only when the
		/// language is HUN.
		/// </summary>
		private SchemaLoader SchemaManager
		{
			get;
			set;
		}

		public Exception Error => mError;

		public XSignSession XSignSession => mXSignSession;

		public static XSignSession ShowInitForm(IWin32Window owner, SchemaLoader schemaManager)
		{
			using (InitForm initForm = new InitForm())
			{
				initForm.SchemaManager = schemaManager;
				initForm.ShowDialog(owner);
				// The worker's exception is raised here on the caller's side, so a successful
				// return always carries the session.
				if (initForm.Error != null)
				{
					throw initForm.Error;
				}
				return initForm.mXSignSession;
			}
		}

		public InitForm()
		{
			InitializeComponent();
			mLoc = LocalizedString.Instance;
			// Replaces the Transparent back colour set by the designer.
			versionLabel.BackColor = Color.FromArgb(252, 191, 0);
			versionLabel.Text = "e-Szignó v" + AboutDialog.AssemblyVersion.ToString();
			mWorker = new AsyncWorker<object, ProgressChangedArgsEx, XSignSession>((object o, IAsyncOperation<ProgressChangedArgsEx> asyncOperation) => {
				// Read once, so the locale and the schema decision always agree.
				Language language = LanguageManager.CurrentLanguage;
				// Both status posts pass 0 as the progress value, so only the message text changes
				// in the label.
				asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(mLoc.xsign_init, 0, ProgressLength.Known));
				XSignSession result = Program.CreateXSignSession();
				new InitializationSettings();
				result.SetListPSD2Information(listInformation: true);
				// HUN maps to XS_HUN and ENG to XS_ENG; any other language falls back to
				// XS_DEFAULT.
				switch (language)
				{
				case Language.HUN:
					result.SetLocale(Locale.XS_HUN);
					break;
				case Language.ENG:
					result.SetLocale(Locale.XS_ENG);
					break;
				default:
					result.SetLocale(Locale.XS_DEFAULT);
					break;
				}
				// Keeps the splash open for at least 1.5 s beyond the session setup.
				Thread.Sleep(1500);
				asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(mLoc.xsign_init_completed, 0, ProgressLength.Known));
				if (language == Language.HUN)
				{
					// Only Hungarian users get schemas loaded; other languages return the session
					// without them.
					SchemaManager.LoadSchemas(Folders.SchemaDirectory, asyncOperation);
				}
				return result;
			});
			mWorker.CompletedEvent += mWorker_CompletedEvent;
			mWorker.ProgressChangedEvent += mWorker_ProgressChangedEvent;
		}

		private void InitForm_Load(object sender, EventArgs e)
		{
			try
			{
				mWorker.WorkAsynch(null);
				// Clears the designer's placeholder text "label1".
				lblStatus.Text = "";
				mXSignSession = null;
			}
			catch (Exception error)
			{
				// If the worker cannot even start, the error takes the same route out as a worker
				// failure.
				mError = error;
				Close();
			}
		}

		private void mWorker_ProgressChangedEvent(AsyncWorker<object, ProgressChangedArgsEx, XSignSession> sender, ProgressChangedArgsEx progressChangedEventArgs)
		{
			lblStatus.Text = progressChangedEventArgs.StatusMessage;
		}

		private void mWorker_CompletedEvent(AsyncWorker<object, ProgressChangedArgsEx, XSignSession> sender, AsyncWorkResult<XSignSession> completedEventArgs)
		{
			// On failure the session stays null and the error is kept for ShowInitForm to rethrow.
			mError = completedEventArgs.Error;
			if (mError == null)
			{
				mXSignSession = completedEventArgs.Result;
			}
			else
			{
				// The message is set on the label just before the form closes, so it is visible
				// only briefly.
				lblStatus.Text = mError.Message;
			}
			// Ends the ShowDialog call in ShowInitForm.
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out a 421x325 client area: a status label docked at the bottom, and the version
		/// label placed over the lower-left corner of the picture.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitForm));
			pictureBox1 = new System.Windows.Forms.PictureBox();
			lblStatus = new System.Windows.Forms.Label();
			panel1 = new System.Windows.Forms.Panel();
			versionLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			pictureBox1.Image = Dalbetec.eSzigno.Client.Properties.Resources.splashloop;
			pictureBox1.Location = new System.Drawing.Point(-1, -1);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(422, 302);
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			lblStatus.Location = new System.Drawing.Point(0, 304);
			lblStatus.Name = "lblStatus";
			lblStatus.Size = new System.Drawing.Size(419, 19);
			lblStatus.TabIndex = 1;
			lblStatus.Text = "label1";
			panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel1.Controls.Add(versionLabel);
			panel1.Controls.Add(pictureBox1);
			panel1.Controls.Add(lblStatus);
			panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(421, 325);
			panel1.TabIndex = 2;
			versionLabel.AutoSize = true;
			versionLabel.BackColor = System.Drawing.Color.Transparent;
			versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
			versionLabel.Location = new System.Drawing.Point(3, 282);
			versionLabel.Name = "versionLabel";
			versionLabel.Size = new System.Drawing.Size(96, 13);
			versionLabel.TabIndex = 2;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.ControlLightLight;
			base.ClientSize = new System.Drawing.Size(421, 325);
			base.Controls.Add(panel1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "InitForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "InitForm";
			base.Load += new System.EventHandler(InitForm_Load);
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			panel1.ResumeLayout(performLayout: false);
			panel1.PerformLayout();
			ResumeLayout(performLayout: false);
		}
	}
}

/*
 * Settings page for PDF signing: it reads stored PAdES and signature-image options into a checkbox
 * and an embedded SignImgSettingsPanel, and writes them back from those controls. LoadSettings
 * must run before SaveSettings, because LoadSettings creates the image panel that saving reads.
 * The general settings panel shares state through its SignatureStandardChanged event. When the
 * XAdES version chosen there is EN 1.0.0, PAdES is forced on and locked; otherwise the value read
 * at load time is restored. Saving checks that the image fits on the page and that a custom image
 * path was given, and reports failures through the cancel flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.XSign4Net;
using PDFSigSettings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public class PDFSignerSettingsPanelBase : UserControl, ISettingsPanel
	{
		private GeneralSettingsPanel mGeneralSettingsPanel;
		/// <summary>
		/// The stored PAdES choice as read by LoadSettings, kept apart from the checkbox so
		/// PadesChanged can restore it after the EN 1.0.0 version has forced the box on.
		/// </summary>
		private bool mPadesBackup;
		private IWin32Window mParent;
		private Dalbetec.eSzigno.Client.LocalizedString mLoc;
		private SignImgSettingsPanel mSignImgSettingsPanel;
		private IContainer components;
		private CheckBox cbPadesEnabled;

		public PDFSignerSettingsPanelBase(GeneralSettingsPanel panel, IWin32Window parent)
		{
			InitializeComponent();
			this.mLoc = Dalbetec.eSzigno.Client.LocalizedString.Instance;

			mGeneralSettingsPanel = panel;
			// Lets a version change on the general page update the PAdES checkbox at once, before
			// anything is saved.
			mGeneralSettingsPanel.SignatureStandardChanged += PadesChanged;

			this.mParent = parent;
		}

		#region ISettingsPanel Members

		public string Title
		{
			get
			{
				return this.mLoc.pdf_settings;
			}
		}

		public int ImageIndex
		{
			get { return 10; }
		}

		public System.Windows.Forms.Control ThisControl
		{
			get { return this; }
		}

		public void LoadSettings()
		{
			using (var settings = new PdfSigningDataSettings(false))
			{
				PDFSigSettings.Settings defaultSettings = new PDFSigSettings.Settings();
				// The backup takes the stored value before the version check below can override
				// the checkbox.
				cbPadesEnabled.Checked = mPadesBackup = settings.PAdESEnabled;

                using (var generalSettings = new GeneralSettings(false))
				{
					// Enum.Parse throws if the stored language name matches no member of Language.
					defaultSettings.Language = (Dalbetec.Localization.Language)Enum.Parse(typeof(Dalbetec.Localization.Language), generalSettings.Language);
					// Applies the same rule as PadesChanged, but to the stored general settings at
					// load time.
					if (generalSettings.XAdESVersion == XAdESVersion.XS_XADES_VERSION_EN_1_0_0)
					{
						cbPadesEnabled.Checked = true;
						cbPadesEnabled.Enabled = false;
					}
				}

				defaultSettings.VisibleSig = settings.SignImgVisible;
				defaultSettings.SignImgAutoposDefault = settings.SignImgAutoposDefault;
				defaultSettings.SigImgSource = settings.SigImgSource;
				defaultSettings.SigCapMode = settings.SigCapMode;
				defaultSettings.SignImgPageNum = settings.SignImgPageNum;
				defaultSettings.ImgAlign = settings.SignImgAlign;
				// Convert.ToUInt16 rounds the stored value to the nearest integer and throws
				// OverflowException if it is negative or above 65535; the same holds for the three
				// conversions below.
				defaultSettings.SignImgDistanceX = Convert.ToUInt16(settings.SignImgDistanceX);
				defaultSettings.SignImgDistanceY = Convert.ToUInt16(settings.SignImgDistanceY);
				defaultSettings.ImgSizeMode = settings.SigImgSizeMode;
				defaultSettings.SignImgWidth = Convert.ToUInt16(settings.SignImgWidth);
				defaultSettings.SignImgHeight = Convert.ToUInt16(settings.SignImgHeight);
				defaultSettings.SignImgTitle = settings.SignImgTitle;
				defaultSettings.ImgFilePath = settings.SignImgPath;
				// A new panel is created and added on every call; SaveSettings reads all image
				// values from it.
				mSignImgSettingsPanel = new SignImgSettingsPanel(defaultSettings, ClientRegistration.Instance.ClientIsRegistered);

				mSignImgSettingsPanel.Dock = DockStyle.Left;
				this.Controls.Add(mSignImgSettingsPanel);
				// SendToBack moves the panel to the back of the z-order, so WinForms docks it
				// first and it claims the left edge before the other controls are laid out.
				mSignImgSettingsPanel.SendToBack();
			}
		}

		public Control SaveSettings(ref bool cancel)
		{
			using (var settings = new PdfSigningDataSettings(true))
			{
				settings.PAdESEnabled = cbPadesEnabled.Checked;
				settings.SignImgVisible = mSignImgSettingsPanel.VisibleSignature;
				settings.SignImgAutoposDefault = mSignImgSettingsPanel.AutoPosition;
				settings.SigImgSource = mSignImgSettingsPanel.SigImgSource;
				settings.SigCapMode = mSignImgSettingsPanel.SigCapMode;
				settings.SignImgPageNum = mSignImgSettingsPanel.SigPageNum;
				settings.SignImgAlign = mSignImgSettingsPanel.ImgAlign;

				// With automatic positioning, offsets and size are stored as zero and the page-fit
				// check is skipped.
				if (settings.SignImgAutoposDefault)
				{
					settings.SignImgDistanceX = settings.SignImgDistanceY = 0.0f;
					settings.SignImgWidth = settings.SignImgHeight = 0.0f;
				}
				else
				{
					settings.SignImgDistanceX = mSignImgSettingsPanel.SignImgDistanceX;
					settings.SignImgDistanceY = mSignImgSettingsPanel.SignImgDistanceY;
					settings.SignImgWidth = mSignImgSettingsPanel.SignImgWidth;
					settings.SignImgHeight = mSignImgSettingsPanel.SignImgHeight;
					mSignImgSettingsPanel.LoadOriginalImage(); //The original img has to be loaded, before we can size it correctly
					if (mSignImgSettingsPanel.SigImg != null)
					{
						//Check the image position
						Single height;
						Single width;
						// The ratio constant cancels out in the width and height formulas below,
						// so only the image's aspect ratio affects the result.
						Single presumedImgWidth = (Single)(mSignImgSettingsPanel.SigImg.Width / SignImgSettingsPanel.MAGIC_RATIO);
						Single presumedImgHeight = (Single)(mSignImgSettingsPanel.SigImg.Height / SignImgSettingsPanel.MAGIC_RATIO);
						// Only the chosen dimension comes from the percentage; the other follows
						// the aspect ratio. Example: an image 200 by 100 with width 50 gives a
						// width of half the paper width and a height of a quarter of the paper
						// width.
						if (mSignImgSettingsPanel.ImgSizeMode == SignImgSizeMode.width)
						{
							width = SignImgSettingsPanel.PAPER_WIDTH * (settings.SignImgWidth / 100);
							height = presumedImgHeight * (width / presumedImgWidth);
						}
						else
						{
							height = SignImgSettingsPanel.PAPER_HEIGHT * (settings.SignImgHeight / 100);
							width = presumedImgWidth * (height / presumedImgHeight);
						}

						// Distances are page percentages too, so DistanceY 80 puts the image's top
						// edge at 80% of the paper height, leaving 20% for its height.
						Single positionX = SignImgSettingsPanel.PAPER_WIDTH * settings.SignImgDistanceX / 100;
						Single positionY = SignImgSettingsPanel.PAPER_HEIGHT * settings.SignImgDistanceY / 100;
						// Only the bottom and right edges are checked, since positions and sizes
						// here are never negative percentages of the page.
						if ((positionY + height > SignImgSettingsPanel.PAPER_HEIGHT) || (positionX + width > SignImgSettingsPanel.PAPER_WIDTH))
						{
							MessageBox.Show(this, mLoc.bad_img_position, this.mLoc.settings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							// The values assigned above have already been set on settings; only
							// the cancel flag signals the problem.
							cancel = true;
						}
					}
				}
				settings.SigImgSizeMode = mSignImgSettingsPanel.ImgSizeMode;
				settings.SignImgTitle = mSignImgSettingsPanel.TitleText;
				// A path is kept only when it names an existing file; otherwise an empty string is
				// stored.
				settings.SignImgPath = (!String.IsNullOrEmpty(mSignImgSettingsPanel.ImgFilePath) && File.Exists(mSignImgSettingsPanel.ImgFilePath)) ? mSignImgSettingsPanel.ImgFilePath : "";
				// With the default image source, any path given in the panel is cleared.
				if ((settings.SigImgSource == SigImgSource.DEFAULT) && !String.IsNullOrEmpty(mSignImgSettingsPanel.ImgFilePath))
				{
					settings.SignImgPath = "";
				}
				// This tests only that a path was entered, not that the file exists; a missing
				// file was already stored as empty above.
				if ((settings.SigImgSource == SigImgSource.imagefile) && String.IsNullOrEmpty(mSignImgSettingsPanel.ImgFilePath))
				{
					MessageBox.Show(this, mLoc.empty_pdf_custom_imgpath, mLoc.settings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					cancel = true;
				}
			}
			// Always returns null; failures are reported only through cancel.
			return null;
		}

		public void PadesChanged(object sender, EventArgs e)
		{
			// Reads the version from the general panel's live selection, not from stored settings.
			if (mGeneralSettingsPanel.XAdESVersion == XAdESVersion.XS_XADES_VERSION_EN_1_0_0)
			{
				cbPadesEnabled.Checked = true;
				cbPadesEnabled.Enabled = false;
			}
			else
			{
				// Restores the value read by LoadSettings, so a toggle made before the box was
				// locked is not kept.
				cbPadesEnabled.Checked = mPadesBackup;
				cbPadesEnabled.Enabled = true;
			}
		}

		#endregion

		#region Component Designer generated code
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
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFSignerSettingsPanelBase));
			this.cbPadesEnabled = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cbPadesEnabled
			// 
			resources.ApplyResources(this.cbPadesEnabled, "cbPadesEnabled");
			this.cbPadesEnabled.Checked = true;
			this.cbPadesEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbPadesEnabled.Name = "cbPadesEnabled";
			this.cbPadesEnabled.UseVisualStyleBackColor = true;
			// 
			// PDFSignerSettingsPanelBase
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbPadesEnabled);
			this.Name = "PDFSignerSettingsPanelBase";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

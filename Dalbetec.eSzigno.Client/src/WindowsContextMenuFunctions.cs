/*
 * Signs a PDF or ES3 dossier file chosen from the Windows context menu, without opening the main
 * view. Each public entry point counts a statistic, stores the mobile flag in mIsMobileSign and
 * runs its work through InnerSigningHandler, which turns failures into message boxes. Each path
 * either signs locally inside a LongProcessWithStatus form, or uses two-step mobile signing: step
 * one creates the signature and returns its unsigned hash, and step two applies the returned
 * signed hash. The XSign session is created in the constructor and shared by every call until
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.Localization;
using Dalbetec.Shared;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.PDF;
using System.Security;

namespace Dalbetec.eSzigno.Client
{
	class WindowsContextMenuFunctions : IDisposable
	{

		/// <summary>
		/// Both events are only forwarded to the SignPropertiesDialog during ES3 signing, so
		/// subscribers can supply and store signing properties.
		/// </summary>
		public event EventHandler<SignPropertiesEventArgs> LoadingSignProperties;

		public event EventHandler<SignPropertiesEventArgs> SavingSignProperties;

		private LocalizedString mLoc;
		private XSignSession mSession;
		/// <summary>
		/// Set by each public entry point and read later by the PDF and ES3 signing code, so it
		/// always reflects the most recent call.
		/// </summary>
		private bool mIsMobileSign;

		public WindowsContextMenuFunctions()
		{
			mSession = Program.CreateXSignSession();

			mLoc = LocalizedString.Instance;
			// Only Hungarian and English set a session locale; any other language leaves the
			// session's own default.
			if(LanguageManager.CurrentLanguage == Language.HUN) {
				mSession.SetLocale(Locale.XS_HUN);
			}
			else if(LanguageManager.CurrentLanguage == Language.ENG) {
				mSession.SetLocale(Locale.XS_ENG);
			}
		}

		public void SignPDFWithoutView(String file, bool isMobileSign)
		{
			mIsMobileSign = isMobileSign;

			if(isMobileSign) {
				Statistic.IncrementCounter(Statistic.CounterName.PDF_MobileSignFromWindowsContextMenu);
			}
			else {
				Statistic.IncrementCounter(Statistic.CounterName.PDF_SignFromWindowsContextMenu);
			}

			InnerSigningHandler(file, filePath =>
			{
				SecureString password = new SecureString();

				try {
					// Mindenféle dialógust mellõzve, üres userpass-al próbálkozunk:
					// ha sima doksiról van szó, vagy egy olvasás-védett doksi megy systempass-al,
					// akkor rendben leszünk!
					OpenPdfWithLongProcess(filePath, password);
				}
				catch(BadUserPassException exception) {
					// If the password prompts end without success (the user cancels, or three
					// passwords are wrong), the first exception is rethrown, so
					// InnerSigningHandler shows the bad password message.
					if(!OpenPdfWithPassword(filePath)) {
						throw exception;
					}
				}
			});
		}

		private void OpenPdfWithLongProcess(String file, SecureString password)
		{
			PdfDocument pdf = mSession.OpenPdfDocument(file, password);
			try {
				// If the user does not confirm with Continue, the method returns without signing,
				// and the finally block still disposes the document.
				if(pdf.HasModification()) {
					PDFModificationDetectedDialog dlg = new PDFModificationDetectedDialog();
					if(DialogResult.OK != dlg.ShowDialog()) {
						return;
					}
				}
				pdf.SetPdfSigningData(PdfSigningDataBuilder.Build());

				if(mIsMobileSign) {
					PdfSignature sig = null;
					bool isSigOK = false;
					try {
						TwoStepSigningStepOne fnStepOne = () =>
						{
							// The signature type is set before Sign, and the signing settings are
							// applied again after it, all inside step one, which runs during the
							// mobile protocol.
							mSession.SetSignatureType(new SignatureType(1, default(TypeOfAdES)));
							sig = pdf.Sign(PDFIgnoreModificationCheckError.IGNORE_ALL);
							XSignSessionEx.ApplySigningSettings(mSession);
							return new List<String>{ sig.GetUnsignedHashBase64() };
						};
						TwoStepSigningStepTwo fnStepTwo = hashList =>
						{
							// An empty hash list leaves isSigOK false, so the finally block
							// discards the unfinished signature instead of saving.
							if(hashList.Count() > 0) {
								sig.SetSignedHashBase64(hashList[0]);
								isSigOK = true;
							}
						};
						// The lambda captures this variable, which is assigned to lpForm before
						// ShowLongProcess runs the protocol, so the protocol receives the progress
						// form as its parent.
						Form parentForm = null;
						using(LongProcessWithStatus lpForm = new LongProcessWithStatus(mSession, () =>
							ESignProtocol.CreateMobileSignature(parentForm, mSession, new List<String> { Encoding.Default.GetString(Encoding.UTF8.GetBytes(pdf.Title)) }, fnStepOne, fnStepTwo)
						)) {
							parentForm = lpForm;
							lpForm.ShowLongProcess(null, mLoc.sign);
						}
					}
					finally {
						// The else branch also runs when step one never created a signature, so in
						// that case the file is saved too.
						if(!isSigOK && sig != null) {
							pdf.DeleteLastVersion();
						}
						else {
							pdf.Save(file);
						}
					}
				}
				else {
					// Aláírási lépés. Ha valamilyen hiba történik (pl. a kártya kiakad közben) ez is itt pukkanhat!

					LongProcessWithStatus.Show(null, mLoc.sign, mSession, delegate()
					{
						// Ha alászálltunk, akkor lementünk.
						if(null != pdf.Sign(PDFIgnoreModificationCheckError.IGNORE_ALL)) {
							// The file is written only when Sign returns a signature.
							pdf.Save(file);
						}
					});
				}
			}
			finally {
				// Runs on every exit, including the early return after the modification dialog and
				// any exception.
				if(pdf != null)
				{
					pdf.Dispose();
				}
			}
		}

		/// <summary>
		/// Shows the password dialog up to three times: cancelling stops at once, and each wrong
		/// password shows a message before the next try. It returns true as soon as
		/// OpenPdfWithLongProcess finishes without BadUserPassException; any other exception
		/// propagates. For example, three wrong passwords give three messages and then false.
		/// </summary>
		private bool OpenPdfWithPassword(String file)
		{
			// Most itt, ha nem e-Szignós doksit akarunk aláírni, akkor hacsak nem pdf akkor opereszunk egy userpass dialogot, és okéz.

			const int maxWrongPassAttempt = 3;

			for(int i = 0; i < maxWrongPassAttempt; i++) {
				using(EncryptedFileDialog dialog = new EncryptedFileDialog()) {
					// Application.OpenForms returns null when no form named MainForm is open, and
					// the dialog then has no owner.
					if(dialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK) {
						try {
							OpenPdfWithLongProcess(file, dialog.Password);
							return true;
						}
						catch(BadUserPassException) {
							MessageBox.Show(Application.OpenForms["MainForm"], mLoc.bad_pass_msg, mLoc.bad_pass, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
					else {
						break;
					}
				}
			}

			return false;
		}

		public void SignES3WithoutView(String file, bool isMobileSign)
		{
			mIsMobileSign = isMobileSign;

			if(isMobileSign) {
				Statistic.IncrementCounter(Statistic.CounterName.ES3_MobileSignFromWindowsContextMenu);
			}
			else {
				Statistic.IncrementCounter(Statistic.CounterName.ES3_SignFromWindowsContextMenu);
			}

			InnerSigningHandler(file, filePath =>
			{
				ES3Dossier dossier = mSession.OpenDossier(filePath);
				try {
					SignProperties signProperties;
					SignatureComment signatureComment;
					using(SignPropertiesDialog dialog = new SignPropertiesDialog()) {
						dialog.LoadingSignProperties += LoadingSignProperties;
						dialog.SavingSignProperties += SavingSignProperties;

						dialog.CommentEnabled = true;

						if(IsAck(dossier)) {
							var ver = new AdvancedSettings(false).AcknowledgementVersion;
							// The comment field is turned off only for acknowledgement dossiers
							// when the configured acknowledgement version is 2.
							dialog.CommentEnabled = ver == AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2 ? false : true;
						}

						dialog.mCenterScreenAndShowInTaskbar = true;

						bool isCancel;
						dialog.GetSignProperties(out signProperties, out signatureComment, out isCancel);
						// On cancel nothing is signed, and the outer finally block still disposes
						// the dossier.
						if(isCancel) {
							return;
						}
					}

					if(mIsMobileSign) {
						ISignature sig = null;
						bool isSigOK = false;
						try {
							TwoStepSigningStepOne fnStepOne = () =>
							{
								mSession.SetSignatureType(new SignatureType(1, default(TypeOfAdES)));
								sig = dossier.Sign(signProperties, signatureComment);
								XSignSessionEx.ApplySigningSettings(mSession);
								return new List<String> { sig.GetUnsignedHashBase64() };
							};
							TwoStepSigningStepTwo fnStepTwo = hashList =>
							{
								if(hashList.Count() > 0) {
									sig.SetSignedHashBase64(hashList[0]);
									isSigOK = true;
								}
							};
							Form parentForm = null;
							using(LongProcessWithStatus lpForm =
								new LongProcessWithStatus(mSession, () => ESignProtocol.CreateMobileSignature(parentForm, mSession, new List<String> { Encoding.Default.GetString(Encoding.UTF8.GetBytes(dossier.Title)) }, fnStepOne, fnStepTwo))) {
								parentForm = lpForm;
								lpForm.ShowLongProcess(null, mLoc.sign);
							}
						}
						finally {
							if(!isSigOK && sig != null) {
								// Unlike the PDF path, which drops the last version, a failed
								// mobile ES3 signing removes only the signature object.
								sig.Delete();
							}
							else {
								dossier.Save(file);
							}
						}
					}
					else {
						using(LongProcessWithStatus lpForm = new LongProcessWithStatus(mSession, delegate()
						{
							if(null != dossier.Sign(signProperties, signatureComment)) {
								dossier.Save(file);
							}
						})) {
							// The role-certificate callbacks are built with this form and
							// registered on the session before ShowLongProcess, because Sign may
							// call them while the process runs.
							RoleCertDefaultCallbacks roleCertCallbacks = new RoleCertDefaultCallbacks(lpForm, mSession);
							mSession.SetRoleCertCallbacksEx(roleCertCallbacks.SelectRoleCallback, roleCertCallbacks.StoreUpdatedDataEx, roleCertCallbacks.HandleRoleCertError, roleCertCallbacks.ClearCache);
							lpForm.mXSignSession = mSession;
							lpForm.ShowLongProcess(null, mLoc.sign, roleCertCallbacks);
						}
					}
				}
				finally {
					if(dossier != null) {
						dossier.Dispose();
					}
				}
			});
		}

		/// <summary>
		/// Catches every Exception-derived error thrown by userMethod. An unregistered certificate
		/// gets a registration message, or the exception text if the client is registered; a bad
		/// password gets its own message; any other error goes to ExceptionHandler together with
		/// the file path.
		/// </summary>
		private void InnerSigningHandler(String file, Action<String> userMethod)
		{
			try {
				userMethod(file);
			}
			catch(CertNotRegisteredException exception) {
				if(!ClientRegistration.Instance.ClientIsRegistered) {
					MessageBox.Show(mLoc.cert_not_registered, mLoc.sign, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else {
					MessageBox.Show(exception.Message, mLoc.sign, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch(BadUserPassException) {
				MessageBox.Show(Application.OpenForms["MainForm"], mLoc.ResourceManager.GetString("bad_user_pass"), mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception exception) {
				ExceptionHandler.HandleException(exception: exception, file: file);
			}
		}

		// ack e a dossier
		private bool IsAck(ES3Dossier dossier)
		{
			// A dossier without a category is treated as not an acknowledgement, without reading
			// IsAcknowledgement.
			if(dossier == null || dossier.Category == null) {
				return false;
			}

			return dossier.IsAcknowledgement;
		}

		// IDisposable

		public void Dispose()
		{
			// Releases the session created in the constructor, so no signing method may be called
			// afterwards.
			mSession.Dispose();
		}

	}

}

/*
 * Exposes an XAdES signature with extra values, each read from a fresh XS_GetInformation call
 * whenever a property is read. GetInfo extends the base class's label/value list with two
 * localized entries: the safe-view flag and the signer application.
 */
using System;
using System.Collections.Generic;
using Dalbetec.Localization;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.XAdES;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.ES3
{
	public class ES3Signature : XAdESSignature
	{
		/// <summary>
		/// Value of the signature Signer Application of XSignInfo properties.
		/// </summary>
		public String SignerApplication
		{
			get { return XS_GetInformation().SignerApplication; }
		}

		public Boolean IsDocumentSafeViewed
		{
			get { return XS_GetInformation().IsDocumentSafeViewed; }
		}

		public Boolean IsDocumentSignedByAServer
		{
			get { return XS_GetInformation().IsDocumentSignedByAServer; }
		}
		
		internal ES3Signature(UInt32 signatureHandle, XSignSession session) : base(signatureHandle, session)
		{
		}
			
		public override List<KeyValuePair<string, string>> GetInfo(XSignSession session)
		{
			
			List<KeyValuePair<string, String>> info = base.GetInfo(session);
			// The safe-view flag is shown as one of two localized texts rather than as true or
			// false. IsDocumentSignedByAServer is not added to this list.
			info.Add(new KeyValuePair<string, string>(LocalizedString.Instance.safe_display, IsDocumentSafeViewed ? LocalizedString.Instance.built_in_viewer : LocalizedString.Instance.no_built_in_viewer));
			info.Add(new KeyValuePair<string, string>(LocalizedString.Instance.signer_application, SignerApplication));
			return info;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Security;
using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.Localization;
namespace Dalbetec.XSign4Net.ES3
{
	public class ES3Document : XSignDocument
	{
		internal ES3Document(uint documentHandle, XSignSession session) : base(documentHandle, session)
		{
		}

		public byte TransformationCount
		{
			get
			{
				// The engine reports the count as text; Convert.ToByte throws OverflowException
				// above 255 and FormatException for non-numeric text.
				return Convert.ToByte(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRFLIST_COUNT));
			}
		}

		public string GetTransformationAlgorithm(UInt32 index)
		{
			return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRF_ALGORITHM, index);
		}
		
		public string GetTransformationParam(UInt32 index)
		{
			return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TRF_XPATH_PARAM, index);
		}

		/// <summary>
		/// The password the client decrypted the document with, kept so that an edited copy is
		/// encrypted again with it; empty for a document that was not password encrypted.
		/// </summary>
		public SecureString DecryptionPassword { get; set; } = new SecureString();

		/// <summary>
		/// The recipients the client found the document encrypted for, kept for the same reason.
		/// </summary>
		public IList<AttachedCertificate> RecipientCertList { get; set; } = new List<AttachedCertificate>();

		/// <summary>
		/// Like ES3Dossier.CanParseMetadata: set once the client edited the metadata.
		/// </summary>
		public Boolean CanParseMetadata { get; set; }

		/// <summary>
		/// A new dossier of the session holding a copy of this document: its content, title,
		/// transformations and metadata (not its signatures).
		/// </summary>
		public ES3Dossier ExportToNewDossier()
		{
			ES3Dossier dossier = mSession.NewDossier();
			ES3Document copy = dossier.InsertDocument(Content, Title, Extension, Transformations);
			copy.MetaData = MetaData;
			dossier.Title = Title;
			return dossier;
		}
		
	}
}
///EOF

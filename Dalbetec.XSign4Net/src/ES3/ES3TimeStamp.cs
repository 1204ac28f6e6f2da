using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ES3
{
	/// <summary>
	/// A timestamp in an e-dossier: a signature whose type is the timestamp type. Its token is the
	/// timestamp attached to it; its certificate is the TSA's.
	/// </summary>
	public class ES3TimeStamp : XSignObject, ISignatureBase
	{
		[DllImport("xsign.dll", EntryPoint = "XS_ValidateSignature", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private static extern uint XS_ValidateSignature(uint signatureHandle, IntPtr pData);

		internal ES3TimeStamp(uint handle) : base(handle)
		{
		}

		/// <summary>
		/// Validates the timestamp: 0 is OK, 11 incomplete, 10 invalid; other codes throw.
		/// </summary>
		public XSignSignatureValidationResult Validate()
		{
			FunctionResults result = (FunctionResults)XS_ValidateSignature(mHandle, IntPtr.Zero);
			switch (result)
			{
				case FunctionResults.XSR_OK:
					return XSignSignatureValidationResult.OK;
				case FunctionResults.XSR_INCOMPLETE_VALIDATION:
					return XSignSignatureValidationResult.Incomplete;
				case FunctionResults.XSR_CERTIFICATE_INVALID:
					return XSignSignatureValidationResult.Invalid;
				default:
					ErrorCodeParser.ParseResult(result);
					return XSignSignatureValidationResult.Invalid;
			}
		}

		public void Delete()
		{
			XSignObject.Delete(mHandle);
		}

		/// <summary>
		/// The timestamp token attached to this timestamp, or null if the engine gives none.
		/// </summary>
		public AttachedTS GetAttachedTSInformation()
		{
			IList<AttachedTS> timestamps = XSInformationUtils.GetAttachedTimestamps(mHandle);
			return timestamps.Count > 0 ? timestamps[0] : null;
		}

		public byte[] CertificateRawData
		{
			get { return Convert.FromBase64String(XS_GetInformation().CertificateInBase64); }
		}

		public X509Certificate2 GetCertificate()
		{
			return new X509Certificate2(CertificateRawData);
		}

		public IList<X509Certificate2> GetSignerCertificateChain()
		{
			return XSInformationUtils.GetCertificateChain(mHandle);
		}

		public string SignerDN
		{
			get { return new X500DistinguishedName(GetCertificate().SubjectName).Format(false); }
		}

		public DateTime? SigningTime
		{
			get { return CreationDate; }
		}
	}
}

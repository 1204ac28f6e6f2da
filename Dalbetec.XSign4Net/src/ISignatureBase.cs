using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Provides operations on a signature or a document time stamp, which by veritue of being signatures share common functions.
	/// </summary>
	public interface ISignatureBase
	{
		/// <summary>
		/// Executes the signature validation procedure (except for the upgraded enhancements) returning the state of validity as <see cref="XSignSignatureValidationResult"/>.
		/// </summary>
		XSignSignatureValidationResult Validate();

		/// <summary>
		/// Deletes the file system resources of this instance. 
		/// </summary>
		void Delete();

		/// <summary>
		/// Returns the signer certificate.
		/// </summary>
		X509Certificate2 GetCertificate();

		/// <summary>
		/// Returns the raw data of the certificate as <see cref="byte"/> array.
		/// </summary>
		byte[] CertificateRawData { get; }

		/// <summary>
		/// Returns the chain of the signer certificate in alphabetical order.
		/// </summary>
		IList<X509Certificate2> GetSignerCertificateChain();

		/// <summary>
		/// Represents the signer distinguished name.
		/// </summary>
		string SignerDN { get; }

		/// <summary>
		/// Represents the signing time (the time the signature was issued).
		/// </summary>
		DateTime? SigningTime { get; }
	}
}

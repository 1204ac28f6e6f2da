using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Provides operations on a signature, which can be XAdES or CAdES. Instances of this type can only be acquired from instances of <see cref="ISigned"/>
	/// type.
	/// </summary>
	public interface ISignature : ISignatureBase
	{
		/// <summary>
		/// This property represents the title of the dossier (e.g: "Contract 2013/12/12").
		/// </summary>
		string Title { get; }

		/// <summary>
		/// A hash will be coosen from the unsigned hashes and it will be timestamped and added to the list of attached time stamps
		/// </summary>
		/// <param name="session">The sessin used to create the timestamp</param>
		void AddArchiveTimestamp(XSignSession session);

		/// <summary>
		/// Reports the AdES form of the signature; see XSignAdesType for the levels.
		/// </summary>
		XSignAdesType AdesType { get; }

		/// <summary>
		/// Tells whether the signature counts as qualified.
		/// </summary>
		bool Qualified { get; }

		/// <summary>
		/// Creation time
		/// </summary>
		DateTime? CreationDate { get; }

		/// <summary>
		/// Represents the signer certificate's alternate name, if it contains an alternate name, otherwise <see cref="string.Empty"/>.
		/// </summary>
		string SignerAlternativeName { get; }

		/// <summary>
		/// This property represents the signing time that cannot be checked from an authority
		/// </summary>
		DateTime? BeforeSigningTime { get; }

		/// <summary>
		/// This property represents the signing time that can be checked from an authority
		/// </summary>
		DateTime? AfterSigningTime { get; }

		/// <summary>
		/// Certificate chain info (certificate issuers) in alphabetical, space separated DN format, in the order starting with the chain's last element 
		/// </summary>
		string CertificateChainInfo { get; }

		/// <summary>
		/// Returns the signature's unsigned data field as base 64 encoded digest string
		/// </summary>
		/// <returns>base64 encoded digest</returns>
		string GetUnsignedHashBase64();

		/// <summary>
		/// Returns the signature's unsigned data field as byte array
		/// </summary>
		/// <returns>unsigned data field</returns>
		byte[] GetUnsignedHash();

		/// <summary>
		/// Sets the signature's signed data field to the given base 64 encoded value
		/// </summary>
		/// <param name="hashValueb64">base 64 encoded signed data</param>
		void SetSignedHashBase64(string hashValueb64);

		/// <summary>
		/// Sets the signature's signed data field to the given byte array
		/// </summary>
		/// <param name="hashValue">signed data</param>
		void SetSignedHash(byte[] hashValue);

		/// <summary>
		/// Returns a list representing the attached time stamps in the signature.
		/// </summary>
		IList<AttachedTS> GetAttachedTimeStamps();

		/// <summary>
		/// Returns a list representing the attached certificates in the signature.
		/// </summary>
		IList<AttachedCertificate> GetAttachedCertificates();

		/// <summary>
		/// Returns a list representing the attached Certificate Revocation Lists in the signature.
		/// </summary>
		IList<AttachedCRL> GetAttachedCRLs();

		/// <summary>
		/// Returns a list representing the attached Online Certificate Status Protocol responses in the signature.
		/// </summary>
		IList<AttachedOCSP> GetAttachedOCSPs();

		/// <summary>
		/// Returns a list representing the attached attribute certificates in the signature.
		/// </summary>
		IList<AttachedAttributeCert> GetAttachedAttributeCertificates();

		/// <summary>
		/// The source of trust. It is useful especially when the signature is from a smart card.
		/// </summary>
		string SourceOfTrust { get; }
	}
}

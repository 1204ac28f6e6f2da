using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
#pragma warning disable 1591
	/// <summary>
	/// Indicates which regulation policy has to be fullfilled to consider a signature certificate as qaulified
	/// Excepted in #eIDAS policy mandated that the QcSSCD bit needs to be set if the type attribute indicates "e-sign" or "both"
	/// </summary>
	public enum SigRequirementsLevel : uint
	{
		/// <summary>
		/// No additional requirements are found. Only premierly regulation complience is validated.
		/// </summary>
		QCERT_ALL = 0,
		/// <summary>
		/// It is checked if SSCD is present via QcSSCD extension
		/// </summary>
		QCERT_SSCD = 1,
		/// <summary>
		/// QCertificate statement is required
		/// </summary>
		QCERT = 2,
		/// <summary>
		/// No summary is given for this level; its value of 3 is fixed by the engine.
		/// </summary>
		PSD2 = 3
	};

#pragma warning restore 1591
}

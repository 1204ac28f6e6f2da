/*
 * Immutable holder of signature property values: the constructor copies its eight arguments into
 * readonly fields and each property only returns one of them, with no validation or defaults.
 */
namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Jelenleg nem támogatott, elavult.
	/// </summary>
	public class SignProperties
	{
		private readonly string mSignaturePolicy;
		private readonly string mSigPlacePostalCode;
		private readonly string mSigPlaceSettlement;
		private readonly string mSigPlaceProvince;
		private readonly string mSigPlaceCountry;
		private readonly string mSignerRole;
		private readonly string mCommitmentType;
		private readonly SignatureCommentType mCommentType;


		/// <summary>
		/// Arguments are stored as given, so a null string or any comment type value passes
		/// straight through to the matching property.
		/// </summary>
		public SignProperties(string signaturePolicy, string sigPlacePostalCode, string sigPlaceSettlement, string sigPlaceProvince, string sigPlaceCountry, string signerRole, string commitmentType, SignatureCommentType commentType)
		{
			mSignaturePolicy = signaturePolicy;
			mSigPlacePostalCode = sigPlacePostalCode;
			mSigPlaceSettlement = sigPlaceSettlement;
			mSigPlaceProvince = sigPlaceProvince;
			mSigPlaceCountry = sigPlaceCountry;
			mSignerRole = signerRole;
			mCommitmentType = commitmentType;
			mCommentType = commentType;
		}

		public string SignaturePolicy
		{
			get { return mSignaturePolicy; }
		}

		public string SigPlacePostalCode
		{
			get { return mSigPlacePostalCode; }
		}

		public string SigPlaceSettlement
		{
			get { return mSigPlaceSettlement; }
		}

		public string SigPlaceProvince
		{
			get { return mSigPlaceProvince; }
		}

		public string SigPlaceCountry
		{
			get { return mSigPlaceCountry; }
		}

		public string SignerRole
		{
			get { return mSignerRole; }
		}

		public string CommitmentType
		{
			get { return mCommitmentType; }
		}

		public SignatureCommentType CommentType
		{
			get { return mCommentType; }
		}
	}
}

using Dalbetec.XSign4Net.Internal;
using System;
using System.ComponentModel;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// The regulation a certificate complies with.
	/// </summary>
	public enum Regulation
	{
		/// <summary>
		/// No any regulation applies
		/// </summary>
		[Description("Nem felel meg egyik rendeletnek sem")] REGULATION_EUR_NONE = 0,

		/// <summary>
		/// Regulation 1999/93/EC
		/// </summary>
		[Description("1999/93/EC")] REGULATION_EUR_1999 = 1,

		/// <summary>
		/// Regulation 910/2014/EU
		/// </summary>
		[Description("eIDAS / (EU) No 910/2014")] REGULATION_EUR_EIDAS = 2
	};

	/// <summary>
	/// The type of a qualified electronic signature of a person.
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// None of the below
		/// </summary>
		[Description("egyik sem")] QC_TYPE_NONE = 0,

		/// <summary>
		/// Electronic signature
		/// </summary>
		[Description("aláírás")] QC_TYPE_SIGN = 1,

		/// <summary>
		/// Electronic seal
		/// </summary>
		[Description("bélyegző")] QC_TYPE_SEAL = 2,
		
		/// <summary>
		/// Web server certificate 
		/// </summary>
		[Description("webszerver")] QC_TYPE_WEB = 4
	};

	/// <summary>
	/// A statement.
	/// </summary>
	public enum Statement
	{
		/// <summary>
		/// Error reported during statement check
		/// </summary>
		QC_STATEMENT_CRITICAL_FAILURE = -1,

		/// <summary>
		/// No statement found
		/// </summary>
		QC_STATEMENT_NONE = 0,

		/// <summary>
		/// Statement exists but not critical
		/// </summary>
		QC_STATEMENT_PRESENT = 1,

		/// <summary>
		/// Statement exists and critical
		/// </summary>
		QC_STATEMENT_CRITICAL = 2
	};

	/// <summary>
	/// The qualified status of the given certificate.
	/// </summary>
	public enum Qualification
	{
		/// <summary>
		/// The status of the given certificate is neither qualified, nor based on qualified certification
		/// </summary>
		QUALIFICATION_NON_QUALIFIED = 0,

		/// <summary>
		/// The given certificate is qualified according to a given Trusted List entry, and it is based on a qualified certificate.
		/// </summary>
		QUALIFICATION_BASED_ON_QUALIFIED = 1,

		/// <summary>
		/// The given certificate is qualified according to a given Trusted List entry, but it is not based on a qualified certificate.
		/// </summary>
		QUALIFICATION_QUALIFIED = 2,

		/// <summary>
		/// It is not possible to make decision whether a certificate is qualified or not
		/// </summary>
		QUALIFICATION_NOT_DETERMINED = 3
	};

	/// <summary>
	/// The source the qualification is based on.
	/// </summary>
	public enum QualificationBasedOn
	{
		/// <summary>
		/// No source
		/// </summary>
		QC_QSOURCE_NONE = 0,

		/// <summary>
		/// Trusted List
		/// </summary>
		QC_QSOURCE_TSL = 1,

		/// <summary>
		/// The certificate itself
		/// </summary>
		QC_QSOURCE_CERT = 2,

		/// <summary>
		/// The library's own judgement
		/// </summary>
		QC_QSOURCE_DALBETEC = 3
	};

	/// <summary>
	/// Certificate types
	/// </summary>
	public enum TypeOfHolder
	{
		/// <summary>
		/// This type of holder means a signature in a signed document structure.
		/// </summary>
		TYPE_SIG = 0,
		/// <summary>
		/// This type of holder means a time-stamp token in a ETSI-EN containaer such as CMS or XML.
		/// </summary>
		TYPE_TS_TOKEN = 1

	}
}

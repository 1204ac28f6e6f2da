/*
 * Members take implicit values 0 to 3 in declared order, and each has a Description attribute
 * holding a display label.
 */
using Dalbetec.XSign4Net.ASiC;
using Dalbetec.XSign4Net.Internal;
using System.ComponentModel;

namespace Dalbetec.XSign4Net
{
#pragma warning disable 1591

	#region Enums

	/// <summary>
	///  PDF comment type.
	/// </summary>
	public enum SignatureCommentType
	{
		[Description("záradék")]
		CT_CLAUSE, 
		[Description("széljegyzet")]
		CT_GLOSS, 
		[Description("megjegyzés")]
		CT_COMMENT, 
		[Description("vélemény")]
		CT_OPINION
	}

	#endregion // Enums
#pragma warning restore 1591
}

using Dalbetec.XSign4Net.Internal;
using System;
using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.ES3
{
	/// <summary>
	///  Supported transformations to apply to documents.
	/// </summary>
	[Flags]
	public enum Transformations
	{
		/// <summary>
		/// Flags enum: values are powers of two so they can be combined, for example Base64 | Zip
		/// is 3.
		/// </summary>
		None = 0,
		Base64 = 1,
		Zip = 2,
		Encrypt = 4
	}
}

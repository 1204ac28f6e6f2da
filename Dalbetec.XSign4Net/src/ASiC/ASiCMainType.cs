using Dalbetec.Localization;
using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
	/// <summary>
	/// Main type of ASiC Container (Associated signatures/associated signature containers).
	/// </summary>
	public enum ASiCMainType : uint
	{
		/// <summary>
		/// The numeric values are exchanged with the native engine, so existing members must keep
		/// their numbers; zero stands for a container whose main type is not known.
		/// </summary>
		ASIC_MAIN_UNKNOWN = 0, 
		ASIC_S = 1,
		ASIC_E = 2
	}
}

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Enumeration of the localization modes.
	/// </summary>
	public enum Locale
	{
		/// <summary>
		/// Zero selects the library default; the other values select a fixed language.
		/// </summary>
		XS_DEFAULT = 0,
		XS_HUN = 1,
		XS_ENG = 2,
		XS_GER = 3
	}
}

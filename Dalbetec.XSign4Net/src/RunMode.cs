namespace Dalbetec.XSign4Net
{
	/// <summary>
	///  Session mode specification.
	/// </summary>
	public enum RunMode
	{
		/// <summary>
		/// Not used
		/// </summary>
		NOT_SPECIFIED_MODE = 0,
		/// <summary>
		/// For not a server-side use
		/// </summary>
		CLIENT_MODE = 1,
		/// <summary>
		/// For server-side use
		/// </summary>
		SERVER_MODE = 2
	}
}

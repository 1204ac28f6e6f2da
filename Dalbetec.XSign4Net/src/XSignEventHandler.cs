namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Receives messages emitted by the library.
	/// </summary>
	/// <param name="message">The emitted message.</param>
	public delegate void XSignEventHandler(string message);
}

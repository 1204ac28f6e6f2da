using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
	/// <summary>
	/// Container for Signature commitment types
	/// </summary>
	public class CommitmentType
	{
		/// <summary>
		/// Both fields are set only in the constructor, so an instance never changes. Null is kept
		/// as given.
		/// </summary>
		private string mText;
		private string mURL;

		/// <summary>
		/// Ctor
		/// </summary>
		public CommitmentType(string text, string url)
		{
			mText = text;
			mURL = url;
		}
		
		/// <summary>
		/// Commitment type text
		/// </summary>
		public string Text 
		{
			get { return mText; }
		}

		/// <summary>
		/// URL 
		/// </summary>
		public string URL
		{
			get { return mURL; }
		}
	}
}

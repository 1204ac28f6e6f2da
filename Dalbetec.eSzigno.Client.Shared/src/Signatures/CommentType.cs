using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
	public class CommentType
	{
		/// <summary>
		/// Persistence-relevant header (if comment is a file)
		/// </summary>
		public const string ATTACHED_COMMENT = "ATTACHED_COMMENT:";

		// this class cannot be used directly, mCommentType == SignatureCommentType.CT_COMMENT 
		private SignatureCommentType mCommentType = SignatureCommentType.CT_COMMENT;
		// displayed text and persisted value
		private string mText;
		// is it custom text, not a well defined XAdES value
		private bool mCustom;

		// value to store in SignProperties
		public string Value { get; set; }
		// is value a reference to a file (persistence-relevant)
		public bool FileReference { get; set; }


		/// <summary>
		/// Constructor for custom entries. The comment type stays Custom. An empty or null value
		/// falls back to defaultValue, and Value and FileReference are set through the
		/// PersistableValue setter.
		/// </summary>
		public CommentType(string text, string value, string defaultValue)
		{
			mText = text;
			mCustom = true;
			if (System.String.IsNullOrEmpty(value))
			{
				// persisted value is empty, not present in the list
				PersistableValue = defaultValue;
			}
			else
			{
				PersistableValue = value;
			}
		}

		public CommentType(SignatureCommentType commentType, string text, bool custom)
		{
			this.mCommentType = commentType;
			this.mText = text;
			this.mCustom = custom;
			// Built-in entries start with no value and no file reference.
			this.Value = System.String.Empty;
			this.FileReference = false;
		}

		/// <summary>
		/// Read-only
		/// </summary>
		public SignatureCommentType CommentTypeValue
		{
			get
			{
				return this.mCommentType;
			}
		}

		/// <summary>
		/// Read-only
		/// </summary>
		public string Text
		{
			get
			{
				return this.mText;
			}
		}

		/// <summary>
		/// Read-only
		/// </summary>
		public bool Custom
		{
			get
			{
				return this.mCustom;
			}
		}

		/// <summary>
		/// Value to persist and restore.
		/// Can be "ATTACHED_COMMENT:comment.txt" or
		/// a reference to a Cw-comment
		/// </summary>
		public string PersistableValue
		{
			get
			{
				if (FileReference)
				{
					// Produces "ATTACHED_COMMENT: a.txt", with a space after the header.
					return System.String.Format("{0} {1}", ATTACHED_COMMENT, Value);
				}
				return Value;
			}
			set
			{
				if (value.StartsWith(ATTACHED_COMMENT))
				{
					FileReference = true;
					// The +1 skips the space that the getter inserts, so "ATTACHED_COMMENT: a.txt"
					// gives Value "a.txt" and round-trips. A string that is exactly the header
					// throws here.
					Value = value.Substring(ATTACHED_COMMENT.Length + 1);
				}
				else
				{
					FileReference = false;
					Value = value;
				}
			}
		}

	}
}

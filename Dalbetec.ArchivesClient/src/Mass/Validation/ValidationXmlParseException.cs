/*
 * Serializable exception with the standard four constructors and no members of its own. Unlike
 * BadArchivedEFileException, its serialization constructor is public.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.Mass.Validation {
	[Serializable]
	public class ValidationXmlParseException : Exception {
		public ValidationXmlParseException() {
		}

		public ValidationXmlParseException(string message) : base(message) {
		}

		public ValidationXmlParseException(string message, Exception innerException) : base(message, innerException) {
		}

		public ValidationXmlParseException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}

/*
 * Serializable exception that XSign throws when a dossier from the archive does not hold exactly
 * one document, or when the decrypted file's encoding cannot be found or matched to the expected
 * hash.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.Mass.Misc {
	[Serializable]
	public class BadArchivedEFileException : Exception {
		public BadArchivedEFileException() {
		}

		public BadArchivedEFileException(string message) : base(message) {
		}

		public BadArchivedEFileException(string message, Exception innerException) : base(message, innerException) {
		}

		protected BadArchivedEFileException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) {
		}
	}
}

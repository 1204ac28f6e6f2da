/*
 * Adapts an ES3 dossier to IDocumentStream by serializing it on demand and passing its extension
 * through.
 */
using System.IO;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
	public class EDossierDocumentStream : IDocumentStream
	{
		public EDossierDocumentStream(ES3Document eDossierDocument)
		{
			mEDossierDocument = eDossierDocument;
		}

		public Stream CreateStream()
		{
			// Saves anew on each call and returns a memory-backed stream over the bytes.
			return new MemoryStream(mEDossierDocument.Save());
		}

		public string Extension
		{
			get
			{
				return mEDossierDocument.Extension;
			}
		}

		private ES3Document mEDossierDocument;
	}
}

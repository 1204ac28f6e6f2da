/*
 * A document described by its file extension, plus a factory for new streams over it.
 */
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
	public interface IDocumentStream
	{
		string Extension
		{
			get; 
		}
		Stream CreateStream();
	}
}

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// This interface should be implemented by components that represent a document within a document management framework and
	/// want to enable the component to be inserted into a dossier.
	/// </summary>
	public interface ISaveableDocument
	{
		/// <summary>
		/// This property represents the file name extension of the document without an extra dot (e.g: "pdf"), or an extra leading dot (e.g: ".pdf").
		/// </summary>
		string Extension { get; set; }

		/// <summary>
		/// This property represents the title of the document (e.g: "Hello World!").
		/// </summary>
		string Title { get; set; }

		/// <summary>
		/// This property represents the MIME type of the document (e.g: "application/pdf").
		/// </summary>
		string MIMEType { get; }

		/// <summary>
		/// Saves the document to a specified pathof the file system. Implement the method to fit the business logic.
		/// </summary>
		/// <param name="documentPath">Path of the document</param>
		void Save(string documentPath);

		/// <summary>
		/// Gets the bytes of the document. Implement the method to fit the business logic, generating the array with it on demand,
		/// or when it is instantialized, or the document is taken from a source.
		/// </summary>
		byte[] Content { get; }
	}
}

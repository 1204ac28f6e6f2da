/*
 * A read-only view of a container validation report. It gives the title and type, per-document
 * results, frame signature results, signature results for a given XML element, and metadata by
 * name, with HasMetaData telling whether any metadata exists.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
	/// <summary>
	/// A ValidationReport tartalmáról szolgáltat információt
	/// </summary>
	public interface IContainerValidationResult
	{
		string Title
		{
			get;
		}

		string Type
		{
			get;
		}

		List<DocumentValidationResult> GetDocumentValidationResults();

		List<SignatureValidationResult> GetFrameSignatureValidationResults();

		List<SignatureValidationResult> GetSignatureValidationResults(XmlElement xmlElement);
	
		bool HasMetaData();

		string GetMetadata(string name);
	}
}

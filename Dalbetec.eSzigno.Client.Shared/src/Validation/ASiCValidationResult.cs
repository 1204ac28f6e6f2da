/*
 * Wraps the validation report of an ASiC container and exposes its documents and signatures. The
 * constructor parses the report and tries to parse the metadata XML, recording a failure instead
 * of throwing. Document results are built once and then cached. Signature elements are gathered
 * lazily into a dictionary keyed by identifier. Frame signatures are left out of per-document
 * lookups only after GetFrameSignatureValidationResults has run, because that method fills the
 * list that GetSignatureValidationResults filters against.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
	public class ASiCValidationResult : IContainerValidationResult
	{
		/// <summary>
		/// A document with this title is skipped by GetDocumentValidationResults.
		/// </summary>
		private static readonly string ASIC_MANIFEST = "manifest.xml";
		private XmlDocument mXml;
		private XmlElement mXmlElement;
		private bool mHasMeta;
		private XmlDocument mMetaXml;
		private string mTitle;
		/// <summary>
		/// Maps each signature identifier to its signature element. It stays null until LoadSigs
		/// first runs.
		/// </summary>
		private Dictionary<string, XmlElement> mSigCache;
		private List<DocumentValidationResult> mDocsCache;
		/// <summary>
		/// Holds the identifiers of signatures found on every document.
		/// GetFrameSignatureValidationResults refills it, and GetSignatureValidationResults reads
		/// it to hide those signatures from per-document results.
		/// </summary>
		private List<String> mFrameSigs;
		public ASiCValidationResult(string title, string rawXml, string rawMetaXml)
		{
			mXml = new XmlDocument();
			mXml.LoadXml(rawXml);
			mXmlElement = mXml.DocumentElement;
			mMetaXml = new XmlDocument();
			// Any parse error is caught here and only clears mHasMeta. This includes the null
			// metadata string that DossierValidationResult passes.
			try {
				mMetaXml.LoadXml(rawMetaXml);
				mHasMeta = true;
			} catch (Exception) {
				mHasMeta = false;
			}
			mTitle = title;
			mSigCache = null;
			mDocsCache = null;
			mFrameSigs = new List<string>();
		}
		public string Title {
			get {
				return mTitle;
			}
		}
		public string Type {
			get {
				return "asic";
			}
		}
		public List<DocumentValidationResult> GetDocumentValidationResults()
		{
			if (mDocsCache == null)
			{
				mDocsCache = new List<DocumentValidationResult>();
				// The cast assumes that every child node is an element. A text or comment child
				// would fail the cast.
				foreach (XmlElement child in mXmlElement.ChildNodes)
				{
					if (child.Name == "documents")
					{
						foreach (XmlElement doc in child.ChildNodes) {
							// GetAttributeValue throws ValidationXmlParseException for a document
							// that has no title attribute.
							if (DossierValidationResult.GetAttributeValue(doc,"title").Equals(ASIC_MANIFEST)) {
								continue; //Note: ASiC manifest does not belong to the documents
							}
							mDocsCache.Add(new DocumentValidationResult(mXml, doc, this));
						}
					}
				}
			}
			return mDocsCache;
		}
		private void LoadSigs(){
			if (mSigCache == null)
			{
				XmlNodeList nodeList;
				// When the root declares a default namespace, XPath needs a prefix bound to it,
				// because unprefixed names match only elements with no namespace. The query starts
				// at the document root, not at mXmlElement.
				if (mXmlElement.OwnerDocument.DocumentElement.Attributes["xmlns"] != null) {
					string namespaceURI = mXmlElement.OwnerDocument.DocumentElement.Attributes["xmlns"].Value;
					XmlNamespaceManager nsmgr = new XmlNamespaceManager(mXmlElement.OwnerDocument.NameTable);
					nsmgr.AddNamespace("dalbetecns", namespaceURI);
					nodeList = mXmlElement.OwnerDocument.SelectNodes("//dalbetecns:signatures/dalbetecns:signature", nsmgr);
				}else{
					nodeList = mXmlElement.OwnerDocument.SelectNodes("//signatures/signature");
				}
				mSigCache = new Dictionary<string, XmlElement>(nodeList.Count);
				foreach (XmlElement sig in nodeList)
				{
					string identifier = DossierValidationResult.GetAttributeValue(sig, "identifier");
					// Add throws ArgumentException if two signatures share an identifier.
					mSigCache.Add(identifier, sig);
				}
			}
		}
		public List<SignatureValidationResult> GetFrameSignatureValidationResults()
		{
			List<SignatureValidationResult> ret = new List<SignatureValidationResult>();
			LoadSigs();
			// The list is cleared before counting because the loop below calls back into
			// GetSignatureValidationResults. That call must not filter anything while every
			// signature is being counted.
			mFrameSigs.Clear();
			//if all the documents have the signature then it is a framing signature
			Dictionary<string, int> sigIdCountPair = new Dictionary<string, int>();
			// Counts each signature identifier across all documents. For example, with 3
			// documents, a signature on all three reaches 3 and is a frame signature, while one on
			// two documents is not.
			foreach (DocumentValidationResult d in GetDocumentValidationResults()) {
				foreach (SignatureValidationResult sig in d.GetSignatureValidationResults()) {
					String sid = sig.Identifier;
					int currentCount;
					if (sigIdCountPair.TryGetValue(sid, out currentCount)) {
						sigIdCountPair[sid] = currentCount + 1;
					} else {
						sigIdCountPair.Add(sid, 1);
					}
				}
			}
			int numberOfDocuments = GetDocumentValidationResults().Count;
			foreach (KeyValuePair<string, int> p in sigIdCountPair) {
				// With no documents nothing is counted, so the result is empty.
				if (p.Value == numberOfDocuments) {
					mFrameSigs.Add(p.Key);
					// The key is always present, because each counted identifier came from a
					// successful mSigCache lookup.
					ret.Add(new SignatureValidationResult(mSigCache[p.Key]));
				}
			}
			return ret;
		}
		public List<SignatureValidationResult> GetSignatureValidationResults(XmlElement xmlElement)
		{
			List<SignatureValidationResult> ret = new List<SignatureValidationResult>();
			LoadSigs();
			foreach (XmlElement child in xmlElement.ChildNodes)
			{
				if (child.Name == "signature")
				{
					string identifier = DossierValidationResult.GetAttributeValue(child, "identifier");
					XmlElement sigEl;
					// Frame signatures and identifiers missing from the cache are skipped
					// silently.
					if(!mFrameSigs.Contains(identifier) && mSigCache.TryGetValue(identifier, out sigEl))
					{
						ret.Add(new SignatureValidationResult(sigEl));
					}
				}
			}
			return ret;
		}
		public bool HasMetaData()
		{
			return mHasMeta;
		}
		public string GetMetadata(string name)
		{
			if (mHasMeta)
			{
				XmlNodeList nodeList = mMetaXml.GetElementsByTagName(name);
				// Returns the value of the first child node of the first matching element, such as
				// its text. If there is no match, no child, or no parsed metadata, the result is
				// an empty string.
				if (nodeList.Count > 0 && nodeList[0].FirstChild != null)
				{
					return nodeList[0].FirstChild.Value;
				}
			}
			return "";
		}
	}
}

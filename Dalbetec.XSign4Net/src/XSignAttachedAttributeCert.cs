/*
 * Holds the fields of an attached attribute certificate and derives display data from them in the
 * constructor. Each attribute key is parsed as a distinguished name with StringUtils.TokenizeDN,
 * and recognised entries are flattened into NameValuePairs. The issuer DN is parsed the same way
 * to fill Organization. Values set later through the property setters are not re-parsed.
 */
using System;
using Dalbetec.Sdk.Commons;
using System.Collections.Generic;
using System.Linq;

namespace Dalbetec.XSign4Net
{
    public class XSignAttachedAttributeCert
    {
        public uint Version { get; set; }

        public uint DigestedObjectType { get; set; }

        public string DigestAlgorithm { get; set; }

        public string ObjectDigest { get; set; }

        public string IssuerName { get; set; }

        public string SignatureAlgorithm { get; set; }

        public string SignatureValue { get; set; }

        public string SerialNumber { get; set; }

        public string NotBefore { get; set; }

        public string NotAfter { get; set; }

		public List<KeyValuePair<string, List<string>>> Attributes { get; set; }

		// Convenience properties
        public string Title { get; set; }

        public string Organization { get; set; }

        public List<Tuple<string, string, string>> NameValuePairs { get; set; } // Title, Name, Description

        public byte[] IssuerCertificate { get; set; }

        public XSignAttachedAttributeCert(uint pVersion,
										   uint mDigestedObjectType,
										   List<KeyValuePair<string, List<string>>> mAttributes,
										   String mDigestAlgorithm = "",
										   String mObjectDigest = "",
										   String mIssuerName = "",
										   String mSignatureAlgorithm = "",
										   String mSignatureValue = "",
										   String mSerialNumber = "",
										   String mNotBefore = "",
										   String mNotAfter = "")
        {
			Version = pVersion;
			DigestedObjectType = mDigestedObjectType;
			DigestAlgorithm = mDigestAlgorithm;
			ObjectDigest = mObjectDigest;
			IssuerName = mIssuerName;
			SignatureAlgorithm = mSignatureAlgorithm;
			SignatureValue = mSignatureValue;
			SerialNumber = mSerialNumber;
			NotBefore = mNotBefore;
			NotAfter = mNotAfter;
			Attributes = mAttributes;
			// mAttributes must be non-null. The capacity is only a starting size, because one
			// attribute can add up to three tuples.
			NameValuePairs = new List<Tuple<string, string, string>>(mAttributes.Count);
			foreach (var attr in mAttributes)
			{
				// Only the key is parsed; the value lists stay in Attributes and are not read
				// here. Key matching is case-sensitive, and keys keep any space after a comma, so
				// "CN=x, O=y" yields " O", not O.
				var certAttrKeyValues = StringUtils.TokenizeDN(attr.Key);

				if (certAttrKeyValues.ContainsKey("title"))
				{
					// For a key such as title=Notary,CN=X,description=Y this adds (Notary, X, Y).
					// The name prefers commonName over CN, and the name or description is empty
					// when absent.
					var title = certAttrKeyValues["title"];
					var name = "";
					if (certAttrKeyValues.ContainsKey("commonName"))
					{
						name = certAttrKeyValues["commonName"];
					}
					else if (certAttrKeyValues.ContainsKey("CN"))
					{
						name = certAttrKeyValues["CN"];
					}

					var description = "";
					if (certAttrKeyValues.ContainsKey("description"))
					{
						description = certAttrKeyValues["description"];
					}

					NameValuePairs.Add(new Tuple<string, string, string>(title, name, description));

					// Title is set only when the title-bearing attribute is the first one in the
					// list.
					if (mAttributes.IndexOf(attr) == 0)
					{
						Title = title;
					}
				}

				// Serial number and organization entries become extra tuples with fixed labels and
				// an empty description; organization is preferred over O.
				if (certAttrKeyValues.ContainsKey("serialNumber"))
				{
					NameValuePairs.Add(new Tuple<string, string, string>("Azonosító", certAttrKeyValues["serialNumber"], ""));
				}

				if (certAttrKeyValues.ContainsKey("organization"))
				{
					NameValuePairs.Add(new Tuple<string, string, string>("Szervezet", certAttrKeyValues["organization"], ""));
				}else if(certAttrKeyValues.ContainsKey("O"))
				{
					NameValuePairs.Add(new Tuple<string, string, string>("Szervezet", certAttrKeyValues["O"], ""));
				}
			}

			// With the default empty issuer name the split yields no pair, so Organization stays
			// null.
			var issuerKeyValues = StringUtils.TokenizeDN(mIssuerName);
			if (issuerKeyValues.ContainsKey("O"))
			{
				Organization = issuerKeyValues["O"];
			}
		}

    }
}

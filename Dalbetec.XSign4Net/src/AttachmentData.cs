/*
 * Data holders describing what a signature carries or relies on: an archive server, attribute
 * certificates, certificates, CRLs, OCSP responses and timestamps. Most classes take every value
 * in the constructor and expose it through a getter. AttachedAttributeCert differs in two ways.
 * Its properties are settable, and its constructor derives data: it splits each attribute key into
 * distinguished-name components and builds sorted display rows from them. AttachedTS turns its
 * stored DER bytes into an X509Certificate2 only when that certificate is first requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
    /// <summary>
	/// Egy archivumkiszolgaló adatait tartalmazó osztály.
	/// </summary>
	public class ArchiveSettingsData
	{
		/// <summary>
		/// Az archivumkiszolgáló általános beállításait tartlamazó osztály konstruktora.
		/// </summary>
		/// <param name="archiveUrl">Az archivumkiszolgáló címe</param>
		/// <param name="archiveAuthCertContext">Ezzel a tanúsítvánnyal autentikálunk a szolgáltatónál</param>
		public ArchiveSettingsData(string archiveUrl, IntPtr archiveAuthCertContext)
		{
			// The certificate context pointer is stored exactly as given; nothing in this class
			// duplicates or releases it.
			mArchiveUrl = archiveUrl;
			mArchiveAuthCertContext = archiveAuthCertContext;
		}
		
		
		/// Az archivumkiszolgáló URL-je
		public string ArchiveUrl
		{
			get { return mArchiveUrl; }
		}
		
		
		/// <summary>
		/// Az a tanúsítvány, amellyel autentikálunk az archvumba
		/// A felhasználónak kell ezt a tanúsítványt használni a felhasználóazonosításnál is.
		/// </summary>
		public IntPtr ArchiveAuthCertContext
		{
			get { return mArchiveAuthCertContext; }
		}
		
		/// <summary>
		/// Az archivumkiszolgáló URL-je
		/// </summary>
		private readonly string mArchiveUrl;
		
		/// <summary>
		///  Az a tanúsítvány, amellyel autentikálunk az archvumba
		/// A felhasználónak kell ezt a tanúsítványt használni a felhasználóazonosításnál is.
		/// </summary>
		private readonly IntPtr mArchiveAuthCertContext;
	}
	
	
	/// <summary>
	/// Attribútumtanúsítvány adatai.
	/// </summary>
	public class AttachedAttributeCert
	{
		#region "Constructors"

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AttachedAttributeCert(uint pVersion, uint mDigestedObjectType, List<KeyValuePair<string, List<string>>> mAttributes,  string mDigestAlgorithm = "", string mObjectDigest = "", string mIssuerName = "", string mSignatureAlgorithm = "", string mSignatureValue = "", string mSerialNumber = "", string mNotBefore = "", string mNotAfter = "", string mTitle = "", string mStatement = "")
		{
			// The optional strings default to empty, so Title starts empty unless a caller passes
			// one. That empty value is what lets the loop below take Title from the first
			// attribute.
			Version = pVersion;
			DigestedObjectType = mDigestedObjectType;
			DigestAlgorithm		 = mDigestAlgorithm;
			ObjectDigest 		 = mObjectDigest;
			IssuerName 			 = mIssuerName;
			SignatureAlgorithm 	 = mSignatureAlgorithm;
			SignatureValue 		 = mSignatureValue;
			SerialNumber 		 = mSerialNumber;
			NotBefore 			 = mNotBefore;
			NotAfter 			 = mNotAfter;
			Attributes 			 = mAttributes;
			Title 				 = mTitle;
			Statement 			 = mStatement;

			// mAttributes must not be null, since its Count is read here. One attribute can add
			// zero to three rows: a title row, a serialNumber row and an organization row. The
			// capacity is only a starting size.
			List<Tuple<string, string, string, int>> Pairs = new List<Tuple<string, string, string, int>>(mAttributes.Count);
			foreach(KeyValuePair<string, List<string>> attributePair in mAttributes)
			{
				// Every check below reads this dictionary of DN components built from the
				// attribute key. A key with none of the recognised components adds no row.
				Dictionary<string, string> dict = Dalbetec.Sdk.Commons.StringUtils.TokenizeDN(attributePair.Key);
        
				if ( dict.ContainsKey("title") )
				{ 
					string title        = dict["title"];
					string displayName  = title;
					string value        = "";
					string description  = "";
					// These defaults apply when the key lacks the matching component: the title
					// doubles as display name, value and description are empty, and order 0 sorts
					// the row ahead of any positive displayOrder.
					int displayOrder    = 0;
            
					if ( dict.ContainsKey("commonName"))
					{
						value = dict["commonName"];
					}
            
					// A displayName holding the literal text "null" counts as missing. CN is read
					// only on the else branch, and there it overrides commonName. Example:
					// title=x,commonName=A,CN=B gives value B, but adding displayName=D keeps
					// value A.
					if (dict.ContainsKey("displayName") && dict["displayName"] != "null")
					{
						displayName = dict["displayName"];
					}
					else if (dict.ContainsKey("CN"))
					{
						value = dict["CN"];
					}
            
					if (dict.ContainsKey("description"))
					{
						description = dict["description"];
					}
            
					// The titles o and oid force a fixed display label, replacing any displayName
					// taken from the key.
					if (title == "o")
					{
						displayName = "Szervezet";
					}
            
					if (title == "oid")
					{
						displayName = "Azonosító";
					}
            
					// A row whose description mentions personal_data keeps its label and
					// description but gets an empty value.
					if (description.Contains("personal_data"))
					{
						value = "";
					}
            
					// A missing or non-numeric displayOrder leaves the order at 0.
					if (dict.ContainsKey("displayOrder") && Int32.TryParse(dict["displayOrder"], out int tmpDisplayOrder))
					{
						displayOrder = tmpDisplayOrder;
					}

					var tupleToAdd = new Tuple<string, string, string, int>(displayName, value, description, displayOrder);
					Pairs.Add(tupleToAdd);
					
					// Az attribútumtanúsítvány title a Role attribútumban van tárolva
					if(Title.Length == 0 && mAttributes.IndexOf(attributePair) == 0)
					{
						// Title is filled only from the pair at index 0, and only when no title
						// was passed in. IndexOf returns the first pair equal to this one,
						// comparing the key string and the list reference.
						Title = title;
					}
				}
				
				// This check and the organization check run for every attribute, with or without a
				// title component, so one key can yield several rows. Rows added here always get
				// order 0.
				if (dict.ContainsKey("serialNumber"))
				{
					var tupleToAdd = new Tuple<string, string, string, int>("Azonosító", dict["serialNumber"], "", 0);
					Pairs.Add(tupleToAdd);
				}

				// organization takes precedence over O; when both are present, only the
				// organization value becomes a row.
				if (dict.ContainsKey("organization"))
				{
					var tupleToAdd = new Tuple<string, string, string, int>("Szervezet", dict["organization"], "", 0);
					Pairs.Add(tupleToAdd);
				}
				else if (dict.ContainsKey("O"))
				{
					var tupleToAdd = new Tuple<string, string, string, int>("Szervezet", dict["O"], "", 0);
					Pairs.Add(tupleToAdd);
				}
			}
            
			// OrderBy is a stable sort, so rows with equal order keep the order they were added
			// in. Example: rows added as (A, 2), ("Azonosító", 0), (B, 0) come out as "Azonosító",
			// B, A.
			NameValuePairs = Pairs  
				.OrderBy(t => t.Item4)
				.ToList();

			// Organization comes only from the issuer DN's O component and stays null when that is
			// absent. IssuerCertificate is not set anywhere in this constructor.
			Dictionary<string, string> issuerDict = Dalbetec.Sdk.Commons.StringUtils.TokenizeDN(mIssuerName);
			if (issuerDict.ContainsKey("O"))
				Organization = issuerDict["O"];
		}

		#endregion

		#region "Properties"
		/// <summary>
		/// These properties have public setters. Changing Attributes afterwards does not recompute
		/// NameValuePairs, Title or Organization.
		/// </summary>
		public uint                			 Version				{ get; set; }
		public uint                			 DigestedObjectType		{ get; set; }
		public string              			 DigestAlgorithm    	{ get; set; }
		public string              			 ObjectDigest       	{ get; set; }
		public string              			 IssuerName         	{ get; set; }
		public string              			 SignatureAlgorithm 	{ get; set; }
		public string              			 SignatureValue     	{ get; set; }
		public string              			 SerialNumber       	{ get; set; }
		public string              			 NotBefore          	{ get; set; }
		public string              			 NotAfter           	{ get; set; }
		public List<KeyValuePair<string, List<string>>>	Attributes	{ get; set; }
		public string              			 Title              	{ get; set; } 
		public string              			 Organization			{ get; set; } 
		/// <summary>
		/// Each tuple holds display name, value, description and display order, in that order; the
		/// list is already sorted by the fourth item.
		/// </summary>
		public List<Tuple<string, string, string, int>>  NameValuePairs { get; set; }
		public byte[]               IssuerCertificate      	{ get; set; }
		public string              			 Statement			{ get; set; }
        #endregion
	}

	/// <summary>
	/// Tanúsítvány adatai. Lehet csatolmány tanúsítványa, aláíró tanúsítvány.
	/// </summary>
	public class AttachedCertificate
	{
        #region "Constructors"

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AttachedCertificate(string subjectDN, string emailAddress, byte[] certificateInDER)
		{
			// The DER array is stored by reference, and CertificateInDER returns that same array,
			// so a caller's later changes to it show through.
			mSubjectDN = subjectDN;
			mEmailAddress = emailAddress;
			mCertificateInDER = certificateInDER;
		}

	    #endregion

	    #region "Properties"

		public string SubjectDN
		{
			get { return mSubjectDN; }
		}
		
		public string EmailAddress
		{
			get { return mEmailAddress; }
		}
		
		public byte[] CertificateInDER
		{
			get { return mCertificateInDER; }
		}
        #endregion
           

		// members
		private readonly string mSubjectDN;
		private readonly string mEmailAddress;
		private readonly byte[] mCertificateInDER;
	}

	/// <summary>
	/// Tanúsítványvisszavonási lista adatai.
	/// </summary>
	public class AttachedCRL
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AttachedCRL(string issuerDN, byte[] crlInDER)
		{
			// Both values are stored as passed, with no parsing or check of the DER bytes.
			mIssuerDN = issuerDN;
			mCRLInDER = crlInDER;
		}
		
		
		/// <summary>
		/// Kibocsátó.
		/// </summary>
		public string IssuerDN
		{
			get { return mIssuerDN; }
		}
		
		
		/// <summary>
		/// A CRL DER reprezentációja.
		/// </summary>
		public byte[] CRLInDER
		{
			get { return mCRLInDER; }
		}

		// members
		private readonly string mIssuerDN;
		private readonly byte[] mCRLInDER;
	}

	/// <summary>
	/// OCSP-válasz adatai.
	/// </summary>
	public class AttachedOCSP
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AttachedOCSP
			(
				uint version,
				string certificateSubjectCN,
				string producedAt,
				string responderIdentifier,
				string responseStatus,
				string responseType,
				string signature,
				IEnumerable<OCSPSingleResponse> singleResponses,
				IEnumerable<OCSPExtension> extensions,
				byte[] certificateInDER
			)
		{
			// The sequences and the DER array are kept as the references passed in. A deferred
			// IEnumerable is evaluated again each time the property is enumerated.
			mVersion = version;
			mCertificateSubjectCN = certificateSubjectCN;
			mProducedAt = producedAt;
			mResponderIdentifier = responderIdentifier;
			mResponseStatus = responseStatus;
			mResponseType = responseType;
			mSignature = signature;
			mSingleResponses = singleResponses;
			mExtensions = extensions;
			mCertificateInDER = certificateInDER;
		}

		#region "Properties"
		/// <summary>
		/// Verzió.
		/// </summary>
		public uint Version
		{
			get { return mVersion; }
		}
		
		/// <summary>
		/// Kibocsátó tanúsítványának tárgy Common Name mezője.
		/// </summary>
		public string CertificateSubjectCN
		{
			get { return mCertificateSubjectCN; }
		}
		
		/// <summary>
		/// Időbélyeg, mikor az OCSP-kiszolgáló a választ előállította.
		/// </summary>
		public string ProducedAt
		{
			get { return mProducedAt; }
		}
		
		/// <summary>
		/// Az OCSP-kiszolgáló azonosítója.
		/// </summary>
		public string ResponderIdentifier
		{
			get { return mResponderIdentifier; }
		}
		
		/// <summary>
		/// Az OCSP-kérés kiszolgálás minősége.
		/// </summary>
		public string ResponseStatus
		{
			get { return mResponseStatus; }
		}
		
		/// <summary>
		/// A válaszban szereplő státuszinformáció típusa.
		/// </summary>
		public string ResponseType
		{
			get { return mResponseType; }
		}
		
		/// <summary>
		/// Az OCSP-válasz aláírása.
		/// </summary>
		public string Signature
		{
			get { return mSignature; }
		}
		
		/// <summary>
		/// OCSP-singleresponse gyűjtőosztály
		/// </summary>
		public IEnumerable<OCSPSingleResponse> SingleResponses
		{
			get { return mSingleResponses; }
		}

		/// <summary>
		/// OCSP-extensions gyűjtőosztály
		/// </summary>
		public IEnumerable<OCSPExtension> Extensions
		{
			get { return mExtensions; }
		}
		
		/// <summary>
		/// A tanúsítvány DER reprezentációja.
		/// </summary>
		public byte[] CertificateInDER
		{
			get { return mCertificateInDER; }
		}
		
		#endregion
		
		// members
		private readonly uint mVersion;
		private readonly string mCertificateSubjectCN;
		private readonly string mProducedAt;
		private readonly string mResponderIdentifier;
		private readonly string mResponseStatus;
		private readonly string mResponseType;
		private readonly string mSignature;
		private readonly IEnumerable<OCSPSingleResponse> mSingleResponses;
		private readonly IEnumerable<OCSPExtension> mExtensions;
		private readonly byte[] mCertificateInDER;
	}

	/// <summary>
	/// Időbélyeg adatai.
	/// </summary>
	public class AttachedTS
	{
		#region "Constructors"

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AttachedTS
		(
			string timeString,
			string serialNumber,
			uint accuracyS,
			uint accuracyMS,
			uint accuracyUS,
			uint version,
			string hashAlgorithm,
			string itemName,
			string statusText,
			string nonce,
			string policyIdentifier,
			string messageImprint,
			byte[] tsaCertificateInDER,
			bool rfc3161Compliant,
			string signAlgorithm,
			string signKeyDescription,
			string certSignAlgorithm,
			QCResult qcResult
		)
		{
			// All values are stored as passed. The X509Certificate2 is not built here; it is
			// created on the first read of TSACertificate.
			mTimeString = timeString;
			mSerialNumber = serialNumber;
			mAccuracyS = accuracyS;
			mAccuracyMS = accuracyMS;
			mAccuracyUS = accuracyUS;
			mVersion = version;
			mHashAlgorithm = hashAlgorithm;
			mItemName = itemName;
			mStatusText = statusText;
			mNonce = nonce;
			mPolicyIdentifier = policyIdentifier;
			mMessageImprint = messageImprint;
			mTSACertificateInDER = tsaCertificateInDER;
            mTSACertificate = null;
			mRFC3161Compliant = rfc3161Compliant;
			mSignAlgorithm = signAlgorithm;
			mSignKeyDescription = signKeyDescription;
			mCertSignAlgorithm = certSignAlgorithm;
			mQCResult = qcResult;
		}
		#endregion
		
		#region "Properties"
		/// <summary>
		/// Időpont.
		/// </summary>
		public string TimeString
		{
			get { return mTimeString; }
		}
		
		/// <summary>
		/// Sorozatszám.
		/// </summary>
		public string SerialNumber
		{
			get { return mSerialNumber; }
		}
		
		/// <summary>
		/// Precízsió másodpercben.
		/// </summary>
		public uint AccuracyS
		{
			get { return mAccuracyS; }
		}
		
		/// <summary>
		/// Precízsió millisecundumban.
		/// </summary>
		public uint AccuracyMS
		{
			get { return mAccuracyMS; }
		}
		
		/// <summary>
		/// Precízsió mikroszekundumban.
		/// </summary>
		public uint AccuracyUS
		{
			get { return mAccuracyUS; }
		}
		
		/// <summary>
		/// Version.
		/// </summary>
		public uint Version
		{
			get { return mVersion; }
		}
		
		/// <summary>
		/// Kivonatképzési algoritmus.
		/// </summary>
		public string HashAlgorithm
		{
			get { return mHashAlgorithm; }
		}
		
		/// <summary>
		/// Az időbélyegzett adat.
		/// </summary>
		public string ItemName
		{
			get { return mItemName; }
		}
		
		/// <summary>
		/// Státusz szöveges informácó.
		/// </summary>
		public string StatusText
		{
			get { return mStatusText; }
		}
		
		/// <summary>
		/// Nonce.
		/// </summary>
		public string Nonce
		{
			get { return mNonce; }
		}
		
		/// <summary>
		/// Szabálytípus.
		/// </summary>
		public string PolicyIdentifier
		{
			get { return mPolicyIdentifier; }
		}
		
		/// <summary>
		/// Kivonat/üzenetlenutryomat.
		/// </summary>
		public string MessageImprint
		{
			get { return mMessageImprint; }
		}
		
		/// <summary>
		/// Időbélyegző kiszolgáló tanúsítványának DER reprezentációja.
		/// </summary>
		public byte[] TSACertificateInDER
		{
			get { return mTSACertificateInDER; }
		}
        
        /// <summary>
        /// Időbélyegző kiszolgáló tanúsítványa.
        /// </summary>
        public X509Certificate2 TSACertificate
        {
            get
            {
                // The certificate is built once from non-empty DER bytes and then cached. With
                // null or empty bytes the property returns null on every call. Malformed bytes
                // make the X509Certificate2 constructor throw here, on first access, rather than
                // in the AttachedTS constructor.
                if ((mTSACertificate == null) && (mTSACertificateInDER != null) && (mTSACertificateInDER.Length != 0))
                {
                    mTSACertificate = new X509Certificate2(mTSACertificateInDER);
                }
                return mTSACertificate;
            }
        }
		
		/// <summary>
		/// RFC3161 megfelelőség.
		/// </summary>
		public bool RFC3161Compliant
		{
			get { return mRFC3161Compliant; }
		}

		/// <summary>
		/// Aláírás algoritmusa
		/// </summary>
		public string SignAlgorithm
		{
			get { return mSignAlgorithm; }
		}

		/// <summary>
		/// Az aláírás hossza, erőssége
		/// </summary>
		public string SignKeyDescription
		{
			get { return mSignKeyDescription; }
		}

		
		/// <summary>
		/// A TSAhoz tartozó tanúsítvány aláírási algoritmusa
		/// </summary>
		public string CertSignAlgorithm
		{
			get { return mCertSignAlgorithm; }
		}

		/// <summary>
		/// A TSA hivatalos elektronikus aláírás minőségének ellenőrzési eredménye
		/// </summary>
		public QCResult QCResult
		{
			get { return mQCResult; }
		}

		#endregion
		
		// members
		private readonly string mTimeString;
		private readonly string mSerialNumber;
		private readonly uint mAccuracyS;
		private readonly uint mAccuracyMS;
		private readonly uint mAccuracyUS;
		private readonly uint mVersion;
		private readonly string mHashAlgorithm;
		private readonly string mItemName;
		private readonly string mStatusText;
		private readonly string mNonce;
		private readonly string mPolicyIdentifier;
		private readonly string mMessageImprint;
		private byte[] mTSACertificateInDER;
        /// <summary>
        /// Cache for TSACertificate; it stays null until the property first builds a certificate.
        /// </summary>
        X509Certificate2 mTSACertificate;
		private readonly bool mRFC3161Compliant;
		private readonly string mSignAlgorithm;
		private readonly string mSignKeyDescription;
		private readonly string mCertSignAlgorithm;
		private readonly QCResult mQCResult;
	}
}

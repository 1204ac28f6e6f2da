using System;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Sinature information used by the XSignVerifier component
    /// </summary>
    public class SignatureAttributes
    {
        /// <summary>
        /// Read-only signature information. Constructor arguments are stored as given, with no
        /// validation, so null strings pass through unchanged.
        /// </summary>
        string mTitle;
        XSignXadesTypes mXadesType;
        bool mQualified;
        string mSignerAlternativeName;
        string mSignaturePolicy;
        /// <summary>
        /// Null means there is no such time stamp. The before and after times are independent, so
        /// either, both or neither may be set.
        /// </summary>
        DateTime? mBeforeSigningTime;
        DateTime? mAfterSigningTime;
        /// <summary>
        /// Null when the XAdES version could not be determined from the dossier.
        /// </summary>
        XAdESVersion? mXadesVersion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="title">The title of the signature</param>
        /// <param name="xadesType">The signature type</param>
        /// <param name="qualified">Indicates whether the signature is produced with a qualified certificate</param>
        /// <param name="signerAlternativeName">An alternative name of the signer</param>
        /// <param name="beforeSigningTime">The time stamp preceding this signature</param>
        /// <param name="afterSigningTime">The time stamp following this signature</param>
        public SignatureAttributes(string title, XSignXadesTypes xadesType, bool qualified, string signerAlternativeName, string signaturePolicy, DateTime? beforeSigningTime, DateTime? afterSigningTime, XAdESVersion? version)
        {
            mTitle = title;
            mXadesType = xadesType;
            mQualified = qualified;
            mSignerAlternativeName = signerAlternativeName;
            mSignaturePolicy = signaturePolicy;
            mBeforeSigningTime = beforeSigningTime;
            mAfterSigningTime = afterSigningTime;
            mXadesVersion = version;
        }
        /// <summary>
        /// The title of the signature
        /// </summary>
        public string Title
        {
            get { return mTitle; }
        }

        /// <summary>
        /// The signature type exactly as passed to the constructor.
        /// </summary>
        public XSignXadesTypes XadesType
        {
            get { return mXadesType; }
        }
        /// <summary>
        /// Gets information whether the signature is produced with a qualified certificate
        /// </summary>

        public bool Qualified
        {
            get { return mQualified; }
        }

        /// <summary>
        /// The alternative name of the signer
        /// </summary>
        public string SignerAlternativeName
        {
            get { return mSignerAlternativeName; }
        }
        
        /// <summary>
		/// The signature policy
		/// </summary>
        public string SignaturePolicy
		{
			get { return mSignaturePolicy; }
		}
		
        /// <summary>
        /// The time stamp preceding this signature
        /// </summary>
        public DateTime? BeforeSigningTime
        {
            get { return mBeforeSigningTime; }
        }
        /// <summary>
        /// The time stamp following this signature
        /// </summary>
        public DateTime? AfterSigningTime
        {
            get { return mAfterSigningTime; }
        }

        /// <summary>
        /// Gets information about the XAdES version
        /// </summary>
        /// <value>Contains a value if it could be determined or parsed from the dossier, otherwise <c>null</c>.</value>
        public XAdESVersion? XadesVersion
        {
            get { return mXadesVersion; }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.ES3.Internal;
using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.PDF;
using Dalbetec.Sdk.Commons;

namespace Dalbetec.XSign4Net.XAdES
{
    /**
    * Holds information about XAdES extended electronic signature that contains a XMLDigitalSignature document by default.
    */
    public class XAdESSignature : XSignObject, ISignature, ISignatureBase
    {
        /// <summary>
        /// Compared with the result code of the First/Next enumeration calls, not with a document
        /// handle, to end the loop in GetReferences.
        /// </summary>
        private const uint XS_INVALID_DOCUMENT_HANDLE = 12;

        [DllImport("xsign.dll", SetLastError = false, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_ValidateSignature(uint signatureHandle, IntPtr pData);
        
        [DllImport("xsign.dll", SetLastError = false, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_GetFirstSignedDocumentHandle(uint signatureHandle, out uint pDocHandle);
        [DllImport("xsign.dll", SetLastError = false, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint XS_GetNextSignedDocumentHandle(uint signatureHandle, out uint pDocHandle);
        
        private LocalizedString mLoc;
        private readonly XSignSession mSession;

        private byte[] mCertificateRawData;
        private X509Certificate2 mCertificate;
        private List<SignatureReference> mReferences;
        private SignProperties mSignProperties;
        private QCResult mQCResult;
        private SignatureComment mCommentDocument;
        private String mRevInfo;

        internal XAdESSignature(uint signatureHandle, XSignSession session)
            : base(signatureHandle)
        {
            mLoc = LocalizedString.Instance;
            mCertificateRawData = null;
            mCertificate = null;
            mReferences = null;
            mSignProperties = null;
            mQCResult = null;
            mCommentDocument = null;
            mRevInfo = null;
            mSession = session;
        }

        /// <summary>
        /// Every read goes to the native XS_GetInformation call again; only CertificateRawData,
        /// SignProperties and QCResult keep their value.
        /// </summary>
        private XSI_ATTRIBUTES_2 Attributes
        {
            get
            {
                return XS_GetInformation();
            }
        }

        /**
         * Validates the signature.
         * <p><b>NOTE</b>: Validation should always be done once after a signature had been created.
         * @return The outcome of the validation
         * @see XSignSignatureValidationResult
         */
        public XSignSignatureValidationResult Validate()
        {
            // A null data pointer is passed to the native validation.
            FunctionResults result = (FunctionResults) XS_ValidateSignature(mHandle, IntPtr.Zero);
            switch (result)
            {
                case FunctionResults.XSR_OK:
                    return XSignSignatureValidationResult.OK;
                // Incomplete validation is reported separately from Invalid and does not throw.
                case FunctionResults.XSR_INCOMPLETE_VALIDATION:
                    return XSignSignatureValidationResult.Incomplete;
                // An invalid certificate is reported as Invalid without going through ParseResult.
                case FunctionResults.XSR_CERTIFICATE_INVALID:
                    return XSignSignatureValidationResult.Invalid;
                default:
                    // Other codes go to ParseResult, and Invalid is returned if it does not throw.
                    ErrorCodeParser.ParseResult(result);
                    return XSignSignatureValidationResult.Invalid;
            }            
        }

        /**
         * Indicates the XAdES type of the signature, e.g. BASIC, EPES, T, AC.
         * @return the XAdES type
         */
        public XSignAdesType AdesType
        {
            get { return Attributes.AdesType; }
        }

        /**
         * Indicates whether the signing certificate was qualified at the time of signing.
         * @return if the signature is qualified
         */
        public bool Qualified
        {
            get { return Attributes.Qualified; }
        }

        /**
         * Returns the Subject Alternative Name extracted from the signing certificate.
         * @return the SAN of the signing certificate
         */
        public String SignerAlternativeName
        {
            get { return Attributes.SignerAlternativeName; }
        }

        /**
         * Returns the DER encoded signing certificate, decoded from its Base64 form.
         * @return the DER data of the certificate
         */
        public byte[] CertificateRawData
        {
            get
            {
                // Decoded once and cached. A null or malformed Base64 value makes Convert throw
                // here.
                if (mCertificateRawData == null)
                {
                    mCertificateRawData = Convert.FromBase64String(Attributes.CertificateInBase64);
                }
                // The cached array itself is returned, so changes by a caller affect later reads
                // and any certificate built afterwards.
                return mCertificateRawData;
            }
        }

        /**
         * Returns the signing time of a signature based on ETSI TS 101 733.
         * @return the signing time, or null if it is not available
         */
        public DateTime? BeforeSigningTime
        {
            get { return Attributes.BeforeSigningTime; }
        }

        /**
         * Returns the signing time of a signature based on ETSI TS 102 778.
         * @return the signing time, or null if it is not available
         */
        public DateTime? AfterSigningTime
        {
            get { return Attributes.AfterSigningTime; }
        }


        /**
         * Returns the DN of the certificate chain -> example: SubCA@SuperCA@ServiceProvider@RootCA
         * @return the certificate chain separated by '@'
         * @see GetSignerCertificateChain()
         */
        public String CertificateChainInfo
        {
            get { return Attributes.CertificateChainInfo; }
        }

        /**
         * Returns if the signature is <b>marked</b> as based on ETSI TS 102 778-5. 
         * @return if the signature is based on EPES 
         */
        public bool BasedOnEPES
        {
            get { return Attributes.BasedOnEPES; }
        }

        /**
         * The Reference element's type attribute value.
         * @return the type
         */
        public String ReferenceType
        {
            get { return Attributes.ReferenceType; }
        }

        /**
         * The signature method URI.
         * @return the method
         */
        public String SignatureAlgorithm
        {
            get { return Attributes.SignatureAlgorithm; }
        }

        /**
         * Hungarian description of the signature algorithm
         * @return hungarian description
         */
        public String SignatureKeyDescription
        {
            get { return Attributes.SignatureKeyDescription; }
        }

        /**
         * Hungarian description of the signature algorithm
         * @return Hungarian description
         */
        public String CertSignAlgorithm
        {
            get { return Attributes.CertSignAlgorithm; }
        }

        /**
         * Recommendation of EU DSS the XAdES signature version is described in
         * @return the version
         */
        public XAdESVersion XAdesVersion
        {
            get { return Attributes.XAdESVersion; }
        }

        /**
         * Indicates the check time of the rca certificate (chain), the produced OCSP/CRL (chain) is validated on. It is ensured that
         * the revocation information used to validate the signature has been available at this time. This is a trusted date,
         * medium or long term signatures ( e.g A, AT, AX, AE type ) can be verifiedat this time even after the signing certifiate is 
         * expired with value of this time instead.
         * @return the time of the last archived date
         */
        public DateTime? AfterFirstValidationTime
        {
            get { return Attributes.AfterFirstValidationTime; }
        }

        /**
         * If the signature is of archive type (also timestamped ) :
         * Indicates the time of the last timestamp of the signature.
         * This time should be regarded as an effective time of signing : the longest configurable cryptographical protection ( TS1 ) of the signature
         * has been used by its issuer before this time.
         * @return the time of the last timestamp
         */
        public DateTime? LastArchiveTSTime
        {
            get { return Attributes.LastArchiveTSTime; }
        }

        /**
         * If the signature is of archive type (also timestamped ) :
         * Indicates the validity end of the long term cryptographical protection applied
         * by the signer ( eg: RSA? 2048, time of signing + 4 years ), it is the time the archiving process is considered to have
         * failed. (The next scheme ( TS2 ) has to be applied before this time. )
         * @return the end of the validity trusted value
         */
        public DateTime? LastArchiveTSValidityEnd
        {
            get { return Attributes.LastArchiveTSValidityEnd; }
        }

        /**
         * Indicates the expiration time of the signing certificate. On the trustworthiness of this value depends
         * whether the signature is valid according to Qualified Signature rules. It is only applicable for non-archive signatures (XAdES-BES,
         * XAdES-EPES, XAdES-T) asnd its trustworthiness is AfterSigningTime().
         * @return the expiry date of the signing certificate
         */
        public DateTime? SignatureTSCertExpiry
        {
            get { return Attributes.SignatureTSCertExpiry; }
        }

        /**
         * If the EPES signature policy file had been loaded to the device previously, returns the path of that installed file,
         * otherwise returns the identifier of the policy contained by the fil
         * @return the policy file
         */
        public String SignaturePolicy
        {
            get { return Attributes.SignaturePolicy; }
        }

        /** 
         * Source of trust, this string shows whether the certificate chain was used only for the validation or for the constructing a complete signature ( Complete Certificate Refs. and Complete Revocation Refs )
         * source of trust is CompleteCertficateRefs and CompleteRevocationRefs if (EN_XADES_1_0 || EN_XADES_1_1) && XS_BES:
         * source of trust is t-signed and ts:source of trust if (EN_XADES_1_0 || EN_XADES_1_1) && T-Type:
         * source of trust is not found if unable to receive information about trusted type:
         * @return the source or string not found
         */
        public String SourceOfTrust
        {
            get { return Attributes.SourceOfTrust; }
        }

        private SignProperties SignProperties
        {
            get
            {
                // A null result is not cached, so each read queries the native side again until a
                // value comes back.
                if (mSignProperties == null)
                {
                    mSignProperties = Attributes.SignProperties;
                }
                return mSignProperties;
            }
        }

        /**
         * Returns the object summarizing the qualified signature.
         * @return Qualified signature
         */
        public QCResult QCResult
        {
            get
            {
                // Cached on the first non-null result, like SignProperties.
                if (mQCResult == null)
                {
                    mQCResult = Attributes.QCResult;
                }
                return mQCResult;
            }
        }

        /**
         * Returns the comment document added by the signer of the signature. Commenting only works outside of smartcard.
         * @see AttachedDocument
         */
        public ISaveableDocument CommentDocument
        {
            get
            {
                if (mCommentDocument == null)
                {
                    XS_COMMENT_DOC docStruct = XSInformationUtils.XS_GetInformation<XS_COMMENT_DOC>(mHandle, (uint)XS_INFORMATION.XSI_COMMENT_DOC);
                    // No comment document gives null, and nothing is cached, so each read repeats
                    // the native query.
                    if (docStruct.documentHandle == 0)
                        return null;
                    String title = XSignString.GetString(docStruct.pTitle);
                    String mimeType = XSignString.GetString(docStruct.pMimeType);
                    // The dot is always prepended, so an empty extension gives ".".
                    String extension = "." + XSignString.GetString(docStruct.pExtension);
                    mCommentDocument = new SignatureComment(title, ES3Document.Save(docStruct.documentHandle, true), mimeType, extension);
                }
                return mCommentDocument;
            }
        }

        /**
         * Returns the timestamps attached to the signature.
         * @return List of timestamps attached to the signature
         */
        public IList<AttachedTS> GetAttachedTimeStamps()
        {
            return XSInformationUtils.GetAttachedTimestamps(mHandle);
        }

        /**
         * Returns the certificates attached to the signature.
         * <p><b>NOTE</b>: This list may DIFFER from the signing certificate chain! The signature (OCSP/CRL) validation
         *  sometimes needs other certificates besides the ordinary chain (this usually happens
         * for foreign signatures).
         * @return List of certificates attached to the signature
         */
        public IList<AttachedCertificate> GetAttachedCertificates()
        {
            return XSInformationUtils.GetAttachedCertificates(mHandle);
        }

        /**
         * Returns the CRLs attached to the signature.
         * @return List of CRLs attached to the signature
         */
        public IList<AttachedCRL> GetAttachedCRLs()
        {
            return XSInformationUtils.GetAttachedCRLs(mHandle);
        }
        
        /**
         * Returns the OCSP responses attached to the signature.
         * @return List of OCSP responses attached to the signature
         */
        public IList<AttachedOCSP> GetAttachedOCSPs()
        {
            return XSInformationUtils.GetAttachedOCSPs(mHandle);
        }

        /**
         * Returns the attribute certificates attached to the signature.
         * @return List of attribute certificates attached to the signature
         */
        public IList<AttachedAttributeCert> GetAttachedAttributeCertificates()
        {
            return XSInformationUtils.GetAttachedAttributeCertificates(mHandle);
        }
        
        /**
         * Returns the references described in the signature.
         * @return List of references
         */
        public IList<SignatureReference> GetReferences()
        {
            // Built once; later calls return the same list instance, including any changes a
            // caller made to it.
            if (mReferences == null)
            {
                mReferences = new List<SignatureReference>();
                // Overwritten by the out parameter; the loop condition checks the result code, not
                // this value.
                uint docHandle = XS_INVALID_DOCUMENT_HANDLE;
                uint iResult = XS_GetFirstSignedDocumentHandle(mHandle, out docHandle);
                // Every result other than the end marker, not only success, keeps the loop going.
                while (iResult != XS_INVALID_DOCUMENT_HANDLE)
                {
                    // Each referenced document shares this signature's session.
                    ES3Document doc = new ES3Document(docHandle, mSession);
                    XSI_ATTRIBUTES_2 attrStruct = doc.XS_GetInformation();
                    // Main and sub type are joined with a slash, e.g. "text" and "xml" give
                    // "text/xml"; two empty parts give "/".
                    mReferences.Add(new SignatureReference(attrStruct.DigestMethod,
                                                            attrStruct.DigestValue, 
                                                            String.Format("{0}/{1}", attrStruct.MainMimeType, attrStruct.SubMimeType), 
                                                            attrStruct.Identifier,
                                                            attrStruct.ReferenceType,
                                                            doc));
                    iResult = XS_GetNextSignedDocumentHandle(mHandle, out docHandle);
                }
            }
            return mReferences;
        }

        /**
         * Returns the X509v3 singing certificate.
         * @return Signing certificate
         */
        public X509Certificate2 GetCertificate()
        {
            if (mCertificate == null)
            {
                 // Built from the cached raw data, so the DER bytes are decoded only once.
                 mCertificate = new X509Certificate2(CertificateRawData);
            }
            return mCertificate;
        }

        /**
         * Returns the entire certificate chain up to the root certificate without the root certificate. The chain would consist of two
         * certificates if the signer's CA signed the signer's certificate directly and that CA's certificate is not the root certificate.
         * @see CertificateChainInfo()
         * @return the entire signing certificate chain, as to CertificateChainInfo()
         */
        public IList<X509Certificate2> GetSignerCertificateChain()
        {
            return XSInformationUtils.GetCertificateChain(mHandle);
        }

        /**
         * @return the list of urls of OSCP responders or CRLs or nothing if it can be not acquired.
         */
        public String RevocationInfo
        {
            get
            {
                if (mRevInfo == null)
                {
                    mRevInfo = XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_REV_INFO);
                }
                return mRevInfo;
            }
        }

        /**
         * Deletes the signature.
         */
        public void Delete()
        {
            XSignObject.Delete(mHandle);
        }

        /// <summary>
        /// Returns label/value pairs in display order; the session is used only to render the AdES
        /// type text.
        /// </summary>
        public virtual List<KeyValuePair<String, String>> GetInfo(XSignSession session)
        {
            List<KeyValuePair<String, String>> info = new List<KeyValuePair<String, String>>(){
                   new KeyValuePair<String, String>(mLoc.signer, Title),
                   new KeyValuePair<String, String>(mLoc.signer_alternative_name, SignerAlternativeName)
            };
            String qualif = QCResult.GetQualification(this.QCResult.Qualification, TypeOfHolder.TYPE_SIG, this.QCResult.QualificationSource, true);
            info.Add(new KeyValuePair<String, String>(mLoc.sign_type, qualif));
            // Regulation, limit, retention, usability and disclosure rows appear only for
            // qualified signatures.
            if (Qualified)
            {
                info.Add(new KeyValuePair<String, String>(mLoc.regulation, this.QCResult.Regulation.ToFriendlyString()));
                // A zero limit value means no row. For example, 5000 and "EUR" give "5000 EUR".
                if (QCResult.LimitValue != 0.0)
                {
                    info.Add(new KeyValuePair<String, String>(mLoc.limit_value_currency, this.QCResult.LimitValue.ToString() + " " + this.QCResult.LimitValueCurrency));
                }
                // The localized year word follows the number, e.g. 10 gives "10 " plus that word.
                info.Add(new KeyValuePair<String, String>(mLoc.retention_period, this.QCResult.RetentionPeriod.ToString() + " " + mLoc.year));
                String usability = "";
                // Joins, with ", ", the text of every enum value the QC result is of; none gives
                // an empty string.
                foreach (Type usage in Enum.GetValues(typeof(Type)))
                {
                    if (QCResult.IsOfType(usage))
                    {
                        if (usability.Length != 0)
                        {
                            usability += ", ";
                        }
                        usability += QCResult.GetType(usage);
                    }
                }
                info.Add(new KeyValuePair<String, String>(mLoc.usability, usability));
                // One row per disclosure URL, and the country key goes into the label in square
                // brackets.
                foreach (string country in this.QCResult.PDSList.Keys)
                {
                    foreach (String pdsUrl in this.QCResult.PDSList[country])
                    {
                        info.Add(new KeyValuePair<String, String>("PKI " + mLoc.disclosure + " [" + country + "]", pdsUrl));
                    }
                }
            }
                                    
            // The PSD2 rows are added whether or not the signature is qualified.
            PSD2QCType psd2qc = this.QCResult.PSD2QCType;
            if (psd2qc != null)
            {
                info.Add(new KeyValuePair<String, String>(mLoc.auth_name, OrganizationIdentifier));
                info.Add(new KeyValuePair<String, String>(mLoc.nca_name, psd2qc.NCAName));
                info.Add(new KeyValuePair<String, String>(mLoc.nca_id, psd2qc.NCAId));
                List<String> roles = psd2qc.getRoles();
                for (int i = 0; i < roles.Count; i++)
                {
                    // Role labels are numbered from 1.
                    info.Add(new KeyValuePair<String, String>(mLoc.psp_role + " (" + (i + 1).ToString() + ")", roles[i]));
                }   
            } 

            info.Add(new KeyValuePair<String, String>(mLoc.signature_algorithm, SignatureAlgorithm));
            info.Add(new KeyValuePair<String, String>(mLoc.signature_key_description, SignatureKeyDescription));
            info.Add(new KeyValuePair<String, String>(mLoc.cert_sign_algorithm, CertSignAlgorithm));
 
            // With no XAdES version the version row is left out.
            if (XAdesVersion != XAdESVersion.XS_XADES_VERSION_NONE)
            {
                info.Add(new KeyValuePair<String, String>(mLoc.ades_version, XAdesVersion.ToFriendlyString()));
            } 

            // Every version other than EN 1.0.0, including NONE, is rendered as EN 1.1.0.
            TypeOfAdES xadesVersion = (XAdesVersion == XAdESVersion.XS_XADES_VERSION_EN_1_0_0) ? TypeOfAdES.XS_EN_1_0_0 : TypeOfAdES.XS_EN_1_1_0;
            info.Add(new KeyValuePair<String, String>(mLoc.ades_type, session.AdesType2Str(new SignatureType((uint)AdesType, xadesVersion)))); 
            
            // A nullable time without a value renders as an empty string.
            info.Add(new KeyValuePair<String, String>(mLoc.before_signing_time, BeforeSigningTime.ToString()));
            info.Add(new KeyValuePair<String, String>(mLoc.creation_date, CreationDate.ToString()));
            info.Add(new KeyValuePair<String, String>(mLoc.signature_policy, SignaturePolicy)); 
            info.Add(new KeyValuePair<String, String>(mLoc.after_signing_time, AfterSigningTime.ToString()));

            // The signing certificate expiry row is shown only when there is no archive timestamp
            // validity end.
            if (!LastArchiveTSValidityEnd.HasValue)
            {
                info.Add(new KeyValuePair<String, String>(mLoc.signature_ts_cert_expiry, SignatureTSCertExpiry.ToString())); 
            }
 
            info.Add(new KeyValuePair<String, String>(mLoc.certificate_chain_info, CertificateChainInfo));
            info.Add(new KeyValuePair<String, String>(mLoc.revocation_info, RevocationInfo));
            info.Add(new KeyValuePair<String, String>(mLoc.after_first_validation_time, AfterFirstValidationTime.ToString()));
            info.Add(new KeyValuePair<String, String>(mLoc.last_archive_ts_time, LastArchiveTSTime.ToString()));
            info.Add(new KeyValuePair<String, String>(mLoc.last_archive_ts_validity_end, LastArchiveTSValidityEnd.ToString()));
            info.Add(new KeyValuePair<String, String>(mLoc.source_of_trust, SourceOfTrust));
            

            if (SignProperties != null)
            {
                info.Add(new KeyValuePair<String, String>(mLoc.sig_place_settlement, SignProperties.SigPlaceSettlement));
                info.Add(new KeyValuePair<String, String>(mLoc.sig_place_province, SignProperties.SigPlaceProvince));
                info.Add(new KeyValuePair<String, String>(mLoc.sig_place_postal_code, SignProperties.SigPlacePostalCode));
                info.Add(new KeyValuePair<String, String>(mLoc.sig_place_country, SignProperties.SigPlaceCountry));
                info.Add(new KeyValuePair<String, String>(mLoc.signer_role, SignProperties.SignerRole));
                info.Add(new KeyValuePair<String, String>(mLoc.commitment_type, SignProperties.CommitmentType));
                // The comment type row is added only for values defined in SignatureCommentType.
                if (Enum.IsDefined(typeof(SignatureCommentType), SignProperties.CommentType))
                {
                    info.Add(new KeyValuePair<String, String>(mLoc.comment_type, SignProperties.CommentType.ToFriendlyString()));
                }
            }

            return info;            
        }

        /**
         * Return the signer's unsigned hash value.
         * @return unsigned hash value
         */
        public String GetUnsignedHashBase64()
        {
            // Not cached; each call reads the value from the native side again.
            return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_UNSIGNED_HASH_B64ED);
        }

        /**
         * Return the signer's unsigned hash value.
         * @return unsigned hash value
         */
        public byte[] GetUnsignedHash()
        {
            // Decodes the same Base64 value that GetUnsignedHashBase64 returns.
            return Convert.FromBase64String(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_UNSIGNED_HASH_B64ED));
        }

        /**
         * Sets the signer's signature hash value.
         * @param hashValueb64 The Base64 encoded hash value provided by the signer's signature device
         */
        public void SetSignedHashBase64(String hashValueb64)
        {
            XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_SIGNED_HASH_B64ED, hashValueb64);
        }

        /**
         * Sets the signer's signature hash value.
         * @param hashValue The hash value provided by the signer's signature device
         */
        public void SetSignedHash(byte[] hashValue)
        {
            // Stored in the same native field as SetSignedHashBase64, so the last setter called
            // wins.
            String hashB64 = Convert.ToBase64String(hashValue);
            XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_SIGNED_HASH_B64ED, hashB64);
        }

        /// <summary>
        /// Validate runs while the session's signature type is set to archive (A). The finally
        /// restores the session type even if Validate throws.
        /// </summary>
        public void AddArchiveTimestamp(XSignSession session)
        {
            int type = (int)AdesType;
            // Compares the numeric value of an XSignAdesType with a TypeOfAdES member, so the two
            // enums must keep matching numbers.
            if (type < (int)TypeOfAdES.XS_A)
            {
                try
                {
                    session.SetAdESType(XSignAdesType.XS_ADES_A);
                    Validate();
                }
                finally
                {
                    session.ResetSignatureType();
                }
            }
            else
            {
                // Signatures already at archive level or above are rejected.
                throw new NotSupportedException("Adding extra archive timestamp to an archive signature is not supported!");
            }
        }

        public String SignerDN
        {
            get
            {
                // Called only so that mCertificate is populated before it is read below.
                GetCertificate();
                X500DistinguishedName x500Name = new X500DistinguishedName(mCertificate.SubjectName);
                // Formats the DN on one line, without line breaks between the parts.
                return (x500Name.Format(false));
            }
        }

        public DateTime? SigningTime
        {
            // The base class creation date, not BeforeSigningTime or AfterSigningTime.
            get { return CreationDate; }
        }

        DateTime? ISignature.CreationDate
        {
            get { return CreationDate; }
        }
        
        public String OrganizationIdentifier
        {
            get
            {
                return Attributes.OrganizationIdentifier;
            }
        }
    }
}

/*
 * Wraps one native signature handle and exposes its data through calls into xsign.dll. Most
 * properties read a fresh attribute struct through Attributes on every access. The certificate
 * bytes, signing properties, QC result, comment document, revocation info and reference list are
 * fetched once and cached in fields that start out null. Validate maps the native validator's
 * result code, GetReferences walks the signed documents with a first/next pair of native calls,
 * and GetInfo gathers many of these values into ordered label/value pairs using labels from the
 * shared LocalizedString singleton.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.PI.EFile
{
    /// <summary>
    /// The <c>XSignSignature</c> class represents a not-yet validated electronic signature. If this instance has been created via the <c>Session.VerifySignature...</c>
    /// methods (and not via the <c>Session.LoadDocBase64</c> or other file loading related methods) and the calling sides attempts to read unverified data (like
    /// signing certificate information) via the properties of this class an <see cref="EFormalityException"/> of type
    /// <c>"Attempt to read unverified data from a signature object."</c> will be thrown. Call <see cref="IXSignSignature.Validate()"/> method to avoid
    /// such exceptions.
    /// </summary>
    public class XSignSignature : XSignObject, IXSignSignature
    {
        #region Fields

        /// <summary>
        /// Certificate bytes decoded from Base64 on the first read of CertificateRawData; null
        /// means not yet decoded.
        /// </summary>
        private byte[] mCertificateRawData;
        /// <summary>
        /// Filled by the first GetReferences call and handed out as the same list afterwards; null
        /// until then.
        /// </summary>
        private List<XSignSignatureReference> mReferences;
        /// <summary>
        /// Cached signing properties; null means not yet read, or the native side returned none.
        /// </summary>
        private SignProperties mSignProperties;
        /// <summary>
        /// Cached QC result, loaded on the first read of QCResult.
        /// </summary>
        private QCResult mQCResult;
        /// <summary>
        /// Cached comment document; stays null while the signature has no comment.
        /// </summary>
        private SignatureComment mCommentDocument;
        /// <summary>
        /// Cached revocation information string, fetched on the first read of RevocationInfo.
        /// </summary>
        private string mRevInfo;
        /// <summary>
        /// Shared label strings used to build the rows in GetInfo.
        /// </summary>
        private LocalizedString mLoc;
        #endregion

        #region Delegates and Methods

        /// <summary>
        /// Native validation entry; Validate passes IntPtr.Zero as the data argument and casts the
        /// returned code to FunctionResults.
        /// </summary>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint XS_ValidateSignature(uint signatureHandle, IntPtr pData);

        /// <summary>
        /// Writes the first signed document handle to pDocHandle; GetReferences compares the
        /// returned status with 12 to decide whether any document was found.
        /// </summary>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint XS_GetFirstSignedDocumentHandle(uint signatureHandle, out uint pDocHandle);

        /// <summary>
        /// GetReferences calls this after the first call, repeatedly, until it returns 12.
        /// </summary>
        [DllImport("xsign.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint XS_GetNextSignedDocumentHandle(uint signatureHandle, out uint pDocHandle);

        #endregion

        /// <summary>
        /// Only the handle goes to the base class; every cache field starts null, so each lazy
        /// property does its first native query only when it is read.
        /// </summary>
        internal XSignSignature(uint signatureHandle) : base(signatureHandle)
        {
            mLoc = LocalizedString.Instance;
            mCertificateRawData = null;
            mReferences = null;
            mSignProperties = null;
            mQCResult = null;
            mCommentDocument = null;
            mRevInfo = null;
        }

        /// <summary>
        /// Each get makes a new XS_GetInformation call on the base handle, so every pass-through
        /// property below triggers its own native query, and GetInfo, which reads many of them,
        /// makes many calls.
        /// </summary>
        private XSI_ATTRIBUTES_2 Attributes
        {
            get
            {
                return base.XS_GetInformation();
            }
        }

        /// <summary>
        /// Verifies the cryptographical part of the signature. If the validation fails <see cref="EFormalityException"/> is thrown. This etemplate method
        /// will not check whether the whole document is well-formed (has valid document format).
        /// </summary>
        /// <returns>This method returns <see cref="XSignSignatureValidationResult.CryptoFailure"/> if the signature itself is invalid (and therefore the document as well).
        /// If the validation was successful the return value may be <see cref="XSignSignatureValidationResult.TimestampNotChecked"/> meaning that the validate operation succeeded but
        /// the timestamp has expired and it was not checked. If the return value is <see cref="XSignSignatureValidationResult.Success"/> the validation succeeded together with
        /// timestamp check.</returns>
        public XSignSignatureValidationResult Validate()
        {
            FunctionResults validationResult = (FunctionResults)XS_ValidateSignature(mHandle, IntPtr.Zero);
            switch (validationResult)
            {
            // Only these three codes are mapped directly: OK gives Success, time validation
            // problems give TimestampNotChecked, and validation problems give CryptoFailure.
            case FunctionResults.ERR_OK:
                return XSignSignatureValidationResult.Success;
            case FunctionResults.ERR_TIME_VALIDATION_PROBLEMS:
                return XSignSignatureValidationResult.TimestampNotChecked;
            case FunctionResults.ERR_VALIDATION_PROBLEMS:
                return XSignSignatureValidationResult.CryptoFailure;
            // Any other code goes to ErrorCodeParser.ParseResult; if that returns instead of
            // throwing, the signature is still reported as CryptoFailure.
            default:
                ErrorCodeParser.ParseResult(validationResult);
                return XSignSignatureValidationResult.CryptoFailure;
            }
        }

        /// <inheritdoc/>
        public XSignXadesTypes XadesType
        {
            get
            {
                return Attributes.XadesType;
            }
        }

        /// <inheritdoc/>
        public bool Qualified
        {
            get
            {
                return Attributes.Qualified;
            }
        }

        /// <inheritdoc/>
        public string SignerAlternativeName
        {
            get
            {
                return Attributes.SignerAlternativeName;
            }
        }

        /// <inheritdoc/>
        public byte[] CertificateRawData
        {
            get
            {
                // Decodes only once; Convert.FromBase64String throws FormatException on text that
                // is not Base64, and then nothing is cached, so the next read tries again.
                if (mCertificateRawData == null)
                {
                    mCertificateRawData = Convert.FromBase64String(Attributes.CertificateInBase64);
                }
                return mCertificateRawData;
            }
        }

        /// <inheritdoc/>
        public DateTime? BeforeSigningTime
        {
            get
            {
                return Attributes.BeforeSigningTime;
            }
        }

        /// <inheritdoc/>
        public DateTime? AfterSigningTime
        {
            get
            {
                return Attributes.AfterSigningTime;
            }
        }

        /// <inheritdoc/>
        public string CertificateChainInfo
        {
            get
            {
                return Attributes.CertificateChainInfo; 
            }
        }

        /// <inheritdoc/>
        public string SignerApplication
        {
            get
            {
                return Attributes.SignerApplication;
            }
        }

        /// <inheritdoc/>
        public bool IsDocumentSafeViewed
        {
            get
            {
                return Attributes.IsDocumentSafeViewed;
            }
        }

        /// <inheritdoc/>
        public bool IsDocumentSignedByAServer
        {
            get
            {
                return Attributes.IsDocumentSignedByAServer;
            }
        }

        /// <inheritdoc/>
        public bool BasedOnEPES
        {
            get
            {
                return Attributes.BasedOnEPES;
            }
        }

        /// <inheritdoc/>
        public string ReferenceType
        {
            get
            {
                return Attributes.RefType;
            }
        }

        /// <inheritdoc/>
        public string SignatureAlgorithm
        {
            get
            {
                return Attributes.SignatureAlgorithm;
            }
        }

        /// <inheritdoc/>
        public string SignatureKeyDescription
        {
            get
            {
                return Attributes.SignatureKeyDescription;
            }
        }

        /// <inheritdoc/>
        public string CertSignAlgorithm
        {
            get
            {
                return Attributes.CertSignAlgorithm;
            }
        }

        /// <inheritdoc/>
        public XAdESVersion? XadesVersion
        {
            get
            {
                return Attributes.XadesVersion;
            }
        }

        /// <inheritdoc/>
        public DateTime? AfterFirstValidationTime
        {
            get
            {
                return Attributes.AfterFirstValidationTime;
            }
        }
        /// <inheritdoc/>
        public DateTime? LastArchiveTSTime
        {
            get
            {
                return Attributes.LastArchiveTSTime;
            }
        }
        /// <inheritdoc/>
        public DateTime? LastArchiveTSValidityEnd
        {
            get
            {
                return Attributes.LastArchiveTSValidityEnd;
            }
        }

        /// <inheritdoc/>
        public string SignaturePolicy
        {
            get
            {
                return Attributes.SignaturePolicy;
            }
        }

        /// <inheritdoc/>
        public SignProperties SignProperties
        { 
            get
            {
                // The value is cached only when non-null; a null result from Attributes repeats
                // the native query on every read.
                if (mSignProperties == null)
                {
                    mSignProperties = Attributes.SignProperties;
                }
                return mSignProperties;
            }
        }

        /// <inheritdoc/>
        public QCResult QCResult
        {
            get
            {
                // Same caching rule as SignProperties: null is never cached.
                if (mQCResult == null)
                {
                    mQCResult = Attributes.QCResult;
                }
                return mQCResult;
            }
        }

        /// <inheritdoc/>
        public SignatureComment CommentDocument
        {
            get
            {
                if (mCommentDocument == null)
                {
                    // Queries the comment document struct by the XSI_COMMENT_DOC information id.
                    XS_COMMENT_DOC xsCommentDoc = XSInformationUtils.XS_GetInformation<XS_COMMENT_DOC>(mHandle, (uint)XS_INFORMATION.XSI_COMMENT_DOC);
                    // A zero document handle means there is no comment; null is returned without
                    // caching, so later reads query again.
                    if (xsCommentDoc.documentHandle == 0)
                    {
                        return null; 
                    }
                    string title = XSignString.GetString(xsCommentDoc.pTitle);
                    string mimeType = XSignString.GetString(xsCommentDoc.pMimeType);
                    // A dot is prefixed to the native extension string, so "pdf" becomes ".pdf".
                    string extension = String.Format(@".{0}", XSignString.GetString(xsCommentDoc.pExtension));
                    // The content comes from XSignDocument.Save on the comment handle; the
                    // finished object is cached for later reads.
                    mCommentDocument = new SignatureComment(title, XSignDocument.Save(xsCommentDoc.documentHandle, true), mimeType, extension);
                }
                return mCommentDocument;
            }
        }

        /// <inheritdoc/>
        public IList<XSignAttachedTS> GetAttachedTimeStamps()
        {
            // The attached-item lists are not cached: each of these getters queries the native
            // side anew, unlike GetReferences.
            return XSInformationUtils.GetAttachedTimestamps(mHandle);
        }

        /// <inheritdoc/>
        public IList<XSignAttachedCertificate> GetAttachedCertificates()
        {
            return XSInformationUtils.GetAttachedCertificates(mHandle);
        }

        /// <inheritdoc/>
        public IList<XSignAttachedCRL> GetAttachedCRLs()
        {
            return XSInformationUtils.GetAttachedCRLs(mHandle);
        }

        /// <inheritdoc/>
        public IList<XSignAttachedOCSP> GetAttachedOCSPs()
        {
            return XSInformationUtils.GetAttachedOCSPs(mHandle);
        }

        /// <inheritdoc/>
        public IList<XSignAttachedAttributeCert> GetAttachedAttributeCertificates()
        {
            return XSInformationUtils.GetAttachedAttributeCertificates(mHandle);
        }

        /// <inheritdoc/>
        public IList<XSignSignatureReference> GetReferences()
        {
            // Built only once; later calls return the same list instance, so a caller that changes
            // it changes the cached copy.
            if (mReferences == null)
            {
                mReferences = new List<XSignSignatureReference>();
                // This seed is overwritten by the out parameter of the call that follows.
                uint pDocHandle = 12u;
                uint retVal = XS_GetFirstSignedDocumentHandle(mHandle, out pDocHandle);
                // Enumeration stops when the first or a next call returns 12, so if the first call
                // already returns 12 the list stays empty; any other status adds one reference for
                // the handle last written.
                while (retVal != 12u)
                {
                    XSignDocument docInstance = new XSignDocument(pDocHandle);
                    XSI_ATTRIBUTES_2 docInfo = docInstance.XS_GetInformation();
                    // Digest, identifier and reference type come from the document's own attribute
                    // struct; the MIME type is joined from its main and sub parts, e.g. "text" and
                    // "xml" give "text/xml".
                    mReferences.Add(new XSignSignatureReference(docInfo.DigestMethod, docInfo.DigestValue, docInfo.MainMimeType + "/" + docInfo.SubMimeType, docInfo.Identifier, docInfo.ReferenceType, docInstance));

                    retVal = XS_GetNextSignedDocumentHandle(mHandle, out pDocHandle);
                }
            }
            return mReferences;
        }

        /// <inheritdoc/>
        public X509Certificate2 GetCertificate()
        {
            // Builds a new certificate object from the cached bytes on each call.
            return new X509Certificate2(CertificateRawData);
        }

        /// <inheritdoc/>
        public IList<X509Certificate2> GetSignerCertificateChain()
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public string RevocationInfo
        {
            get
            {
                // Cached after the first non-null fetch; a null result is fetched again on the
                // next read.
                if (mRevInfo == null)
                {
                    mRevInfo = XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_REV_INFO);
                }
                return mRevInfo;
            }
        }

        /// <inheritdoc/>
        public void Delete()
        {
            // Frees the native object behind mHandle through the static XSignObject.Delete helper.
            XSignObject.Delete(mHandle);
        }

        /// <summary>
        /// Builds the display rows in a fixed order, with labels from mLoc and values from this
        /// object's properties; session is used only to turn the XAdES type into text.
        /// </summary>
        public List<KeyValuePair<string, string>> GetInfo(IXSignSession session)
        {
            // The signature's Type string is compared with a fixed literal; a match changes the
            // sign-type row and suppresses the XAdES type row further down.
            bool isTimestamp = "időbélyeg".Equals(Type);
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>(mLoc.signer, Title));
            list.Add(new KeyValuePair<string, string>(mLoc.signer_alternative_name, SignerAlternativeName));
            if (isTimestamp)
            {
                list.Add(new KeyValuePair<string, string>(mLoc.sign_type, mLoc.timestamp));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>(mLoc.sign_type, Qualified ? mLoc.qualified_signature : mLoc.non_qualified_signature));
            }
            // Qualification rows appear only for qualified signatures and read the cached
            // QCResult.
            if (Qualified)
            {
                // Only Qualification.QUALIFIED gives yes; any other qualification gives no.
                list.Add(new KeyValuePair<string, string>(mLoc.qualification_qualified, (QCResult.Qualification == Qualification.QUALIFIED) ? mLoc.yes : mLoc.no));
                list.Add(new KeyValuePair<string, string>(mLoc.regulation, EnumHelper.ToFriendlyString(QCResult.Regulation)));
                // Amount and currency are joined by a space, e.g. 1000 and EUR give "1000 EUR".
                list.Add(new KeyValuePair<string, string>(mLoc.limit_value_currency, QCResult.LimitValue.ToString() + " " + QCResult.LimitValueCurrency));
                list.Add(new KeyValuePair<string, string>(mLoc.retention_period, QCResult.RetentionPeriod.ToString() + " " + mLoc.year));
                // Names of matching values are joined with ", ": the separator goes in only before
                // the second and later names, so two matches give "A, B" and none give an empty
                // string.
                string usability = "";
                foreach (Type qctype in Enum.GetValues(typeof(Type)))
                {
                    if (QCResult.IsOfType(qctype))
                    {
                        if (usability.Length != 0)
                        {
                            usability += ", ";
                        }
                        usability += EnumHelper.ToFriendlyString(qctype);
                    }
                }
                list.Add(new KeyValuePair<string, string>(mLoc.usability, usability));
                // One row per disclosure value; a key with three values yields three rows labelled
                // with that key.
                foreach (string key in QCResult.PDSList.Keys)
                {
                    foreach (string value in QCResult.PDSList[key])
                    {
                        list.Add(new KeyValuePair<string, string>("PKI " + mLoc.disclosure + " [" + key + "]", value));
                    }
                }
            }
            list.Add(new KeyValuePair<string, string>(mLoc.safe_display, IsDocumentSafeViewed ? mLoc.built_in_viewer : mLoc.no_built_in_viewer));
            list.Add(new KeyValuePair<string, string>(mLoc.signer_application, SignerApplication));
            list.Add(new KeyValuePair<string, string>(mLoc.signature_algorithm, SignatureAlgorithm));
            list.Add(new KeyValuePair<string, string>(mLoc.signature_key_description, SignatureKeyDescription));
            list.Add(new KeyValuePair<string, string>(mLoc.cert_sign_algorithm, CertSignAlgorithm));
            // A null version shows as an empty string.
            list.Add(new KeyValuePair<string, string>(mLoc.xades_version, XadesVersion.HasValue ? EnumHelper.ToFriendlyString(XadesVersion.Value) : string.Empty));
            if (!isTimestamp)
            {
                // Only V1_4_2 selects LongTerm; any other version, including null, selects Basic.
                TypeOfXAdES xadesSubtype = XadesVersion == XAdESVersion.V1_4_2 ? TypeOfXAdES.LongTerm : TypeOfXAdES.Basic;
                list.Add(new KeyValuePair<string, string>(mLoc.xades_type, session.XSignXadesTypes2Str(new SignatureType((uint)XadesType, xadesSubtype))));
            }
            list.Add(new KeyValuePair<string, string>(mLoc.before_signing_time, BeforeSigningTime.HasValue ? BeforeSigningTime.Value.ToString() : string.Empty));
            list.Add(new KeyValuePair<string, string>(mLoc.creation_date, CreationDate.ToString()));
            list.Add(new KeyValuePair<string, string>(mLoc.signature_policy, SignaturePolicy));
            list.Add(new KeyValuePair<string, string>(mLoc.after_signing_time, AfterSigningTime.HasValue ? AfterSigningTime.Value.ToString() : string.Empty));
            list.Add(new KeyValuePair<string, string>(mLoc.certificate_chain_info, CertificateChainInfo));
            list.Add(new KeyValuePair<string, string>(mLoc.revocation_info, RevocationInfo));
            // Nullable ToString returns an empty string when there is no value, so these rows show
            // blank instead of throwing.
            list.Add(new KeyValuePair<string, string>(mLoc.after_first_validation_time, AfterFirstValidationTime.ToString()));
            list.Add(new KeyValuePair<string, string>(mLoc.last_archive_ts_time, LastArchiveTSTime.ToString()));
            list.Add(new KeyValuePair<string, string>(mLoc.last_archive_ts_validity_end, LastArchiveTSValidityEnd.ToString()));
            // Signing-place rows are added only when signing properties exist.
            if (SignProperties != null)
            {
                list.Add(new KeyValuePair<string, string>(mLoc.sig_place_settlement, SignProperties.SigPlaceSettlement));
                list.Add(new KeyValuePair<string, string>(mLoc.sig_place_province, SignProperties.SigPlaceProvince));
                list.Add(new KeyValuePair<string, string>(mLoc.sig_place_postal_code, SignProperties.SigPlacePostalCode));
                list.Add(new KeyValuePair<string, string>(mLoc.sig_place_country, SignProperties.SigPlaceCountry));
                list.Add(new KeyValuePair<string, string>(mLoc.signer_role, SignProperties.SignerRole));
                list.Add(new KeyValuePair<string, string>(mLoc.commitment_type, SignProperties.CommitmentType));
                // CommentType is listed only if it is a defined SignatureCommentType value, so an
                // unknown number is left out.
                if (Enum.IsDefined(typeof(SignatureCommentType), SignProperties.CommentType))
                {
                    list.Add(new KeyValuePair<string, string>(mLoc.comment_type, EnumHelper.ToFriendlyString(SignProperties.CommentType)));
                }
            }
            return list;
        }

        /// <inheritdoc/>
        public string GetUnsignedHashBase64()
        {
            // Returns the native Base64 text as is; GetUnsignedHash decodes this same value.
            return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_UNSIGNED_HASH_B64ED);
        }

        /// <inheritdoc/>
		public byte[] GetUnsignedHash()
        {
            string unsignedHashBase64 = XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_UNSIGNED_HASH_B64ED);
            // Throws FormatException if the native text is not valid Base64.
            return Convert.FromBase64String(unsignedHashBase64);
		}

        /// <inheritdoc/>
        public void SetSignedHashBase64(string hashValueb64)
        {
            // Stores the Base64 text unchanged under the signed-hash information id.
            XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_SIGNED_HASH_B64ED, hashValueb64);
        }

        /// <inheritdoc/>
        public void SetSignedHash(byte[] hashValue)
        {
            // Encodes the raw bytes and stores them under the same id as SetSignedHashBase64, so
            // both setters have the same effect for the same hash; a null array makes
            // Convert.ToBase64String throw ArgumentNullException.
            string hashb64 = Convert.ToBase64String(hashValue);
            XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_SIGNED_HASH_B64ED, hashb64);
        }
    }
}

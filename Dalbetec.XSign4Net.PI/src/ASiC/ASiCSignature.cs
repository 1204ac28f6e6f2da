using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.ASiC;
using System.Collections.Generic;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// class representing a signature in an ASiC container
    /// </summary>
    public class ASiCSignature : ASiCObject, IASiCSignature
    {
        /// <summary>
        /// Cached certificate; null until Certificate is first read.
        /// </summary>
        private X509Certificate2 mCertificate;

        /// <summary>
        /// XS_ASiC_GetDocumentsSignedBy C interface function
        /// Returns the documents that are signed by this signature.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_GetDocumentsSignedBy", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_GetDocumentsSignedBy(UInt32 signatureHandle, ref XS_HANDLE_ARRAY pDocumentHandles);

        /// <summary>
        /// XS_ASiC_Verify C interface function
        /// Verifies the signature.
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_Verify", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_Verify(UInt32 signatureHandle, IntPtr pData);

        /// <summary>
        /// XS_ASiC_GetUnsignedHash C interface function
        /// Provides the hash value to be signed by the external signer
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_GetUnsignedHash", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_GetUnsignedHash(UInt32 signatureHandle, ref XS_ASIC_GET_UNSIGNED_HASH_DATA pData);

        /// <summary>
        /// XS_ASiC_SetSignedHash C interface function
        /// Sets the hash value signed by the external signer
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_SetSignedHash", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_SetSignedHash(UInt32 signatureHandle, ref XS_ASIC_SET_SIGNED_HASH_DATA pData);

        /// <summary>
        /// XS_ASiC_RemoveSignature C interface function
        /// Removes a signature from its container
        /// </summary>
        [DllImport("xsign.dll", EntryPoint = "XS_ASiC_RemoveSignature", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern UInt32 XS_ASiC_RemoveSignature(UInt32 signatureHandle);

        /// <summary>
        /// Initializes a new instance of the <see cref="ASiCSignature"/> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="container">The container.</param>
        internal ASiCSignature(UInt32 handle, ASiCContainer container)
            : base(handle, container) 
        { 
            // Certificate is built lazily, on first read.
            mCertificate = null; 
        }

        /// <summary>
        /// Gets the ID (as specified in ETSI TS 103174)
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public String ID
        {
            get 
            {
                CanDo();
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_SIG_ID);
            }
        }

        /// <summary>
        /// Gets the path in container (as specified in ETSI TS 103174)
        /// </summary>
        /// <value>
        /// The path in container.
        /// </value>
        public String PathInContainer
        {
            get 
            {
                CanDo();
                return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_ASIC_SIG_PATH_IN_CONTAINER);
            }
        }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        public SignatureAttributes Attributes
        {
            get 
            { 
                // Read straight from the engine on every access; nothing is cached.
                return XS_GetInformation().ToSignatureAttributes();
            }
        }

        /// <summary>
        /// Gets the certificate.
        /// </summary>
        /// <value>
        /// The certificate.
        /// </value>
        public X509Certificate2 Certificate
        {
            get 
            {
                // Once built, the certificate is reused; later changes in the engine are not
                // picked up.
                if (mCertificate == null)
                {
                    //Lazy initialization
                    mCertificate = new X509Certificate2(Convert.FromBase64String(XS_GetInformation().CertificateInBase64));
                }

                return mCertificate;
            }
        }

        /// <summary>
        /// Gets the signed documents.
        /// </summary>
        /// <returns>List of signed documents by this signature</returns>
        public IList<IASiCDocument> GetSignedDocuments()
        {
            CanDo();

            // Passed empty; the engine fills in the document handles.
            XS_HANDLE_ARRAY xs_signedDossierHandles = new XS_HANDLE_ARRAY(null);
            ErrorCodeParser.ParseResult(XS_ASiC_GetDocumentsSignedBy(mHandle, ref xs_signedDossierHandles));

            // The container maps the handles to its own document wrappers.
            return mContainer.ToASiCDocumentList(xs_signedDossierHandles.GetHandles());
        }

        /// <summary>
        /// Verify the signature
        /// </summary>
        public void Verify()
        {
            CanDo();
            // Null data pointer: the engine's default verification options are used, and a failed
            // check is raised by ParseResult.
            ErrorCodeParser.ParseResult(XS_ASiC_Verify(mHandle, IntPtr.Zero));
        }

        /// <summary>
        /// Gets the unsigned hash in Base64.
        /// </summary>
        public String GetUnsignedHashBase64()
        {
            CanDo();
            // No output buffer is given; the engine sets pHashValue to a string it owns.
            XS_ASIC_GET_UNSIGNED_HASH_DATA data = new XS_ASIC_GET_UNSIGNED_HASH_DATA(null);

            ErrorCodeParser.ParseResult(XS_ASiC_GetUnsignedHash(mHandle, ref data));

            // Returns null when the engine leaves pHashValue unset.
            return data.GetUnsignedHashValue();

        }

        /// <summary>
        /// Gets the unsigned hash.
        /// </summary>
        public byte[] GetUnsignedHash()
        {
            // Throws if the Base64 call returns null, since FromBase64String does not accept null.
            return Convert.FromBase64String(GetUnsignedHashBase64());
        }

        /// <summary>
        /// Sets the signed hash from a hash value in Base64
        /// </summary>
        /// <param name="hashValueb64">The hash value b64.</param>
        /// <param name="addTimeStamp">The add time stamp.</param>
        public void SetSignedHashBase64(String hashValueb64, AddTimeStamp addTimeStamp)
        {
            CanDo();

            // The native string must stay alive until XS_ASiC_SetSignedHash returns, so the call
            // sits inside the using block.
            using (XSignString xsHashValueb64 = new XSignString(hashValueb64))
            {
                // addTimeStamp is passed to the engine as its numeric enum value.
                XS_ASIC_SET_SIGNED_HASH_DATA data = new XS_ASIC_SET_SIGNED_HASH_DATA(xsHashValueb64, addTimeStamp);

                ErrorCodeParser.ParseResult(XS_ASiC_SetSignedHash(mHandle, ref data));
            }
        }

        /// <summary>
        /// Sets the signed hash.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <param name="addTimeStamp">The add time stamp.</param>
        public void SetSignedHash(byte[] hashValue, AddTimeStamp addTimeStamp)
        {
            CanDo();

            // Raw bytes are Base64-encoded so both overloads pass the engine the same text form.
            using (XSignString xsHashValueb64 = new XSignString(Convert.ToBase64String(hashValue)))
            {
                XS_ASIC_SET_SIGNED_HASH_DATA data = new XS_ASIC_SET_SIGNED_HASH_DATA(xsHashValueb64, addTimeStamp);

                ErrorCodeParser.ParseResult(XS_ASiC_SetSignedHash(mHandle, ref data));
            }
        }


        /// <summary>
        /// Validates the signature like a dossier signature: 0 is OK, 11 incomplete, 10 invalid;
        /// other codes throw.
        /// </summary>
        public XSignSignatureValidationResult Validate()
        {
            CanDo();
            FunctionResults result = (FunctionResults)XS_ASiC_Verify(mHandle, IntPtr.Zero);
            switch (result)
            {
                case FunctionResults.XSR_OK:
                    return XSignSignatureValidationResult.OK;
                case FunctionResults.XSR_INCOMPLETE_VALIDATION:
                    return XSignSignatureValidationResult.Incomplete;
                case FunctionResults.XSR_CERTIFICATE_INVALID:
                    return XSignSignatureValidationResult.Invalid;
                default:
                    ErrorCodeParser.ParseResult(result);
                    return XSignSignatureValidationResult.Invalid;
            }
        }

        /// <summary>
        /// The signing certificate (the same as Certificate).
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            return Certificate;
        }

        // The attributes below are read from the engine on every access (XSI_ATTRIBUTES_2).

        public String Title { get { CanDo(); return XS_GetInformation().Title; } }
        public XSignAdesType AdesType { get { CanDo(); return XS_GetInformation().AdesType; } }
        public bool Qualified { get { CanDo(); return XS_GetInformation().Qualified; } }
        public String SignerAlternativeName { get { CanDo(); return XS_GetInformation().SignerAlternativeName; } }
        public DateTime? BeforeSigningTime { get { CanDo(); return XS_GetInformation().BeforeSigningTime; } }
        public DateTime? AfterSigningTime { get { CanDo(); return XS_GetInformation().AfterSigningTime; } }

        /// <summary>
        /// The signing time the engine reports (XSI_CREATION_DATE); null when it gives none.
        /// </summary>
        public DateTime? CreationDate
        {
            get
            {
                CanDo();
                string date = XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_CREATION_DATE);
                return String.IsNullOrEmpty(date) ? (DateTime?)null : DateTime.Parse(date);
            }
        }

        public String SignatureAlgorithm { get { CanDo(); return XS_GetInformation().SignatureAlgorithm; } }
        public String SignatureKeyDescription { get { CanDo(); return XS_GetInformation().SignatureKeyDescription; } }
        public String CertSignAlgorithm { get { CanDo(); return XS_GetInformation().CertSignAlgorithm; } }
        public String SignaturePolicy { get { CanDo(); return XS_GetInformation().SignaturePolicy; } }
        public String SourceOfTrust { get { CanDo(); return XS_GetInformation().SourceOfTrust; } }
        public DateTime? LastArchiveTSTime { get { CanDo(); return XS_GetInformation().LastArchiveTSTime; } }
        public DateTime? LastArchiveTSValidityEnd { get { CanDo(); return XS_GetInformation().LastArchiveTSValidityEnd; } }
        public DateTime? SignatureTSCertExpiry { get { CanDo(); return XS_GetInformation().SignatureTSCertExpiry; } }
        public QCResult QCResult { get { CanDo(); return XS_GetInformation().QCResult; } }

        /// <summary>
        /// Removes this instance from its container.
        /// </summary>
        public void Remove()
        {
            CanDo();

            // If the native removal fails, the exception leaves the container link intact.
            ErrorCodeParser.ParseResult(XS_ASiC_RemoveSignature(this.mHandle));
            // From here on CanDo throws InvalidOperationException for this object.
            base.mContainer = null;
        }

        /// <summary>
        /// Returns the timestamps stored.
        /// </summary>
        public IList<AttachedTS> GetAttachedTimeStamps()
        {
            // These accessors call the engine without CanDo, so they do not check for removal or
            // disposal first.
            return XSInformationUtils.GetAttachedTimestamps(this.mHandle);
        }

        /// <summary>
        /// Returns the certificates stored.
        /// </summary>
        /// <returns>List of XSignAttachedCertificate objects</returns>
        public IList<AttachedCertificate> GetAttachedCertificates()
        {
            return XSInformationUtils.GetAttachedCertificates(this.mHandle);
        }

        /// <summary>
        /// Returns the CRLs stored.
        /// </summary>
        /// <returns>List of XSignAttachedCRL objects</returns>
        public IList<AttachedCRL> GetAttachedCRLs()
        {
            return XSInformationUtils.GetAttachedCRLs(this.mHandle);
        }

        /// <summary>
        /// Returns the OCSPs stored.
        /// </summary>
        /// <returns>List of XSignAttachedOCSP objects</returns>
        public IList<AttachedOCSP> GetAttachedOCSPs()
        {
            return XSInformationUtils.GetAttachedOCSPs(this.mHandle);
        }

        /// <summary>
        /// Returns the attribute certificates stored.
        /// </summary>
        /// <returns>List of XSignAttachedAttributeCert objects</returns>
        public IList<AttachedAttributeCert> GetAttachedAttributeCertificates()
        {
            return XSInformationUtils.GetAttachedAttributeCertificates(this.mHandle);
        }
    }
}

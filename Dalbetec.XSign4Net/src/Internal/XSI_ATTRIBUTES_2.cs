/*
 * Mirrors the native attribute record that the engine returns for a dossier, document or
 * signature, field for field. Its properties turn each raw field into a managed value each time
 * they are read. String pointers become strings or null, bytes become bools, integers become
 * enums, and ISO-8601 text becomes DateTime? through XSignString. SignProperties and QCResult
 * follow nested pointers into their own structs. ToSignatureAttributes packs the signature fields
 * into the public SignatureAttributes type.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// The attributes of a dossier, document or signature, XS_GetInformation(handle,
    /// XSI_ATTRIBUTES_2). Natural alignment; strings UTF-8 (NULL = none), dates ISO-8601 text,
    /// flags one byte. A document fills the reference fields (identifier, MIME type parts,
    /// extension, digest, reference type); a signature the signer fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XSI_ATTRIBUTES_2
    {
        /// <summary>
        /// Field order and types must match the native record exactly, because natural alignment
        /// puts padding in. On 64-bit the nine pointers end at offset 80, adesType and xadesVersion
        /// fill 80 to 87 and the four flag bytes fill 88 to 91. Four padding bytes then put
        /// pSignerAlternativeName at 96. On 32-bit the flags end at 55 and no padding follows.
        /// </summary>
        public uint structSize;
        public uint mainType;
        public IntPtr pTitle;
        public IntPtr pCategory;
        public IntPtr pIdentifier;
        public IntPtr pMainMimeType;
        public IntPtr pSubMimeType;
        public IntPtr pExtension;
        public IntPtr pDigestMethod;
        public IntPtr pDigestValue;
        public IntPtr pReferenceType;
        public uint adesType;
        public uint xadesVersion;
        public byte qualified;
        public byte basedOnEPES;
        public byte isDocumentSafeViewed;
        public byte isDocumentSignedByAServer;
        public IntPtr pSignerAlternativeName;
        public IntPtr pCertificateInBase64;
        public IntPtr pBeforeSigningTime;
        public IntPtr pAfterSigningTime;
        public IntPtr pAfterFirstValidationTime;
        public IntPtr pLastArchiveTSTime;
        public IntPtr pLastArchiveTSValidityEnd;
        public IntPtr pSignatureTSCertExpiry;
        public IntPtr pCertificateChainInfo;
        public IntPtr pSignatureAlgorithm;
        public IntPtr pSignatureKeyDescription;
        public IntPtr pCertSignAlgorithm;
        public IntPtr pSignaturePolicy;
        public IntPtr pSourceOfTrust;
        public IntPtr pSignerApplication;
        public IntPtr pOrganizationIdentifier;
        /// <summary>XS_SIGN_PROPERTIES* the signature was made with, NULL for none.</summary>
        public IntPtr pSignProperties;
        /// <summary>XS_QC_RESULT* of the signing certificate, NULL for none.</summary>
        public IntPtr pQCResult;

        /// <summary>
        /// The raw uint is reinterpreted as int, so a value above int.MaxValue would come out
        /// negative.
        /// </summary>
        internal int MainType { get { return (int)mainType; } }
        /// <summary>
        /// The string properties dereference their pointers on every read, so they read the
        /// engine's memory as it is at that moment.
        /// </summary>
        internal string Title { get { return XSInformationUtils.Str(pTitle); } }
        internal string Category { get { return XSInformationUtils.Str(pCategory); } }
        internal string Identifier { get { return XSInformationUtils.Str(pIdentifier); } }
        internal string MainMimeType { get { return XSInformationUtils.Str(pMainMimeType); } }
        internal string SubMimeType { get { return XSInformationUtils.Str(pSubMimeType); } }
        internal string Extension { get { return XSInformationUtils.Str(pExtension); } }
        internal string DigestMethod { get { return XSInformationUtils.Str(pDigestMethod); } }
        /// <summary>The digest, given Base64 encoded.</summary>
        internal byte[] DigestValue { get { return pDigestValue == IntPtr.Zero ? null : Convert.FromBase64String(XSignString.GetString(pDigestValue)); } }
        internal string ReferenceType { get { return XSInformationUtils.Str(pReferenceType); } }
        /// <summary>
        /// The value is cast without checking, so a number outside the enum comes through as an
        /// undefined member.
        /// </summary>
        internal XSignAdesType AdesType { get { return (XSignAdesType)adesType; } }
        internal XAdESVersion XAdESVersion { get { return (XAdESVersion)xadesVersion; } }
        /// <summary>
        /// Any nonzero byte counts as true, not only 1.
        /// </summary>
        internal bool Qualified { get { return qualified != 0; } }
        internal bool BasedOnEPES { get { return basedOnEPES != 0; } }
        internal bool IsDocumentSafeViewed { get { return isDocumentSafeViewed != 0; } }
        internal bool IsDocumentSignedByAServer { get { return isDocumentSignedByAServer != 0; } }
        internal string SignerAlternativeName { get { return XSInformationUtils.Str(pSignerAlternativeName); } }
        internal string CertificateInBase64 { get { return XSInformationUtils.Str(pCertificateInBase64); } }
        /// <summary>
        /// The six time properties parse ISO-8601 text through XSignString.GetDateTime into a
        /// nullable DateTime.
        /// </summary>
        internal DateTime? BeforeSigningTime { get { return XSignString.GetDateTime(pBeforeSigningTime); } }
        internal DateTime? AfterSigningTime { get { return XSignString.GetDateTime(pAfterSigningTime); } }
        internal DateTime? AfterFirstValidationTime { get { return XSignString.GetDateTime(pAfterFirstValidationTime); } }
        internal DateTime? LastArchiveTSTime { get { return XSignString.GetDateTime(pLastArchiveTSTime); } }
        internal DateTime? LastArchiveTSValidityEnd { get { return XSignString.GetDateTime(pLastArchiveTSValidityEnd); } }
        internal DateTime? SignatureTSCertExpiry { get { return XSignString.GetDateTime(pSignatureTSCertExpiry); } }
        internal string CertificateChainInfo { get { return XSInformationUtils.Str(pCertificateChainInfo); } }
        internal string SignatureAlgorithm { get { return XSInformationUtils.Str(pSignatureAlgorithm); } }
        internal string SignatureKeyDescription { get { return XSInformationUtils.Str(pSignatureKeyDescription); } }
        internal string CertSignAlgorithm { get { return XSInformationUtils.Str(pCertSignAlgorithm); } }
        internal string SignaturePolicy { get { return XSInformationUtils.Str(pSignaturePolicy); } }
        internal string SourceOfTrust { get { return XSInformationUtils.Str(pSourceOfTrust); } }
        internal string SignerApplication { get { return XSInformationUtils.Str(pSignerApplication); } }
        internal string OrganizationIdentifier { get { return XSInformationUtils.Str(pOrganizationIdentifier); } }

        internal QCResult QCResult
        {
            // ReadQCResult gives null for a NULL pointer; otherwise it copies the XS_QC_RESULT the
            // pointer refers to.
            get { return XSInformationUtils.ReadQCResult(pQCResult); }
        }

        internal SignProperties SignProperties
        {
            get
            {
                // A NULL pointer means the signature carries no sign properties, and the property
                // then returns null rather than an empty object.
                if (pSignProperties == IntPtr.Zero)
                {
                    return null;
                }
                // The engine's struct is copied field by field; its string pointers are then read
                // one by one through Str, so each absent part becomes null.
                XS_SIGN_PROPERTIES p = (XS_SIGN_PROPERTIES)Marshal.PtrToStructure(pSignProperties, typeof(XS_SIGN_PROPERTIES));
                return new SignProperties(XSInformationUtils.Str(p.pSignaturePolicy), XSInformationUtils.Str(p.pSigPlacePostalCode),
                    XSInformationUtils.Str(p.pSigPlaceSettlement), XSInformationUtils.Str(p.pSigPlaceProvince),
                    XSInformationUtils.Str(p.pSigPlaceCountry), XSInformationUtils.Str(p.pSignerRole),
                    XSInformationUtils.Str(p.pCommitmentType), (SignatureCommentType)p.commentType);
            }
        }

        /// <summary>
        /// The raw adesType value is cast to XSignXadesTypes here rather than read through the
        /// AdesType property.
        /// </summary>
        internal SignatureAttributes ToSignatureAttributes()
        {
            return new SignatureAttributes(Title, (XSignXadesTypes)adesType, Qualified, SignerAlternativeName, SignaturePolicy,
                BeforeSigningTime, AfterSigningTime, XAdESVersion);
        }
    }
}

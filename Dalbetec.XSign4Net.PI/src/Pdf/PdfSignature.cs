using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.Pdf;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Dalbetec.XSign4Net.Internal;
using Dalbetec.XSign4Net.PDF.Internal;

namespace Dalbetec.XSign4Net.PDF
{

    #region PdfSignature

    /// <summary>
    /// Class representing a PDF signature
    /// </summary>
    public class PdfSignature : IPdfSignature
    {
        #region private members

        /// <summary>
        /// The parent PDF document
        /// </summary>
        private PdfDocument mPdfDocument;

        /// <summary>
        /// The signature handle as received from xsign
        /// </summary>
        private UInt32 mHandle;

        /// <summary>
        /// X509v3 certificate embedded in signature
        /// </summary>
        private X509Certificate2 mCertificate;

        /// <summary>
        /// True if the object has been disposed
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// This stays null until Attributes is first read.
        /// </summary>
        private IPdfSignatureAttributes mAttributes;
        #endregion

        #region private methods

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_GetSignerCert(UInt32 pdfSigHandle, ref XS_IO_DATA pOutData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_VerifyPDFSignature(
            UInt32 pdfSignatureHandle,
            IntPtr pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_GetUnsignedHashPDFSignature(
            UInt32 signatureHandle,
            ref XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA pData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 XS_SetSignedHashPDFSignature(
            UInt32 signatureHandle,
            ref XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA pData);
        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signatureHandle"></param>
        internal PdfSignature(UInt32 signatureHandle, PdfDocument pdfDocument)
            : base()
        {
            // An invalid handle is rejected here, so every PdfSignature holds a usable handle from
            // the start.
            if (signatureHandle == XSignSession.XS_INVALID_HANDLE)
            {
                throw new ArgumentException("invalid signature handle");
            }
            if (pdfDocument == null)
            {
                throw new ArgumentNullException("pdfDocument");
            }
            // The parent is kept so CanDo can refuse calls once the document is disposed.
            mPdfDocument = pdfDocument;
            mHandle = signatureHandle;
            mAttributes = null;
            mDisposed = false;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PdfSignature()
        {
            Dispose(false);
        }

        /// <summary>
        /// All the methods of this object will throw an exception
        /// if Dispose has been called
        /// </summary>
        protected void CanDo()
        {
            // The checks run in this order, so a signature whose parent is disposed reports
            // ObjectDisposedException even if it was itself disposed too.
            if (mPdfDocument == null)
            {
                throw new InvalidOperationException("This object has been removed from the PDF document!");
            }
            if (mPdfDocument.Disposed)
            {
                throw new ObjectDisposedException("Parent PDF object already disposed!");
            }
            if (mDisposed)
            {
                throw new InvalidOperationException("PDF signature object has been disposed!");
            }
        }

        #endregion

        #region IDisposable members
        /// <summary>
        /// Signature handles are never freed here; only the flag is set. Native lifetime follows
        /// the parent document, and CanDo rejects further calls.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                mDisposed = true;
            }
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True if Dispose has been called on this object
        /// </summary>
        public bool Disposed
        {
            get { return mDisposed; }
        }

        #endregion

        /// <summary>
        /// CanDo runs first, so hashing a disposed signature, or one whose document is disposed,
        /// throws. A HashSet or Dictionary holding such a signature will then throw on lookup or
        /// removal.
        /// </summary>
        public override int GetHashCode()
        {
            CanDo();
            return mHandle.GetHashCode();
        }

        /// <summary>
        /// Equals throws on the same conditions as GetHashCode. Two wrappers count as equal when
        /// they share a native handle.
        /// </summary>
        public override bool Equals(object obj)
        {
            CanDo();
            PdfSignature signature = obj as PdfSignature;
            if (signature == null)
            {
                return false;
            }
            else
            {
                return mHandle == signature.mHandle;
            }
        }

        internal UInt32 Handle
        {
            get { return mHandle; }
        }

        #region IPDFSignature members

        public IPdfSignatureAttributes Attributes
        {
            get 
            {
                CanDo();
                // The attributes are fetched once and cached. Later changes to the signature are
                // not reflected.
                if (mAttributes == null)
                {
                    XS_PDF_ATTRIBUTES pdfAttributeStruct = getPdfAttributes();
                    mAttributes = new PdfSignatureAttributes(pdfAttributeStruct.SignerDN,
                        pdfAttributeStruct.Name,
                        pdfAttributeStruct.SigningTime,
                        pdfAttributeStruct.SignatureCoversWholeDocument,
                        pdfAttributeStruct.Revision,
                        pdfAttributeStruct.HasSignatureTimeStamp,
                        pdfAttributeStruct.Subfilter);
                }
                return mAttributes; 
            }
        }

        public XSignAdesTypes AdesType
        {
            get
            {
                CanDo();
                // Unlike Attributes, this value is queried from the library on every call.
                return (XSignAdesTypes)XSInformationUtils.XS_GetIntInformation(mHandle, XS_INFORMATION.XSI_ADES_TYPE);
            }
        }

        #region GetSignerCert

        private byte[] GetSignerCert()
        {
            using (XSignStruct<XS_BUFFER> xsData = new XSignStruct<XS_BUFFER>(XS_BUFFER.Empty))
            {
                XS_IO_DATA data = new XS_IO_DATA(xsData);
                    ErrorCodeParser.ParseResult(XS_GetSignerCert(mHandle, ref data));

                // The same read-back as in Save. It is null when the library supplies no buffer,
                // and Certificate then passes that null on.
                XS_BUFFER? buffer = XSignStruct<XS_BUFFER>.GetStruct(xsData.Pointer);
                return buffer != null ? buffer.Value.GetBytes() : null;
            }
        }

        #endregion GetSignerCert
        public X509Certificate2 Certificate
        {
            get 
            {
                CanDo();
                // The certificate is decoded once and cached for the life of this object.
                if(mCertificate == null)
                {
                    mCertificate = new X509Certificate2(GetSignerCert());
                }
                return mCertificate;
            }
        }

        public string Title
        {
            get 
            {
                // This goes through Certificate, so CanDo still guards the call. false selects the
                // subject name rather than the issuer.
                X509Certificate2 cert = Certificate;
                return cert.GetNameInfo(X509NameType.DnsName,false);
            }
        }
        #endregion

        /// <summary>
        /// The signer certificate (the same as Certificate).
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            return Certificate;
        }

        /// <summary>
        /// Whether this is a document timestamp rather than a signature.
        /// </summary>
        public bool IsTimeStamp
        {
            get { return Attributes.IsTimeStamp; }
        }

        /// <summary>
        /// The qualification of the signer certificate, from the signature attributes.
        /// </summary>
        public QCResult QCResult
        {
            get
            {
                CanDo();
                return XSInformationUtils.XS_GetAttributes2(mHandle).QCResult;
            }
        }

        /// <summary>
        /// When the certificate of the signature's timestamp expires; null without a timestamp.
        /// </summary>
        public DateTime? SignatureTimeStampCertExpiry
        {
            get
            {
                CanDo();
                return XSInformationUtils.XS_GetAttributes2(mHandle).SignatureTSCertExpiry;
            }
        }

        public IList<AttachedAttributeCert> GetAttachedAttributeCertificates()
        {
            CanDo();
            return XSInformationUtils.GetAttachedAttributeCertificates(mHandle);
        }

        /// <summary>
        /// The kinds of data added to the document after this signature (empty when the signature
        /// is the last change).
        /// </summary>
        public PdfUnsignedDataList UnsignedDataList
        {
            get
            {
                CanDo();
                return new PdfUnsignedDataList(getPdfAttributes().unsignedData);
            }
        }

        private XS_PDF_ATTRIBUTES getPdfAttributes()
        { 
            // The information id selects which native struct the library fills.
            return XSInformationUtils.XS_GetInformation<XS_PDF_ATTRIBUTES>(mHandle, (uint)XS_INFORMATION.XSI_PDF_ATTRIBUTES);
        }

        public XSignSignatureValidationResult Validate()
        {
            CanDo();

            // The raw return code is read instead of going through ParseResult first. That way the
            // two validation warnings become results rather than exceptions.
            FunctionResults result = (FunctionResults)XS_VerifyPDFSignature(mHandle, IntPtr.Zero);
            switch (result)
            {
                case FunctionResults.XSR_OK:
                    return XSignSignatureValidationResult.OK;
                case FunctionResults.XSR_INCOMPLETE_VALIDATION:
                    return XSignSignatureValidationResult.Incomplete;
                case FunctionResults.XSR_CERTIFICATE_INVALID:
                    return XSignSignatureValidationResult.Invalid;
                default:
                    // Other codes go to ParseResult. Any code it does not throw on is reported as
                    // Invalid.
                    ErrorCodeParser.ParseResult(result);
                    return XSignSignatureValidationResult.Invalid;
            }
        }

        /// <summary>
        /// Computes the hash of the signature's byte range and returns a base64 encoded string
        /// </summary>
        /// <returns></returns>
        public string GetUnsignedHashBase64()
        {
            CanDo();
            // The struct starts empty, and the library fills in the hash as base64 text.
            XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA getHashData = new XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA(null);
            ErrorCodeParser.ParseResult(XS_GetUnsignedHashPDFSignature(mHandle, ref getHashData));
            return getHashData.GetUnsignedHashValue();
        }

        /// <summary>
        /// Computes the hash of the signature's byte range and returns a byte array
        /// </summary>
        /// <returns></returns>
        public byte[] GetUnsignedHash()
        {
            CanDo();
            XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA getHashData = new XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA(null);
            ErrorCodeParser.ParseResult(XS_GetUnsignedHashPDFSignature(mHandle, ref getHashData));
            // A base64 value decodes to its byte length. For example, 44 characters give a 32-byte
            // hash. FromBase64String throws FormatException on malformed input.
            return Convert.FromBase64String(getHashData.GetUnsignedHashValue());
        }

        /// <summary>
        /// Sets the signed hash value, received as a base64 encoded string, but does not embed it into the document!
        /// The stream will only settle when the document is saved!
        /// </summary>
        /// <param name="hashValueb64"></param>
        public void SetSignedHashBase64(string hashValueb64)
        {
            CanDo();
            // The base64 text is passed as given, with no check made in managed code.
            using (XSignString str = new XSignString(hashValueb64))
            {
                XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA signHashData = new XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA(str);
                ErrorCodeParser.ParseResult(XS_SetSignedHashPDFSignature(mHandle, ref signHashData));
            }
        }

        /// <summary>
        /// Sets the signed hash value, received as a buffer (possibly obtained from an external source), but does not embed it into the document!
        /// The stream will only settle when the document is saved!
        /// </summary>
        /// <param name="hashValue"></param>
        public void SetSignedHash(byte[] hashValue)
        {
            CanDo();
            // The library takes the value only as a string, so the bytes are base64-encoded first.
            // For example, 256 bytes become 344 characters. A null array makes ToBase64String
            // throw ArgumentNullException.
            using (XSignString str = new XSignString(Convert.ToBase64String(hashValue)))
            {
                XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA signHashData = new XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA(str);
                ErrorCodeParser.ParseResult(XS_SetSignedHashPDFSignature(mHandle, ref signHashData));
            }
        }
    }

    #endregion
}

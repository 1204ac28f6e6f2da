using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    // Structs of the remote (mobile) signing entry points, Pack = 1 like the XS_ESIGN_* lists in
    // Functions.cs. Strings are UTF-8 char*, flags one byte.

    /// <summary>
    /// Custom parameters of a remote signing session: {structSize; char* pServiceProviderName;
    /// char* pMessage; char* pToken; uint8 documentStateProvided; char* pCertificateFilters;
    /// char* pEncryptionCertificateB64; char* pAttributeCertificateServiceId}. Unset strings are NULL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_CUSTOM_ESIGN_PARAMS
    {
        public uint structSize;
        public IntPtr pServiceProviderName;
        public IntPtr pMessage;
        public IntPtr pToken;
        public byte documentStateProvided;
        public IntPtr pCertificateFilters;
        public IntPtr pEncryptionCertificateB64;
        public IntPtr pAttributeCertificateServiceId;

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message)
            : this(serviceProviderName, message, null, false, null, null)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, XSignString token)
            : this(serviceProviderName, message, token, false, null, null)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, bool documentStateProvided)
            : this(serviceProviderName, message, null, documentStateProvided, null, null)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, XSignString token, bool documentStateProvided)
            : this(serviceProviderName, message, token, documentStateProvided, null, null)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, bool documentStateProvided,
            XSignString encryptionCertificateB64, XSignString attributeCertificateServiceId)
            : this(serviceProviderName, message, null, documentStateProvided, encryptionCertificateB64, attributeCertificateServiceId)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, XSignString token, bool documentStateProvided,
            XSignString encryptionCertificateB64, XSignString attributeCertificateServiceId)
            : this(serviceProviderName, message, token, documentStateProvided, null, encryptionCertificateB64, attributeCertificateServiceId)
        {
        }

        internal XS_CUSTOM_ESIGN_PARAMS(XSignString serviceProviderName, XSignString message, XSignString token, bool documentStateProvided,
            XSignString certificateFilters, XSignString encryptionCertificateB64, XSignString attributeCertificateServiceId)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_CUSTOM_ESIGN_PARAMS));
            pServiceProviderName = Ptr(serviceProviderName);
            pMessage = Ptr(message);
            pToken = Ptr(token);
            this.documentStateProvided = (byte)(documentStateProvided ? 1 : 0);
            pCertificateFilters = Ptr(certificateFilters);
            pEncryptionCertificateB64 = Ptr(encryptionCertificateB64);
            pAttributeCertificateServiceId = Ptr(attributeCertificateServiceId);
        }

        private static IntPtr Ptr(XSignString s)
        {
            return s == null ? IntPtr.Zero : s.Pointer;
        }
    }

    /// <summary>A QR code the engine renders: {structSize; uint32 qrType (QRType); XS_BUFFER buffer}; the engine fills the buffer.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_QR_BUFFER
    {
        public uint structSize;
        public uint qrType;
        public XS_BUFFER buffer;

        internal XS_QR_BUFFER(QRType type)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_QR_BUFFER));
            qrType = (uint)type;
            buffer = XS_BUFFER.Empty;
        }

        internal XS_BUFFER GetBuffer()
        {
            return buffer;
        }
    }

    /// <summary>Certificate poll input: {structSize; char* pCertURL}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_POLL_CERT
    {
        public uint structSize;
        public IntPtr pCertURL;

        internal XS_POLL_CERT(XSignString certURL)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_POLL_CERT));
            pCertURL = certURL.Pointer;
        }
    }

    /// <summary>Signed-hash poll input: {structSize; char* pUnsignedHashURL; char* pSignedHashURL; XS_ESIGN_HASH_LIST* pUnsignedHashes; uint8 usePKCS7}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_POLL_SIGNED
    {
        public uint structSize;
        public IntPtr pUnsignedHashURL;
        public IntPtr pSignedHashURL;
        public IntPtr pUnsignedHashes;
        public byte usePKCS7;

        internal XS_POLL_SIGNED(XSignString unsignedHashURL, XSignString signedHashURL, XSignStruct<XS_ESIGN_HASH_LIST> unsignedHashes, bool usePKCS7)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_POLL_SIGNED));
            pUnsignedHashURL = unsignedHashURL.Pointer;
            pSignedHashURL = signedHashURL.Pointer;
            pUnsignedHashes = unsignedHashes.Pointer;
            this.usePKCS7 = (byte)(usePKCS7 ? 1 : 0);
        }
    }

    /// <summary>Poll timing: {structSize; int64 pollDelay (ms); double pollTimeout (s)}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ESIGN_POLL_OPTIONS
    {
        public uint structSize;
        public long pollDelay;
        public double pollTimeout;

        internal XS_ESIGN_POLL_OPTIONS(long pollDelay, double pollTimeout)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ESIGN_POLL_OPTIONS));
            this.pollDelay = pollDelay;
            this.pollTimeout = pollTimeout;
        }
    }

    /// <summary>One document of a session: {char* pName; char* pUrl; char* pDownloadUrlExpiry}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ESIGN_DOCUMENT
    {
        public IntPtr pName;
        public IntPtr pUrl;
        public IntPtr pDownloadUrlExpiry;

        internal XS_ESIGN_DOCUMENT(XSignString name, XSignString url, XSignString downloadUrlExpiry)
        {
            pName = name.Pointer;
            pUrl = url.Pointer;
            pDownloadUrlExpiry = downloadUrlExpiry.Pointer;
        }
    }

    /// <summary>One document with its hash: {char* pName; char* pUrl; char* pDownloadUrlExpiry; char* pHash}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ESIGN_DOCUMENT_WITH_HASH
    {
        public IntPtr pName;
        public IntPtr pUrl;
        public IntPtr pDownloadUrlExpiry;
        public IntPtr pHash;

        internal XS_ESIGN_DOCUMENT_WITH_HASH(XSignString name, XSignString url, XSignString downloadUrlExpiry, XSignString hash)
        {
            pName = name.Pointer;
            pUrl = url.Pointer;
            pDownloadUrlExpiry = downloadUrlExpiry.Pointer;
            pHash = hash.Pointer;
        }
    }

    /// <summary>The state of one document: {char* pDocumentId (NULL: by position); char* pState; char* pComment}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ESIGN_DOCUMENT_STATE
    {
        public IntPtr pDocumentId;
        public IntPtr pState;
        public IntPtr pComment;

        internal XS_ESIGN_DOCUMENT_STATE(XSignString state, XSignString comment)
        {
            pDocumentId = IntPtr.Zero;
            pState = state.Pointer;
            pComment = comment.Pointer;
        }

        internal XS_ESIGN_DOCUMENT_STATE(XSignString documentId, XSignString state, XSignString comment)
        {
            pDocumentId = documentId.Pointer;
            pState = state.Pointer;
            pComment = comment.Pointer;
        }
    }

    /// <summary>One document id of XS_ESIGN_DOCUMENT_ID_LIST: {char* mDocumentId}.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ESIGN_DOCUMENT_ID
    {
        public IntPtr mDocumentId;
    }

    /// <summary>One hash, Base64 text: {char* mHash}. A class so PtrToStructure can fill it in place.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal class XS_ESIGN_HASH
    {
        public IntPtr mHash;

        internal XS_ESIGN_HASH(XSignString hash)
        {
            mHash = hash.Pointer;
        }
    }
}

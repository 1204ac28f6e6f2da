using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net.ASiC
{
    /// <summary>
    /// C structure for XS_ASiC_GetUnsignedHash interface function
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ASIC_GET_UNSIGNED_HASH_DATA
    {
        /// <summary>
        /// Set to the marshalled size of the struct in every constructor; field order must match
        /// the C structure.
        /// </summary>
        UInt32    structSize; // = sizeof(XS_ASIC_GET_UNSIGNED_HASH_DATA)
        IntPtr    pHashValue;
    
        /// <summary>
        /// Initializes a new instance of the <see cref="XS_ASIC_GET_UNSIGNED_HASH_DATA"/> struct.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        internal XS_ASIC_GET_UNSIGNED_HASH_DATA(XSignString hashValue)
        {
            // Marshal.SizeOf gives the unmanaged size, including padding for IntPtr on 64-bit.
            structSize = (UInt32)Marshal.SizeOf(typeof(XS_ASIC_GET_UNSIGNED_HASH_DATA));

            // A null string leaves the pointer zero so the engine can supply its own output.
            if(hashValue == null)            
                pHashValue = IntPtr.Zero;
            else
                pHashValue = hashValue.Pointer;
        }

        /// <summary>
        /// Gets the unsigned hash value.
        /// </summary>
        internal String GetUnsignedHashValue()
        {
            // A zero pointer means the engine returned no hash.
            if (pHashValue == IntPtr.Zero)
                return null;

            return XSignString.GetString(this.pHashValue);
        }
    }

    /// <summary>
    /// C structure for XS_ASiC_InsertDocument interface function
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ASIC_INSERT_DOCUMENT_DATA
    {
        UInt32    structSize; // = sizeof(XS_ASIC_INSERT_DOCUMENT_DATA)
        IntPtr    pFilePath;
        IntPtr    pBuffer;
        IntPtr    pURI;

        internal XS_ASIC_INSERT_DOCUMENT_DATA(XSignString filePath, XSignString uriInContainer)
        {
            // Exactly one source is set: file path here, buffer in the other constructor; the
            // unused pointer stays zero.
            structSize = (UInt32)Marshal.SizeOf(typeof(XS_ASIC_INSERT_DOCUMENT_DATA));
            
            // filePath and uriInContainer must not be null and must outlive the native call.
            pFilePath = filePath.Pointer;
            pBuffer = IntPtr.Zero;
            pURI = uriInContainer.Pointer;
        }

        internal XS_ASIC_INSERT_DOCUMENT_DATA(XSignStruct<XS_BUFFER> buffer, XSignString uriInContainer)
        {
            structSize = (UInt32)Marshal.SizeOf(typeof(XS_ASIC_INSERT_DOCUMENT_DATA));
            
            // Buffer source: the file path pointer stays zero.
            pFilePath = IntPtr.Zero;
            pBuffer = buffer.Pointer;
            pURI = uriInContainer.Pointer;
        }
    }
    
    /// <summary>
    /// C structure for XS_ASiC_SetSignedHash interface function
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_ASIC_SET_SIGNED_HASH_DATA
    {
        UInt32    structSize; // = sizeof(XS_ASIC_SET_SIGNED_HASH_DATA)
        IntPtr    pHashValue;
        /// <summary>
        /// UInt32 matches the native field width; AddTimeStamp is cast to it.
        /// </summary>
        UInt32    addTimeStamp;
    
        /// <summary>
        /// Initializes a new instance of the <see cref="XS_ASIC_SET_SIGNED_HASH_DATA"/> struct.
        /// </summary>
        /// <param name="hashValue">The hash value.</param>
        /// <param name="addTS">The add TS.</param>
        internal XS_ASIC_SET_SIGNED_HASH_DATA(XSignString hashValue, AddTimeStamp addTS)
        {
            // Field layout must match the C structure; the size lets the engine check it.
            structSize = (UInt32)Marshal.SizeOf(typeof(XS_ASIC_SET_SIGNED_HASH_DATA));

            if (hashValue == null)
                pHashValue = IntPtr.Zero;
            else
                pHashValue = hashValue.Pointer;

            // The enum value is passed as its raw number.
            addTimeStamp = (UInt32)addTS;
        }
    }

    /// <summary>
    /// C structure for XS_ASiC_SignDocuments interface function
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct XS_ASIC_SIGN_DATA
    {
        UInt32    structSize;            // = sizeof(XS_ASIC_SIGN_DATA)
        IntPtr    pSignatureName;
        UInt32    signatureType;
        IntPtr    pSignProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="XS_ASIC_SIGN_DATA"/> struct.
        /// </summary>
        /// <param name="signatureName">Name of the signature.</param>
        /// <param name="signatureType">Type of the signature.</param>
        /// <param name="pSignProperties">The p sign properties.</param>
        internal XS_ASIC_SIGN_DATA(XSignString signatureName, XS_SIG_TYPE signatureType, IntPtr pSignProperties)
        {
            // signatureName must not be null and must stay alive while the engine uses this
            // struct.
            structSize = (UInt32)Marshal.SizeOf(typeof(XS_ASIC_SIGN_DATA));

            pSignatureName = signatureName.Pointer;
            this.signatureType = (UInt32)signatureType;
            // Passed through as given; IntPtr.Zero passes no sign properties.
            this.pSignProperties = pSignProperties;
        }
    }

    /// <summary>
    /// C structure for XS_ASiC_OpenContainer interface function
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_OPEN_ASIC_CONTAINER_DATA
    {
        UInt32    structSize;      // = sizeof(XS_OPEN_ASIC_CONTAINER_DATA)
        IntPtr    pFilePath;       // NULL if Buffer is used instead
        IntPtr    pBuffer;         // ptr to XS_BUFFER, NULL if FilePath is used instead
        UInt32    docSizeLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="XS_OPEN_ASIC_CONTAINER_DATA"/> struct.
        /// </summary>
        /// <param name="filePath">The file path.</param>
		internal XS_OPEN_ASIC_CONTAINER_DATA(XSignString filePath)
        {
            // docSizeLimit 0 is passed in both constructors; only one of pFilePath and pBuffer is
            // set.
            structSize   = (UInt32)Marshal.SizeOf(typeof(XS_OPEN_ASIC_CONTAINER_DATA));
            pFilePath    = filePath.Pointer;
            pBuffer      = IntPtr.Zero;
            docSizeLimit = 0;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="XS_OPEN_ASIC_CONTAINER_DATA"/> struct.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
		internal XS_OPEN_ASIC_CONTAINER_DATA(XSignStruct<XS_BUFFER> buffer)
        {
            structSize   = (UInt32)Marshal.SizeOf(typeof(XS_OPEN_ASIC_CONTAINER_DATA));
            pFilePath    = IntPtr.Zero;
            // Buffer source: pFilePath stays zero as the C comment requires.
            pBuffer      = buffer.Pointer;
            docSizeLimit = 0;
		}
    }
}

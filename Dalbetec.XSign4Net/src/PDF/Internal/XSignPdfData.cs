/*
 * Native input and output records for the PDF entry points, laid out with natural alignment. Each
 * record's constructor fills structSize from Marshal.SizeOf and turns managed wrappers into raw
 * pointers, with NULL for an absent part. Only XS_ADD_PDF_METADATA_DATA allocates memory of its
 * own, and its Dispose frees it. The other records only borrow pointers held by XSignString,
 * XSignStruct or XSignSecureString objects. The attribute and hash records are read back after the
 * engine fills them, and their accessors turn the pointers into strings, bools and dates.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.Internal;
#endregion

namespace Dalbetec.XSign4Net.PDF.Internal
{
    // Structs of the PDF entry points: natural alignment (unlike the Pack = 1
    // structs in XSignPdf.cs); strings are UTF-8 char*, flags one byte.

    /// <summary>XS_OpenPDFDocument input: {structSize; char* pFilePath; XS_BUFFER* pBuffer; uint8 validate; char* pPassword}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_OPEN_PDF_DOCUMENT_DATA
    {
        /// <summary>
        /// With natural alignment on 64-bit, the fields sit at offsets 0, 8, 16, 24 and 32, giving
        /// 40 bytes. On 32-bit they sit at 0, 4, 8, 12 and 16, giving 20 bytes.
        /// </summary>
        public uint structSize;
        public IntPtr pFilePath;
        public IntPtr pBuffer;
        public byte validatePDF;
        public IntPtr pPassword;

        /// <summary>
        /// The four public constructors all lead to the private one. Each supplies either a file
        /// path or a buffer, and the password is optional.
        /// </summary>
        internal XS_OPEN_PDF_DOCUMENT_DATA(XSignString filePath, bool validatePDF) : this(filePath, null, validatePDF, null)
        {
        }

        internal XS_OPEN_PDF_DOCUMENT_DATA(XSignString filePath, bool validatePDF, XSignSecureString password) : this(filePath, null, validatePDF, password)
        {
        }

        internal XS_OPEN_PDF_DOCUMENT_DATA(XSignStruct<XS_BUFFER> buffer, bool validatePDF) : this(null, buffer, validatePDF, null)
        {
        }

        internal XS_OPEN_PDF_DOCUMENT_DATA(XSignStruct<XS_BUFFER> buffer, bool validatePDF, XSignSecureString password) : this(null, buffer, validatePDF, password)
        {
        }

        private XS_OPEN_PDF_DOCUMENT_DATA(XSignString filePath, XSignStruct<XS_BUFFER> buffer, bool validatePDF, XSignSecureString password)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_OPEN_PDF_DOCUMENT_DATA));
            // Only the pointers are copied; the struct neither owns nor frees what they point to,
            // so the objects passed in must stay alive until the engine call returns.
            pFilePath = filePath == null ? IntPtr.Zero : filePath.Pointer;
            pBuffer = buffer == null ? IntPtr.Zero : buffer.Pointer;
            this.validatePDF = (byte)(validatePDF ? 1 : 0);
            pPassword = password == null ? IntPtr.Zero : password.Pointer;
        }
    }

    /// <summary>XS_SavePDFDocument input: {structSize; char* pFilePath; XS_BUFFER* pBuffer}; the engine writes the file or fills the buffer.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_SAVE_PDF_DOCUMENT_DATA
    {
        public uint structSize;
        public IntPtr pFilePath;
        public IntPtr pBuffer;

        internal XS_SAVE_PDF_DOCUMENT_DATA(XSignString filePath)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SAVE_PDF_DOCUMENT_DATA));
            // filePath must not be null here, because its Pointer is read without a check.
            pFilePath = filePath.Pointer;
            pBuffer = IntPtr.Zero;
        }

        internal XS_SAVE_PDF_DOCUMENT_DATA(XSignStruct<XS_BUFFER> buffer)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_SAVE_PDF_DOCUMENT_DATA));
            pFilePath = IntPtr.Zero;
            pBuffer = buffer.Pointer;
        }
    }

    /// <summary>XS_VerifyPDFDocument input: {structSize; uint8 ignoreUnknownSubfilterFlags; uint8 allowEmptyPDF; uint32 ignoreModificationCheckError}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_VERIFY_PDF_DOCUMENT_DATA
    {
        /// <summary>
        /// The two flag bytes share one word, and two padding bytes place
        /// ignoreModificationCheckError at offset 8. The total is 12 bytes.
        /// </summary>
        public uint structSize;
        public byte ignoreUnknownSubfilterFlags;
        public byte allowEmptyPDF;
        public uint ignoreModificationCheckError;

        internal XS_VERIFY_PDF_DOCUMENT_DATA(bool ignoreUnknownSubfilterFlags, bool allowEmptyPDF, PDFIgnoreModificationCheckError ignoreModificationCheckError)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_VERIFY_PDF_DOCUMENT_DATA));
            this.ignoreUnknownSubfilterFlags = (byte)(ignoreUnknownSubfilterFlags ? 1 : 0);
            this.allowEmptyPDF = (byte)(allowEmptyPDF ? 1 : 0);
            // The enum value is passed to the engine as its raw number.
            this.ignoreModificationCheckError = (uint)ignoreModificationCheckError;
        }
    }

    /// <summary>XS_PDFAddTimeStamp input: {structSize; uint8 preserveSize; uint32 ignoreModificationCheckError}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_PDF_ADD_TIMESTAMP_DATA
    {
        public uint structSize;
        /// <summary>
        /// Three padding bytes follow preserveSize, so ignoreModificationCheckError sits at offset
        /// 8 and the struct is 12 bytes.
        /// </summary>
        public byte preserveSize;
        public uint ignoreModificationCheckError;

        internal XS_PDF_ADD_TIMESTAMP_DATA(bool preserveSize, PDFIgnoreModificationCheckError ignoreModificationCheckError)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_PDF_ADD_TIMESTAMP_DATA));
            this.preserveSize = (byte)(preserveSize ? 1 : 0);
            this.ignoreModificationCheckError = (uint)ignoreModificationCheckError;
        }
    }

    /// <summary>XS_PDFAddAttachment input, passed by pointer: {structSize; char* pDescription; XS_IO_DATA attachment}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XS_ADD_PDF_ATTACHMENT_DATA
    {
        public uint structSize;
        public IntPtr pDescription;
        public XS_IO_DATA attachment;

        internal XS_ADD_PDF_ATTACHMENT_DATA(XSignString description, XS_IO_DATA attachment)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ADD_PDF_ATTACHMENT_DATA));
            // description must not be null, because its Pointer is read without a check.
            pDescription = description.Pointer;
            this.attachment = attachment;
        }
    }

    /// <summary>
    /// XS_PDFAddMetadata input, passed by pointer: {structSize; uint32 count; XS_KEY_AND_VALUE* pEntries}.
    /// The entries and their UTF-8 strings are allocated here and freed by Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class XS_ADD_PDF_METADATA_DATA : IDisposable
    {
        public uint structSize;
        public uint count;
        public IntPtr pEntries;

        internal XS_ADD_PDF_METADATA_DATA(IDictionary<string, string> metadata)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_ADD_PDF_METADATA_DATA));
            // Null or empty metadata leaves pEntries at zero and count at 0, so the engine gets an
            // empty list and Dispose has nothing to free.
            if (metadata == null || metadata.Count == 0)
            {
                return;
            }
            int entrySize = Marshal.SizeOf(typeof(XS_KEY_AND_VALUE));
            // All entries share one block of entrySize × Count bytes, so three pairs take exactly
            // three entry slots.
            pEntries = Marshal.AllocHGlobal(entrySize * metadata.Count);
            foreach (KeyValuePair<string, string> pair in metadata)
            {
                XS_KEY_AND_VALUE entry = new XS_KEY_AND_VALUE { pKey = AllocString(pair.Key), pValue = AllocString(pair.Value) };
                // count grows only after an entry is written, so it always says how many entries
                // Dispose must free. The fDeleteOld argument is false because the block is fresh.
                Marshal.StructureToPtr(entry, new IntPtr(pEntries.ToInt64() + count * entrySize), false);
                count++;
            }
        }

        private static IntPtr AllocString(string value)
        {
            // A null key or value becomes an empty string. The UTF-8 bytes get a zero terminator,
            // so "Cím" takes 4 bytes and 5 are allocated.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value ?? "");
            IntPtr p = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, p, bytes.Length);
            Marshal.WriteByte(p, bytes.Length, 0);
            return p;
        }

        public void Dispose()
        {
            // Each entry is read back so that its key and value strings are freed before the block
            // that holds them.
            if (pEntries != IntPtr.Zero)
            {
                int entrySize = Marshal.SizeOf(typeof(XS_KEY_AND_VALUE));
                for (int i = 0; i < count; i++)
                {
                    XS_KEY_AND_VALUE entry = (XS_KEY_AND_VALUE)Marshal.PtrToStructure(new IntPtr(pEntries.ToInt64() + i * entrySize), typeof(XS_KEY_AND_VALUE));
                    Marshal.FreeHGlobal(entry.pKey);
                    Marshal.FreeHGlobal(entry.pValue);
                }
                Marshal.FreeHGlobal(pEntries);
                // Zeroing the pointer and count makes a second Dispose do nothing.
                pEntries = IntPtr.Zero;
            }
            count = 0;
        }
    }

    /// <summary>XS_GetUnsignedHashPDFSignature in/out: {structSize; char* pBase64Hash}; the engine sets the hash.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA
    {
        private uint structSize;
        private IntPtr pHashValue;

        internal XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA(XSignString hashValue)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_GET_UNSIGNED_HASH_PDF_SIGNATURE_DATA));
            // A null wrapper sends NULL. Otherwise the engine receives the wrapper's buffer, and
            // the hash is read from pHashValue after the call.
            pHashValue = hashValue == null ? IntPtr.Zero : hashValue.Pointer;
        }

        internal string GetUnsignedHashValue()
        {
            // This reads whatever pointer the field holds at the moment, so it gives the engine's
            // hash only on a copy that the engine has filled in.
            return pHashValue == IntPtr.Zero ? null : XSignString.GetString(pHashValue);
        }
    }

    /// <summary>Kinds of data added after a signature, one byte each: {uint32 m_Count; uint8* m_UnsignedDataType}.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_PDF_UNSIGNED_DATA_LIST
    {
        public uint m_Count;
        /// <summary>
        /// Points to m_Count bytes, one per kind of data added after the signature.
        /// </summary>
        public IntPtr m_UnsignedDataType;
    }

    /// <summary>
    /// The attributes of a PDF signature, XS_GetInformation(sig, XSI_PDF_ATTRIBUTES):
    /// {structSize; char* pSignerDN; char* pName; char* pSigningTime (ISO-8601); uint8 coversWholeDocument;
    /// char* pRevision; uint8 hasSignatureTimeStamp (1: the signature is a document timestamp);
    /// char* pSubfilter; XS_PDF_UNSIGNED_DATA_LIST unsignedData}.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XS_PDF_ATTRIBUTES
    {
        /// <summary>
        /// On 64-bit the layout runs as follows: pSignerDN 8, pName 16, pSigningTime 24 and the
        /// flag 32, then pRevision 40 and the time-stamp flag 48, then pSubfilter 56. The embedded
        /// list takes m_Count at 64 and its pointer at 72, for 80 bytes in all.
        /// </summary>
        public uint structSize;
        public IntPtr pSignerDN;
        public IntPtr pName;
        public IntPtr pSigningTime;
        public byte signatureCoversWholeDocument;
        public IntPtr pRevision;
        public byte hasSignatureTimeStamp;
        public IntPtr pSubfilter;
        public XS_PDF_UNSIGNED_DATA_LIST unsignedData;

        internal string SignerDN { get { return XSInformationUtils.Str(pSignerDN); } }
        internal string Name { get { return XSInformationUtils.Str(pName); } }
        /// <summary>
        /// The ISO-8601 text is parsed through XSignString.GetDateTime.
        /// </summary>
        internal DateTime? SigningTime { get { return XSignString.GetDateTime(pSigningTime); } }
        internal bool SignatureCoversWholeDocument { get { return signatureCoversWholeDocument != 0; } }
        internal string Revision { get { return XSInformationUtils.Str(pRevision); } }
        internal bool HasSignatureTimeStamp { get { return hasSignatureTimeStamp != 0; } }
        /// <summary>
        /// unsignedData has no accessor; callers read its count and byte array directly.
        /// </summary>
        internal string Subfilter { get { return XSInformationUtils.Str(pSubfilter); } }
    }
}

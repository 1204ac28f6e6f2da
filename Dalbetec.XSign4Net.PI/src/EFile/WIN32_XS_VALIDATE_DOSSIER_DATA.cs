/*
 * Windows layout of the dossier validation data passed to the native library. It implements
 * IXS_VALIDATE_DOSSIER_DATA with properties over private fields, so callers can fill this struct
 * or the sequential non-Windows variant through the same interface. Explicit offsets fix each
 * field's byte position regardless of field size or alignment.
 */
using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Packed layout with explicit offsets and no padding, so each uint follows its bytes directly:
    /// 4 + 1 + 1 + 1 gives offset 7, then 7 + 4 gives 11.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet=CharSet.Unicode, Pack=1)]
    internal struct WIN32_XS_VALIDATE_DOSSIER_DATA : IXS_VALIDATE_DOSSIER_DATA
    {
        [FieldOffset(0)]
        private uint mStructSize;

        /// <summary>
        /// The three byte flags take offsets 4, 5 and 6, straight after the 4-byte size.
        /// </summary>
        [FieldOffset(4)]
        private byte mRecursive;

        [FieldOffset(5)]
        private byte mForceValidateAllSignatures;

        [FieldOffset(6)]
        private byte mShowProperties;

        [FieldOffset(7)]
        private uint mTruncateToXAdESType;

        [FieldOffset(11)]
        private uint mAddTimestamp;

        /// <summary>
        /// mAddTimestamp spans 11 to 14, so this byte sits at 15 and the pointer starts at 16.
        /// </summary>
        [FieldOffset(15)]
        private byte mCheckDocumentFormat;

        /// <summary>
        /// Offset 20 assumes a 4-byte IntPtr; in a 64-bit process mPOut would overlap
        /// mTruncateToSignatureLevel.
        /// </summary>
        [FieldOffset(16)]
        private IntPtr mPOut;

        /// <summary>
        /// With a 4-byte pointer this uint spans 20 to 23, for a total size of 24 bytes.
        /// </summary>
        [FieldOffset(20)]
        private uint mTruncateToSignatureLevel;
        /// <summary>
        /// This is a struct, so a setter called through a boxed interface reference changes only
        /// the boxed copy.
        /// </summary>
        public uint StructSize { get { return mStructSize; } set { mStructSize = value; } }

        public byte Recursive { get { return mRecursive; } set { mRecursive = value; } }

        public byte ForceValidateAllSignatures { get { return mForceValidateAllSignatures; } set { mForceValidateAllSignatures = value; } }

        public byte ShowProperties { get { return mShowProperties; } set { mShowProperties = value; } }

        public uint TruncateToXAdESType { get { return mTruncateToXAdESType; } set { mTruncateToXAdESType = value; } }

        public uint AddTimestamp { get { return mAddTimestamp; } set { mAddTimestamp = value; } }

        public byte CheckDocumentFormat { get { return mCheckDocumentFormat; } set { mCheckDocumentFormat = value; } }

        public IntPtr POut { get { return mPOut; } set { mPOut = value; } }

        public uint TruncateToSignatureLevel { get { return mTruncateToSignatureLevel; } set { mTruncateToSignatureLevel = value; } }
    }
}

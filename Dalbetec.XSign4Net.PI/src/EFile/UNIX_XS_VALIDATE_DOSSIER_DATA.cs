/*
 * Managed mirror of the dossier-validation options struct using default sequential alignment,
 * exposing each field through the plain get/set properties that IXS_VALIDATE_DOSSIER_DATA
 * requires.
 */
using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.Internal
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct UNIX_XS_VALIDATE_DOSSIER_DATA : IXS_VALIDATE_DOSSIER_DATA
    {
        private uint mStructSize;

        private byte mRecursive;

        private byte mForceValidateAllSignatures;

        private byte mShowProperties;

        /// <summary>
        /// Unlike the Pack=1 WIN32 variant, default alignment pads after the three bytes, so this
        /// field sits at offset 8 rather than 7, and the next uint at 12.
        /// </summary>
        private uint mTruncateToXAdESType;

        private uint mAddTimestamp;

        private byte mCheckDocumentFormat;
        
        /// <summary>
        /// After the byte at 16 the pointer aligns to its own width: offset 20 in a 32-bit process
        /// and 24 in a 64-bit one, putting the last uint at 24 or 32.
        /// </summary>
        private IntPtr mPOut;

        private uint mTruncateToSignatureLevel;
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

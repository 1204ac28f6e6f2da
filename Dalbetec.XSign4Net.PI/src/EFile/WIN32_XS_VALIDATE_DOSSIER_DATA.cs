using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Packed layout with no padding, so each uint follows its bytes directly: 4 + 1 + 1 + 1 gives
    /// offset 7, then 7 + 4 gives 11.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=1)]
    internal struct WIN32_XS_VALIDATE_DOSSIER_DATA : IXS_VALIDATE_DOSSIER_DATA
    {
        private uint mStructSize;

        private byte mRecursive;

        private byte mForceValidateAllSignatures;

        private byte mShowProperties;

        private uint mTruncateToXAdESType;

        private uint mAddTimestamp;

        private byte mCheckDocumentFormat;

        /// <summary>
        /// The pointer's width follows the process bitness, so the last field is at offset 20 in a
        /// 32-bit process and at 24 in a 64-bit one.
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

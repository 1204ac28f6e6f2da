/*
 * Copies a SecureString's characters into one zero-terminated unmanaged byte buffer in
 * XSignString's character encoding. The constructor works through three temporary copies: the
 * unmanaged Unicode copy, a char array and an encoded byte array. It clears or overwrites each of
 * them in finally, whether or not encoding succeeded. Pointer hands out the buffer until Dispose
 * writes random bytes over it and frees it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;

namespace Dalbetec.XSign4Net.Internal
{
    class XSignSecureString : IDisposable
    {
        private IntPtr mPointer;
        /// <summary>
        /// Shared by all instances and seeded from the clock; it only supplies the filler values
        /// written over buffers.
        /// </summary>
        private static Random mRnd = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// Number of encoded bytes, not counting the terminator; it sets the allocation size and
        /// how many bytes are later overwritten.
        /// </summary>
        private int mConvertedBytesCount;

        /// <summary>
        /// Initializes a new instance of the XSignSecureString class.
        /// </summary>
        /// <param name="secureString">The secure string to store.</param>
        internal XSignSecureString(System.Security.SecureString secureString)
        {
            IntPtr TmpPtr = IntPtr.Zero;
            char[] TmpSecuredChars = null;
            byte[] TmpConvertedBytes = null;

            try
            {
                TmpPtr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                TmpSecuredChars = new char[secureString.Length];
                Marshal.Copy(TmpPtr, TmpSecuredChars, 0, secureString.Length);
                // Upper bound for the encoding; the extra byte holds the terminator.
                int TmpRequiredByteCount = XSignString.XSignCharEncoding.GetMaxByteCount(TmpSecuredChars.Length);
                TmpConvertedBytes = new byte[TmpRequiredByteCount + 1];
                // Example: if GetBytes yields 5 bytes, the terminator goes at index 5 and 6 bytes
                // are allocated and copied.
                mConvertedBytesCount = XSignString.XSignCharEncoding.GetBytes(TmpSecuredChars, 0, secureString.Length, TmpConvertedBytes, 0);
                TmpConvertedBytes[mConvertedBytesCount] = 0;
                mPointer = Marshal.AllocHGlobal(mConvertedBytesCount + 1);
                Marshal.Copy(TmpConvertedBytes, 0, mPointer, mConvertedBytesCount + 1);
            }
            finally
            {
                if (TmpPtr != IntPtr.Zero)
                {
                    // Zeroes the unmanaged Unicode copy before freeing it.
                    Marshal.ZeroFreeGlobalAllocUnicode(TmpPtr);
                }
                if (TmpConvertedBytes != null)
                {
                    // Overwrites only the encoded bytes and terminator; any slack up to the max
                    // byte count is not touched.
                    for (int i = 0; i < mConvertedBytesCount + 1; i++)
                    {
                        // Next(255) yields values 0 to 254.
                        TmpConvertedBytes[i] = (byte)mRnd.Next(255);
                    }
                }
                if (TmpSecuredChars != null)
                {
                    for (int i = 0; i < TmpSecuredChars.Length; i++)
                    {
                        TmpSecuredChars[i] = (char)mRnd.Next(65535);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the allocated unmanaged pointer. This value is used internally
        /// by either the <see cref="Dalbetec.XSign4Net.PI.PDFSig"/> or the <see cref="Dalbetec.XSign4Net.PI.XMLSign"/>
        /// class and should not be modified.
        /// </summary>
        public IntPtr Pointer
        {
            get
            {
                // Dispose resets mPointer to zero, so any use after disposal throws here instead
                // of returning a freed address.
                if (mPointer == IntPtr.Zero)
                {
                    throw new ObjectDisposedException("XSignString object disposed.");
                }
                return mPointer;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the allocated unmanaged memory.
        /// </summary>
        public void Dispose()
        {
            if (mPointer != IntPtr.Zero)
            {
                // The full buffer, terminator included, gets random bytes before it is freed; a
                // second Dispose does nothing because mPointer is then zero.
                byte[] NullData = new byte[mConvertedBytesCount + 1];
                mRnd.NextBytes(NullData);
                Marshal.Copy(NullData, 0, mPointer, mConvertedBytesCount + 1);
                Marshal.FreeHGlobal(mPointer);
                mPointer = IntPtr.Zero;
            }
        }

        #endregion
    }
}

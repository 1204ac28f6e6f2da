using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Copies a managed byte array into HGlobal memory and exposes it as an XS_BUFFER. Dispose
    /// frees that memory.
    /// </summary>
    class XSignBuffer : IDisposable
    {
        private XS_BUFFER mBuffer;

        /// <summary>
        /// Initializes a new instance of the XSignBuffer class.
        /// </summary>
        /// <param name="byteArray">Byte array to store.</param>
        internal XSignBuffer(byte[] byteArray)
        {
            if (byteArray == null)
            {
                // A null array becomes a zero pointer with length 0. Dispose then has nothing to
                // free.
                mBuffer.pBuffer = IntPtr.Zero;
                mBuffer.bufferLength = 0U;
            }
            else
            {
                mBuffer.pBuffer = Marshal.AllocHGlobal(byteArray.Length);
                Marshal.Copy(byteArray, 0, mBuffer.pBuffer, byteArray.Length);
                // For example, a 1024-byte array gives bufferLength 1024U.
                mBuffer.bufferLength = Convert.ToUInt32(byteArray.Length);
            }
        }

        /// <summary>
        /// Return with the native struct XS_BUFFER produced by this
        /// managed container.
        /// </summary>
        internal XS_BUFFER Buffer
        {
            get
            {
                // This returns a copy of the struct. The copy shares pBuffer, so it is invalid
                // once Dispose has run.
                return mBuffer;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the allocated unmanaged memory.
        /// </summary>
        public void Dispose()
        {
            // mBuffer.pBuffer is reset to IntPtr.Zero after it is freed.
            if (mBuffer.pBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(mBuffer.pBuffer);
                mBuffer.pBuffer = IntPtr.Zero;
            }
        }

        #endregion
    }
}

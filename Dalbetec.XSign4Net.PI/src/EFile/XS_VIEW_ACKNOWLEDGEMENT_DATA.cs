/*
 * Interop struct that GetInstance creates with its marshaled size and no buffer; once pBuffer and
 * bufferLength are set, GetBytes copies that many bytes into a managed array.
 */
namespace Dalbetec.XSign4Net.PI.EFile
{
	#region XS_VIEW_ACKNOWLEDGEMENT_DATA
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    struct XS_VIEW_ACKNOWLEDGEMENT_DATA
    {
        uint structSize;
        IntPtr pBuffer;
        uint bufferLength;

        internal static XS_VIEW_ACKNOWLEDGEMENT_DATA GetInstance()
        {
            XS_VIEW_ACKNOWLEDGEMENT_DATA viewAckData = new XS_VIEW_ACKNOWLEDGEMENT_DATA ();

            // structSize carries the marshaled size of this struct, like the size field of the
            // other interop structs.
            viewAckData.structSize = (uint)Marshal.SizeOf (typeof (XS_VIEW_ACKNOWLEDGEMENT_DATA));
            viewAckData.pBuffer = IntPtr.Zero;
            viewAckData.bufferLength = 0;

            return viewAckData;
        }


        internal byte[] GetBytes()
        {
            // A zero pointer gives null, not an empty array; a nonzero pointer with length 0 gives
            // an empty array.
            if (pBuffer == IntPtr.Zero)
                return null;

            byte[] bytes = new byte[bufferLength];
            Marshal.Copy(pBuffer, bytes, 0, bytes.Length);

            return bytes;
         }
    }
    #endregion
}

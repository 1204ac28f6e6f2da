/*
 * Options struct for creating an acknowledgement from a path alone; the file, hash and comment
 * pointers are left zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    internal struct XS_CREATE_ACKNOWLEDGEMENT_DATA
    {
        private uint   structSize;

        private IntPtr pFilePath;
        private IntPtr pFile;
        private IntPtr pFileHash;
        private IntPtr pCommentDoc;

        internal XS_CREATE_ACKNOWLEDGEMENT_DATA(XSignString dossierPath)
        {
            structSize = (uint)Marshal.SizeOf(typeof(XS_CREATE_ACKNOWLEDGEMENT_DATA));
            // The struct borrows the string's pointer, so dossierPath must stay undisposed until
            // the native call using this struct returns.
            pFilePath = dossierPath.Pointer;
            pFile = IntPtr.Zero;
            pFileHash = IntPtr.Zero;
            pCommentDoc = IntPtr.Zero;
        }
    }
}

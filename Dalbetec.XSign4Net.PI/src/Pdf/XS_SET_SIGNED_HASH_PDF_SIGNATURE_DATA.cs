/*
 * Builds the fixed-layout structure that hands a signed hash for a PDF signature to native code;
 * it records its own marshalled size and the given string's pointer, or a zero pointer when the
 * string is null.
 */
using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
   [StructLayout(LayoutKind.Sequential)]
   internal struct XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA
   {
      private uint structSize;	// structure size
      private IntPtr pBASE64EncodedSignedHash;
      
      internal XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA(XSignString hashValue)
      {
         structSize = (uint) Marshal.SizeOf(typeof (XS_SET_SIGNED_HASH_PDF_SIGNATURE_DATA));
         if (hashValue == null)
            pBASE64EncodedSignedHash = IntPtr.Zero;
         else
            pBASE64EncodedSignedHash = hashValue.Pointer;
      }
   }
}

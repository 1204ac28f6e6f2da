using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalbetec.XSign4Net.Pdf;

namespace Dalbetec.XSign4Net.PI
{
   internal static class Signatures
   {
      /// <summary>
      /// The engine returns 12 when there are no more signatures; it is also the starting value of
      /// tmpHandle.
      /// </summary>
      private const uint INVALID_HANDLE = 12;

      #region System Service Data API Imports

      [DllImport("xsign.dll", EntryPoint = "XS_GetFirstSignatureHandle", CharSet = CharSet.Unicode,
          CallingConvention = CallingConvention.Cdecl)]
      private static extern uint XS_GetFirstSignatureHandle(
          [In] uint handle,
          [Out] out uint pDocHandle);

      [DllImport("xsign.dll", EntryPoint = "XS_GetNextSignatureHandle", CharSet = CharSet.Unicode,
          CallingConvention = CallingConvention.Cdecl)]
      private static extern uint XS_GetNextSignatureHandle(
          [In] uint handle,
          [Out] out uint pDocHandle);

      #endregion

      public static IList<IXSignSignature> GetSignatures( uint handle)
      {
      	 List<IXSignSignature> sigList = new List<IXSignSignature>();
      	 uint tmpHandle = INVALID_HANDLE;
         uint r = XS_GetFirstSignatureHandle(handle, out tmpHandle);
         // The loop goes by the return code, not by the handle; each successful call yields one
         // more signature handle for the same document.
         while (r != INVALID_HANDLE)
         {
         	 sigList.Add(new EFile.XSignSignature(tmpHandle));
         	 r = XS_GetNextSignatureHandle( handle, out tmpHandle);
         }
         
         return sigList;
      }
   }
}

/*
 * Collects the signatures of a native document handle. It asks the native library for the first
 * signature handle, then for each next one, until a call returns the code 12, and builds one item
 * per handle through the supplied factory. Items are listed in the order the library returns them;
 * if the first call already returns 12, the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
   internal static class Signatures
   {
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

      public static IList<T> GetSignatures<T>( uint handle, Func<uint, T> createSignature)
      {
      	 List<T> sigList = new List<T>();
      	 uint tmpHandle = INVALID_HANDLE;
         uint r = XS_GetFirstSignatureHandle(handle, out tmpHandle);
         // The loop is driven by the return code, not by the handle written to tmpHandle.
         while (r != INVALID_HANDLE)
         {
         	 sigList.Add(createSignature(tmpHandle));
         	 r = XS_GetNextSignatureHandle( handle, out tmpHandle);
         }
         
         return sigList;
      }
   }
}

/*
 * Declares native entry points of a key storage provider library for P/Invoke, and converts a
 * native buffer of back-to-back null-terminated ANSI strings into managed strings.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
  using System;
  using System.Runtime.InteropServices;
  using System.Collections.Generic;

  public class FenlevelKSPWrapper
  {
    public static string KSP_PROVIDER_NAME = "Dalbetec Key Storage Provider";

    [DllImport("FenlevelKSP.dll", EntryPoint = "GetKeyStorageInterface", CallingConvention = CallingConvention.StdCall)]
    public static extern UInt32 GetKeyStorageInterface
      ([MarshalAs(UnmanagedType.LPWStr)] string pszProviderName, out IntPtr ppFunctionTable, uint dwFlags);

    [DllImport("FenlevelKSP.dll", EntryPoint = "FenlevelKSPFreeBuffer", CallingConvention = CallingConvention.StdCall)]
    public static extern UInt32 FenlevelKSPFreeBuffer(IntPtr pvInput);

    [DllImport("FenlevelKSP.dll", EntryPoint = "FenlevelKSPSignHashesBase64", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern UInt32 FenlevelKSPSignHashesBase64([MarshalAs(UnmanagedType.LPStr)] string pszCertificate,
                                                       [MarshalAs(UnmanagedType.LPStr)] string pszHashAlgorithm,
                                                       [MarshalAs(UnmanagedType.LPStr)] string pmszHashValues,
                                                                                              out IntPtr ppmszSignatureValues,
                                                                                                   uint dwFlags,
                                                                                                   IntPtr hwnd);
    
    /// <summary>
    /// Reads null-terminated ANSI strings one after another and stops at the first empty one, so a
    /// double terminator ends the list. Example: the bytes "ab\0c\0\0" give "ab", then the pointer
    /// moves 3 bytes to "c", then 2 bytes to an empty string, so the result is ["ab","c"].
    /// </summary>
    public static IEnumerable<string> ExtractMultiString(IntPtr ptr)
    {
        string s;

        var result = new List<string>();

        while (true)
        {
            s = Marshal.PtrToStringAnsi(ptr);
            if (s.Length == 0)
                break;
            result.Add(s);
            // Skips the characters just read plus their terminator, counting one byte per
            // character.
            ptr = new IntPtr(ptr.ToInt64() + (s.Length + 1));
        }
        return result;
    }

   
  }
}

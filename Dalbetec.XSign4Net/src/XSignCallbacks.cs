using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Asks for the password of an encrypted document: the callee writes it, UTF-8 and
    /// zero-terminated, into pPasswordBuffer of bufferLength bytes and returns true, or returns
    /// false to cancel.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool EncryptingPasswordCallback(IntPtr pPasswordBuffer, UInt32 bufferLength);

    /// <summary>
    /// Reports an error of the role certificate handling: its source, category and additional text.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool HandleRoleCertErrorCallback(UInt32 errorSource, UInt32 errorCategory, IntPtr pAdditionalInfo);

    /// <summary>
    /// Clears the stored tokens and/or roles of the role description file at pURL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool ClearCacheCallback(IntPtr pURL, UInt32 token, UInt32 roles);
}

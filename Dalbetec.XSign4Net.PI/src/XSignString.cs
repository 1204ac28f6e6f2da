/*
 * Converts between managed strings and zero-terminated byte strings in unmanaged memory for the
 * XSign calls. Outgoing text is encoded with the shared static encoding, UTF-8 unless changed,
 * into an HGlobal block that an XSignString instance owns and frees on Dispose or finalization.
 * Incoming text is read byte by byte up to the terminator and then decoded. The instance must stay
 * alive until the native call that uses Pointer has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;


namespace Dalbetec.XSign4Net.Internal
{
  /// <summary>
  /// A helper class for passing initialized and free-able XSign strings to XSign methods.
  /// </summary>
  internal class XSignString : IDisposable
  {

    #region Statics

    /// <summary>
    /// Shared by every instance and by both static readers; changing it affects only conversions
    /// made afterwards.
    /// </summary>
    private static Encoding mXSignCharEncoding = Encoding.UTF8;

    /// <summary>
    /// The global default text encoding 
    /// </summary>
    internal static Encoding XSignCharEncoding
    {
      get
      {
        return (mXSignCharEncoding);
      }
      set
      {
        mXSignCharEncoding = value;
      }
    }

    #endregion Statics

    #region Private Members

    private bool mDisposed;
    private IntPtr mPointer;

    #endregion Private Members

    #region Constructors

    internal static string GetString(IntPtr ptr)
    {
      return (GetString(ptr, mXSignCharEncoding));
    }

    internal static string GetString(IntPtr ptr, Encoding encoding)
    {
      List<Byte> byteBuffer = new List<Byte>();
      Byte readByte = 0;
      int index = 0;
      
      // Scans until the first zero byte, so the pointer must reference a terminated string; the
      // terminator itself is not added to the buffer.
      while ((readByte = Marshal.ReadByte(ptr, index)) != 0)
      {
        byteBuffer.Add(readByte);
        ++index;
      }

      return (encoding.GetString(byteBuffer.ToArray()));
    }

    /// <summary>
    /// Reads a date the engine gives as text (ISO-8601, e.g. "2024-05-31" or
    /// "2024-05-31T12:00:00Z"); a zero pointer or empty text gives null.
    /// </summary>
    internal static DateTime? GetDateTime(IntPtr ptr)
    {
      if (ptr == IntPtr.Zero)
      {
        return (null);
      }

      string text = GetString(ptr);
      if (String.IsNullOrEmpty(text))
      {
        return (null);
      }

      // Parse throws FormatException for text that is not a date; the invariant culture keeps the
      // result independent of the machine's locale.
      return (DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
    }

    internal XSignString(string cSharpString) : this(cSharpString, mXSignCharEncoding)
    {
      // Intetionally empty
    }

    internal XSignString(string cSharpString, Encoding xSignEncoding)
    {
      this.mDisposed = false;
      this.mPointer = IntPtr.Zero;

      // A null string allocates nothing, so Pointer stays IntPtr.Zero and can be passed to native
      // code as a null.
      if (cSharpString != null)
      {
        int maxByteCount = xSignEncoding.GetMaxByteCount(cSharpString.Length);

        // The extra byte leaves room for the terminator even when the encoded text fills the
        // maximum; for "abc" in UTF-8, three bytes are written, bytes[3] becomes 0, and four bytes
        // are allocated and copied.
        byte[] bytes = new byte[maxByteCount + 1];
        int actualByteCount = xSignEncoding.GetBytes(cSharpString, 0, cSharpString.Length, bytes, 0);
        bytes[actualByteCount] = 0x00;

        try
        {
          this.mPointer = Marshal.AllocHGlobal(actualByteCount + 1);
          Marshal.Copy(bytes, 0, this.mPointer, actualByteCount + 1);
        }
        catch
        {
          // Frees a block that was allocated before the copy failed, then rethrows the original
          // exception.
          Dispose();
          throw;
        }
      }
    }


    #endregion Constructors

    #region Protected Methods

    protected virtual void Dispose(Boolean disposing)
    {
      // The flag lets repeated Dispose calls, or a finalizer run after them, free the block at
      // most once.
      if (!mDisposed)
      {
        if (mPointer != IntPtr.Zero)
        {
          Marshal.FreeHGlobal(mPointer);
          mPointer = IntPtr.Zero;
        }

        mDisposed = true;
      }
    }

    ~XSignString()
    {
      Dispose(false);
    }

    #endregion Protected Methods

    #region Public Properties

    public IntPtr Pointer
    {
      get
      {
        if (mDisposed)
        {
          throw new ObjectDisposedException("XSignString");
        }

        return (mPointer);
      }
    }

    #endregion Public Properties

    #region Public Methods

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion Public Methods
  }
}

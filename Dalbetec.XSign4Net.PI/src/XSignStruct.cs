/*
 * Copies a value-type structure into an HGlobal block that an XSignStruct instance owns, so native
 * code can take its address through Pointer, and reads structures back from native pointers. The
 * block lives until Dispose or the finalizer frees it.
 */
using System;
using System.Runtime.InteropServices;


namespace Dalbetec.XSign4Net.Internal
{
  /// <summary>
  /// A helper class for passing initialized and free-able XSign structures to XSign methods.
  /// </summary>
  internal class XSignStruct<TStruct> : IDisposable where TStruct : struct
  {

    #region Private Members

    private IntPtr mPointer;
    private bool mDisposed;

    #endregion Private Members

    #region Constructors

    internal static TStruct? GetStruct(IntPtr ptr)
    {
      if (ptr == IntPtr.Zero)
      {
        return (null);
      }
      
      // Returns a managed copy, so later changes to the native memory do not reach it.
      return ((TStruct)Marshal.PtrToStructure(ptr, typeof(TStruct)));
    }

    internal XSignStruct(TStruct initialStruct)
    {
      mDisposed = false;
      mPointer = IntPtr.Zero;

      try
      {
        this.mPointer = Marshal.AllocHGlobal(Marshal.SizeOf(initialStruct));
        // Passes false because the block is freshly allocated and holds no earlier structure whose
        // references would need releasing.
        Marshal.StructureToPtr(initialStruct, mPointer, false);
      }
      catch
      {
        Dispose();
        throw;
      }
    }


    #endregion Constructors

    #region Protected Methods

    protected virtual void Dispose(Boolean disposing)
    {
      if (!mDisposed)
      {
        if (mPointer != IntPtr.Zero)
        {
          Marshal.FreeHGlobal(mPointer);
          mPointer = IntPtr.Zero;
        }

        // Set even when nothing was allocated, so Pointer throws ObjectDisposedException after any
        // Dispose.
        mDisposed = true;
      }
    }

    ~XSignStruct()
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
          throw new ObjectDisposedException("XSignStruct");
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

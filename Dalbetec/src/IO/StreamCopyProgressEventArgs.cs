using System;
using System.ComponentModel;
using log4net;

namespace Dalbetec.IO
{
  /// <summary>
  /// A munkamenet argumentuma a folyamatjelző eseményhez.
  /// </summary>
  public class StreamCopyProgressEventArgs : ProgressChangedEventArgs
  {
    /// <summary>
    /// CopiedCount holds the bytes of one step and TotalCopiedCount the running sum.
    /// MultipartFormRequest adds up CopiedCount itself over several copies, so each event must
    /// carry only newly copied bytes.
    /// </summary>
    private Int64 mCopiedCount;
    private Int64 mTotalCopiedCount;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="copiedCount">Aktuálisan másolt bájtok száma.</param>
    /// <param name="totalCopiedCount">Összesen másolt bájtok száma.</param>
    /// <param name="percentage">Százalékos állapot.</param>
    public StreamCopyProgressEventArgs(long copiedCount, long totalCopiedCount, int percentage)
      : base(percentage, null)
    {
      mCopiedCount = copiedCount;
      mTotalCopiedCount = totalCopiedCount;
    }

    /// <summary>
    /// Aktuálisan másolt bájtok száma.
    /// </summary>
    public long CopiedCount
    {
      get { return mCopiedCount; }
    }

    /// <summary>
    /// Összesen másolt bájtok száma.
    /// </summary>
    public long TotalCopiedCount
    {
      get { return mTotalCopiedCount; }
    }

   
  }
}

using System.Collections.Generic;
using System.IO;

namespace Dalbetec.IO
{
  /// <summary>
  /// <c>IEqualityComparer&lt;FileInfo&gt;</c> implementáció a file elérési utak összehasonlításához.
  /// </summary>
  public class FileInfoEqualityComparer : IEqualityComparer<FileInfo>
  {
    /// <summary>
    /// Singleton példány.
    /// </summary>
    public static FileInfoEqualityComparer Instance
    {
      get { return mInstance; }
    }

    private static FileInfoEqualityComparer mInstance = new FileInfoEqualityComparer();

    /// <summary>
    /// Az összehasonlító kérő utat hasonlítja az összehasolítandó útvonalhoz, 
    /// és egyezés esetén visszatér <c>true</c>-val.
    /// </summary>
    /// <param name="x">Első fájl</param>
    /// <param name="y">Második fájl</param>
    /// <returns></returns>
    public bool Equals(FileInfo x, FileInfo y)
    {
      // Ordinal, case-sensitive comparison of FullName, so paths differing only in letter case or
      // trailing separator count as different. Null arguments throw.
      return (x.FullName == y.FullName);
    }

    /// <summary>
    /// Egy szám visszaadása, amelyik indexként használható hash-adat gyűjtemény szerkezetek számára.
    /// </summary>
    /// <param name="obj">Objektum</param>
    /// <returns>Hash kód alapján index</returns>
    public int GetHashCode(FileInfo obj)
    {
      // Hashes the same FullName that Equals compares, keeping the two consistent.
      return obj.FullName.GetHashCode();
    }
  }
}

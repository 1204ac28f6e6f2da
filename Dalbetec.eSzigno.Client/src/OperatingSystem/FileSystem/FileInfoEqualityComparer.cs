/*
 * Compares FileInfo objects by full path, ignoring case only when the platform is Win32NT, and
 * hashes the same lowered or unchanged path so that equal files share a hash code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.OperatingSystem.FileSystem
{
  public class FileInfoEqualityComparer : EqualityComparer<FileInfo>
  {
    private static FileInfoEqualityComparer mInstance = new FileInfoEqualityComparer();

    public static FileInfoEqualityComparer Instance
    {
      get { return mInstance; }
    }

    public override bool Equals(FileInfo x, FileInfo y)
    {
      // ToLower uses the current culture, and a null argument throws here.
      if (EnvironmentPlatform.GetPlatform() == PlatformID.Win32NT)
        return x.FullName.ToLower() == y.FullName.ToLower();
      else
        return x.FullName == y.FullName;
    }

    public override int GetHashCode(FileInfo obj)
    {
      if (EnvironmentPlatform.GetPlatform() == PlatformID.Win32NT)
        return obj.FullName.ToLower().GetHashCode();
      else
        return obj.FullName.GetHashCode();
    }
  }
}

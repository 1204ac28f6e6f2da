/*
 * Reads key container details from an asymmetric key: whether the key is held on a hardware
 * device, and the container's driver path.
 */
using System;
using System.Security.Cryptography;

namespace Dalbetec.OperatingSystem.Security.Cryptography
{
  public static class AsymmetricAlgorithmEx
  {
    public static bool IsKeyOnHardware(this AsymmetricAlgorithm asymmetricAlgorithm)
    {
      ICsp csp;
      // The ICsp test runs first, so a key of both kinds answers from its ICsp container. A key of
      // neither kind counts as not on hardware.
      if ((csp = asymmetricAlgorithm as ICsp) != null)
        return csp.CspKeyContainerInfo.HardwareDevice;

      System.Security.Cryptography.ICspAsymmetricAlgorithm algorithm;
      if ((algorithm = asymmetricAlgorithm as ICspAsymmetricAlgorithm) != null)
        return algorithm.CspKeyContainerInfo.HardwareDevice;

      return false;
    }

    /// <summary>
    /// The driver path of the project's ICsp key container; null for any other key.
    /// </summary>
    public static string ProviderPath(AsymmetricAlgorithm asymmetricAlgorithm)
    {
      ICsp csp = asymmetricAlgorithm as ICsp;
      return csp == null ? null : csp.CspKeyContainerInfo.DriverPath;
    }
  }
}

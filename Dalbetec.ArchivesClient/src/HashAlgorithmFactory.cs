/*
 * Maps each supported HashAlgorithms value to a fresh System.Security.Cryptography instance, which
 * the caller owns and disposes.
 */
using System;
using System.Security.Cryptography;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Creates the .NET hash algorithm named by a <see cref="HashAlgorithms"/> value.
    /// </summary>
    public static class HashAlgorithmFactory
    {
        public static HashAlgorithm CreateHashAlgorithm(HashAlgorithms hashAlgorithm)
        {
            // Any other value, including an undefined integer cast to the enum, throws
            // ArgumentOutOfRangeException naming the parameter and the value.
            switch (hashAlgorithm)
            {
                case HashAlgorithms.MD5:
                    return MD5.Create();
                case HashAlgorithms.SHA1:
                    return SHA1.Create();
                case HashAlgorithms.SHA256:
                    return SHA256.Create();
                case HashAlgorithms.SHA384:
                    return SHA384.Create();
                case HashAlgorithms.SHA512:
                    return SHA512.Create();
                default:
                    throw new ArgumentOutOfRangeException("hashAlgorithm", hashAlgorithm, "Unknown hash algorithm");
            }
        }
    }
}

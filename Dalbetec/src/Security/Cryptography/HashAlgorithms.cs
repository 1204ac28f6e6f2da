/*
 * Five hash algorithm choices from MD5 to SHA512, numbered 0 to 4.
 */
using System.Security.Cryptography;

namespace Dalbetec.Security.Cryptography
{
    public enum HashAlgorithms
    {
        MD5,
        SHA1,
        SHA256,
        SHA384,
        SHA512
    }
}

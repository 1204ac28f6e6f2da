namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Digest algorithms of XSO_DIGEST_ALGORITHM and XSO_OCSP_CERTID_DIGEST_ALGORITHM, by the engine's numbers.
    /// </summary>
    public enum DigestAlgorithm : byte
    {
        MD5 = 0,
        SHA1 = 1,
        SHA256 = 2,
        SHA512 = 5
    }
}

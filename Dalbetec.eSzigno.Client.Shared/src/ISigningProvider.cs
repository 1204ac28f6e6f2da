namespace Dalbetec.eSzigno.Client.Shared
{
    public interface ISigningProvider
    {
        /// <param name="unsignedHashBase64">base64-encoded hash-value</param>
        /// <param name="signedHashBase64">base64-encoded signature of the "unsignedHashBase64" hash-value</param>
        int SignHash(string unsignedHashBase64, out string signedHashBase64);
    }
}

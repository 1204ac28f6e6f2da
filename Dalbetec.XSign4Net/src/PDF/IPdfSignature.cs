/*
 * A PDF signature with attributes, certificate, title, AdES level and validation, plus hash
 * members that return the unsigned hash and accept the signed value in raw or Base64 form.
 */
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.Pdf
{
    public interface IPdfSignature
    {
        IPdfSignatureAttributes Attributes { get; }
        X509Certificate2 Certificate { get; }
        string Title { get; }
        XSignSignatureValidationResult Validate();
        XSignAdesTypes AdesType { get; }

        string GetUnsignedHashBase64();
        byte[] GetUnsignedHash();
        void SetSignedHashBase64(string hashValueb64);
        void SetSignedHash(byte[] hashValue);
    }
}

/*
 * One dossier signature. Read-only properties describe its XAdES level, signer, certificate and
 * timing, and methods return attached validation data, references and the certificate chain. The
 * hash members expose the unsigned hash and accept a signed value, in bytes or Base64.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net
{
    public interface IXSignSignature
    {
        string Title { get; }
        XSignXadesTypes XadesType { get; }
        bool Qualified { get; }
        DateTime CreationDate { get; }
        string SignerAlternativeName { get; }
        /// <summary>
        /// The certificate is available both as raw bytes here and as an X509Certificate2 from
        /// GetCertificate.
        /// </summary>
        byte[] CertificateRawData { get; }
        /// <summary>
        /// Both signing-time bounds are nullable, so either one may be absent.
        /// </summary>
        DateTime? BeforeSigningTime { get; }
        DateTime? AfterSigningTime { get; }
        string Type { get; }
        string CertificateChainInfo { get; }
        string SignerApplication { get; }
        bool IsDocumentSafeViewed { get; }
        bool IsDocumentSignedByAServer { get; }
        bool BasedOnEPES { get; }
        string ReferenceType { get; }

        SignProperties SignProperties { get; }
        SignatureComment CommentDocument { get; }

        XSignSignatureValidationResult Validate();
        IList<AttachedTS> GetAttachedTimeStamps();
        IList<AttachedCertificate> GetAttachedCertificates();
        IList<AttachedCRL> GetAttachedCRLs();
        IList<AttachedOCSP> GetAttachedOCSPs();
        IList<AttachedAttributeCert> GetAttachedAttributeCertificates();
        IList<XSignSignatureReference> GetReferences();
        X509Certificate2 GetCertificate();
        IList<X509Certificate2> GetSignerCertificateChain();
        void Delete();
        string GetUnsignedHashBase64();
        byte[] GetUnsignedHash();
        void SetSignedHashBase64(string hashValueb64);
        void SetSignedHash(byte[] hashValue);
        /// <summary>
        /// GetInfo returns an ordered list of key/value pairs rather than a dictionary, so keys may
        /// repeat, and it needs the session as an argument.
        /// </summary>
        List<KeyValuePair<string, string>> GetInfo(IXSignSession session);
    }
}

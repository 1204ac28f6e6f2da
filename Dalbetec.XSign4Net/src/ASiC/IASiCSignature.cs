/*
 * One signature in an ASiC container: its ID, path, certificate and attributes, the documents it
 * covers, attached validation data, verification and removal.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.ASiC
{
    public interface IASiCSignature
    {
        string ID { get;}
        string PathInContainer { get; }
        X509Certificate2 Certificate { get; }
        SignatureAttributes Attributes { get; }
        
        IList<IASiCDocument> GetSignedDocuments();
        string GetUnsignedHashBase64();
        byte[] GetUnsignedHash();
        /// <summary>
        /// The unsigned hash is offered as raw bytes or Base64, and the signed value is set back in
        /// the same two forms, each with an AddTimeStamp choice.
        /// </summary>
        void SetSignedHashBase64(string hashValueb64, AddTimeStamp addTimeStamp);
        void SetSignedHash(byte[] hashValue, AddTimeStamp addTimeStamp);
        void Verify();
        void Remove();
        IList<AttachedTS> GetAttachedTimeStamps();
        IList<AttachedCertificate> GetAttachedCertificates();
        IList<AttachedCRL> GetAttachedCRLs();
        IList<AttachedOCSP> GetAttachedOCSPs();
        IList<AttachedAttributeCert> GetAttachedAttributeCertificates();
    }
}

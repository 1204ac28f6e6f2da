/*
 * A document within a dossier: its identity, type, creation date, metadata, size and applied
 * transformations, plus its signatures, recipient certificates, signing, time-stamping, saving to
 * bytes, deletion and encryption.
 */
using System;
using System.Collections.Generic;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net
{
    public interface IXSignDocument : ISaveableDocument
    {
        string ObjectId { get; }
        string Type { get; }
        DateTime CreationDate { get; }
        IDictionary<string, MetaDataValue> MetaData { get; set; }
        long Size { get; }
        /// <summary>
        /// Transformations is a flags value, so one document can report several at once, for
        /// example Base64 | Zip = 3.
        /// </summary>
        Transformations Transformations { get; }

        IList<ISignatureBase> GetSignatures();
        IList<AttachedCertificate> GetRecipientCertificates();
        ES3.ES3Signature Sign(SignProperties signProperties, SignatureComment signatureComment);
        ES3.ES3TimeStamp AddTimeStamp();
        byte[] Save();
        void Delete();
        void Encrypt();
    }
}

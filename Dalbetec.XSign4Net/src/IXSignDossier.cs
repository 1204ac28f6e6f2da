/*
 * A disposable dossier holding documents and signatures. Documents are inserted from a path with
 * transformations, and the dossier or chosen documents are signed or time-stamped. The result can
 * be saved, validated or checked as an acknowledgement.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net
{
    public interface IXSignDossier : IDisposable
    {
        string Title { get; set; }
        string Type { get; }
        DateTime CreationDate { get; }
        string Category { get; }
        bool IsAcknowledgement { get; }
        string XmlNameSpace { get; }
        IDictionary<string, MetaDataValue> MetaData { get; set; }
        long Size { get; }

        IList<IXSignDocument> GetDocuments();
        IList<IXSignSignature> GetSignatures();
        IXSignDocument InsertDocument(string documentPath, Transformations transformations);
        /// <summary>
        /// This overload adds a title, and both overloads take the Transformations flags to apply
        /// to the inserted file.
        /// </summary>
        IXSignDocument InsertDocument(string documentPath, string title, Transformations transformations);
        void Save(string dossierPath);
        IXSignSignature Sign(SignProperties signProperties, SignatureComment signatureComment);
        /// <summary>
        /// Unlike the overload above, this one takes an explicit list of documents and returns
        /// nothing.
        /// </summary>
        void Sign(IList<IXSignDocument> documents, SignProperties signProperties, SignatureComment signatureComment);
        IXSignSignature AddTimeStamp();
        void CheckAcknowledgement(string dossierPath);
        string Validate(bool recursive, bool forceValidateAllSigantures, bool showProperties, bool checkDocumentFormat);
        string Validate(bool recursive, bool forceValidateAllSigantures, bool showProperties, XSignXadesTypes truncateToXAdESType, bool checkDocumentFormat);
        /// <summary>
        /// All four Validate overloads share the four boolean switches and return a string, and
        /// they differ only in adding truncateToXAdESType, addTimeStamp or both.
        /// </summary>
        string Validate(bool recursive, bool forceValidateAllSigantures, bool showProperties, AddTimeStamp addTimeStamp, bool checkDocumentFormat);
        string Validate(bool recursive, bool forceValidateAllSigantures, bool showProperties, XSignXadesTypes truncateToXAdESType, AddTimeStamp addTimeStamp, bool checkDocumentFormat);

        /// <summary>
        /// These hash members work in raw bytes only, with no Base64 form.
        /// </summary>
        byte[] GetUnsignedHash();
        void SetSignedHash(byte[] hash);
        void Encrypt();
        XmlDocument ViewAcknowledgementData();
    }
}

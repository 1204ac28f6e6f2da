/*
 * Declares a disposable ASiC container with settable container properties. It adds documents by
 * path and in-container URI, lists documents and signatures, signs a chosen set of documents and
 * saves to a path.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net.ASiC
{
    public interface IASiCContainer : IDisposable
    {
        ASiCMainType MainType { get; set; }
        XS_SIG_TYPE SubType { get; set; }
        string MIMEType { get; set; } // For ASiC BES we should define the MIMEType explicitely
        string ZipHeaderComment { get; set; }
        uint DocSizeLimit { get; set; }

        void Save(string path);
        IASiCDocument AddDocument(string documentPath, string uriInContainer);
        IList<IASiCDocument> GetAllDocuments();
        IList<IASiCSignature> GetAllSignatures();
        IList<IASiCSignature> GetUnsignedSignatures();
        /// <summary>
        /// Sign takes the documents to cover as an explicit sequence, so one signature can cover
        /// any subset of the container's documents.
        /// </summary>
        IASiCSignature Sign(IEnumerable<IASiCDocument> docsToSign, string signatureName, XS_SIG_TYPE signatureType, SignProperties signProperties);
    }
}

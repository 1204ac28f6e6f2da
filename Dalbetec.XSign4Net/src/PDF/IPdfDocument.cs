/*
 * A disposable PDF document that lists, verifies and creates signatures and takes PDF signing
 * settings. It saves to a path or to a byte array and can delete its last version.
 */
using System;
using System.Collections.Generic;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net.Pdf
{
    public interface IPdfDocument : IDisposable
    {
        string Title { get; }
        long Size { get; }

        IList<IPdfSignature> GetSignatures();
        void Save(string pdfDocumentPath);
        byte[] Save();
        IPdfSignature Sign();
        void SetPdfSigningData(IPdfSigningData pdfSigningData);
        IList<IPdfSignature> Verify();
        void DeleteLastVersion();
    }
}

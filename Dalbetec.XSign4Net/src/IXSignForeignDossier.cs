/*
 * A disposable dossier view limited to its signatures, an acknowledgement flag, saving to a path
 * and acknowledgement checking.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.XSign4Net
{
    public interface IXSignForeignDossier : IDisposable
    {
        IList<IXSignSignature> GetSignatures();

        bool IsAcknowledgement { get; }

        void Save(string filePath);
        void CheckAcknowledgement(string filePath);
    }
}

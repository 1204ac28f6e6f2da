/*
 * A document inside an ASiC container, exposing its size, its in-container path, the signatures
 * over it and its removal.
 */
using System.Collections.Generic;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net.ASiC
{
    public interface IASiCDocument : ISaveableDocument
    {
        long FileSize { get; }
        string PathInContainer { get; }

        IList<IASiCSignature> GetSignatures();
        void Remove();
    }
}

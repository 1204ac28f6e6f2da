/*
 * Read-only facts about a PDF signature, where SigningTime is nullable, Revision is text and
 * IsTimeStamp is a separate flag.
 */
using System;

namespace Dalbetec.XSign4Net.Pdf
{
    public interface IPdfSignatureAttributes
    {
        string SignerDN { get; }
        string Name { get; }
        DateTime? SigningTime { get; }
        bool DocumentHasChange { get; }
        string Revision { get; }
        bool IsTimeStamp { get; }
        string Subtype { get; }
    }
}

using System;

using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.Common;
using System.ComponentModel;

namespace Dalbetec.ArchivesClient.Confirmation
{
/// <summary>
/// Represents an archives acknowledgement collection with
/// forward-only sequential acccess.
/// </summary>
public interface IAcknowledgementEnumerator : IDisposable
{
/// <summary>
/// Returns the next archives acknowledgement.
/// </summary>
/// <param name="asyncOperation">The asynchron operation (or null)</param>
/// <returns>The next archives acknowledgement, or null if no more.</returns>
Acknowledgement Next(IAsyncOperation<ProgressChangedEventArgs> asyncOperation);

/// <summary>
/// Mark an acknowledgement as processed. On closing, the
/// corresponding item in the acknowledgement collection may
/// be removed.
/// </summary>
void SetProcessed(Acknowledgement acknowledgement);
}
}

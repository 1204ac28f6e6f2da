/*
 * Upload contract: posts one file and reports progress through the supplied async operation.
 */
using System.ComponentModel;
using System.IO;
using Dalbetec.Common;

namespace Dalbetec.ArchivesClient
{
    public interface IPreArchivesClient
    {
        void PostFile(FileInfo file, IAsyncOperation<ProgressChangedEventArgs> asyncOperation);
    }
}

/*
 * Read-side operations against the archive: a stored file or catalog entry fetched by hash value,
 * an acknowledgement fetched by es3Azon, and the catalog entries between two dates.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Archívum kliens interfésze
    /// </summary>
    public interface IArchivesClient
    {
        Stream GetFile(String hashValue);
        Stream GetAcknowledgement(String es3Azon);
        CatalogEntry GetCatalogEntry(String hashValue);
        IEnumerator<CatalogEntry> GetCatalog(DateTime startDate, DateTime endDate);
    }
}

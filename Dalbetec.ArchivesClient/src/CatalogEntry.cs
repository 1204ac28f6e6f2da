using System;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Az archívum katalógusának egy bejegyzése: egy archivált irat azonosítója, címe,
    /// kategóriája, hash-e, az archiválás és a visszaigazolás dátuma.
    /// </summary>
    public class CatalogEntry
    {
        public string Es3Azon { get; set; }

        public string Es3Title { get; set; }

        public string Es3Category { get; set; }

        public Hash Hash { get; set; }

        public DateTime? ArchivedDate { get; set; }

        public DateTime? AcknowledgementDate { get; set; }
    }
}

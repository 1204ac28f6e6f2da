using System;
using Dalbetec.Common;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Az archiválási keretrendszerben érintett fájl kiterjesztések
    /// </summary>
    public static class ArchivesFiles
    {
        /// <summary>
        /// Archiválási elektronikus irat. (.ES3)
        /// </summary>
        public const String EFILE_EXTENSION = ".es3";
        /// <summary>
        /// Dosszié kiterjesztése. (.DOSSIE)
        /// </summary>
        public const String DOSSIE_EXTENSION = ".dossie";
        /// <summary>
        /// Dosszié kiterjesztése. (.DOSSZIE)
        /// </summary>
        public const String DOSSZIE_EXTENSION = ".dosszie";
        /// <summary>
        /// Dosszié kiterjesztése. (.DOSSIER)
        /// </summary>
        public const String DOSSIER_EXTENSION = ".dossier";
        /// <summary>
        /// Dosszié átvételét igazoló archiválási tértivevény. (.ET3)
        /// </summary>
        public const String ACKNOWLEDGEMENT_EXTENSION = ".et3";
        /// <summary>
        /// Elektronikus irat sikeres archiválását igazoló információs- és tájékoztató adatlap HTML kiterjesztése. (.HTML)
        /// </summary>
        public const String INFORMATION_EXTENSION = ".html";
        /// <summary>
        /// NL archiválási tértivevény kiterjesztése. (.NSACK)
        /// </summary>
        public const String NL_ACKNOWLEDGEMENT_EXTENSION = ".nsack";
    }
}

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Típusa egy archiválási visszaigazolásnak
    /// </summary>
    public enum AcknowledgementType
    {
        /// <summary>
        /// ES3-hoz készül, formátuma XML-es és aláíró dalbetec archives gyökeres
        /// </summary>
        Et3Dossier,

        /// <summary>
        /// Külföldi dosszié
        /// </summary>
        Et3ForeingDossier,

        /// <summary>
        /// Egy ES3 dosszié
        /// </summary>
        Es3Dossier,

        /// <summary>
        /// HTML adatlap
        /// </summary>
        Html,
    }
}

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Status of a file in the archiving process.
    /// </summary>
    public enum FileStatus
    {
        /// <summary>
        /// Undefined status.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The file can be sent.
        /// </summary>
        Sendable = 1,

        /// <summary>
        /// The file has been sent.
        /// </summary>
        Sent = 2,

        /// <summary>
        /// The file has been confirmed.
        /// </summary>
        Confirmed = 3,

        /// <summary>
        /// The file has been archived.
        /// </summary>
        Archived = 4,

        /// <summary>
        /// Error.
        /// </summary>
        Error = 5
    }
}

using System.IO;

using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass.Misc
{
    /// <summary>
    ///   File  Name  Generator  Interface.
    /// </summary>
    public interface IFileNameGenerator
    {
        /// <summary>
        ///   Generate file name from a custom text.
        /// </summary>
        /// <param name="text">
        ///   The text the user wrote.
        /// </param>
        /// <returns>
        ///   The generated file name.
        /// </returns>
        string GenerateFileName(string text);

        /// <summary>
        ///   Generate file name from an <c>Acknowledgement</c> and the
        ///   associated <c>FileMeta</c>.
        /// </summary>
        /// <param name="acknowledgement">
        ///   The acknowledgement.
        /// </param>
        /// <param name="referencedFile">
        ///   The referenced file.
        /// </param>
        /// <returns>
        ///   The generated file name.
        /// </returns>
        string GenerateFileName(Acknowledgement acknowledgement, FileMeta referencedFile);
    }
}

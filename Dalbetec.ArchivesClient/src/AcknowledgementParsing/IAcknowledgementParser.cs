/*
 * Common contract for turning one acknowledgement file into an Acknowledgement, implemented by the
 * HTML and XML parsers.
 */
using System.IO;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    public interface IAcknowledgementParser
    {
        Acknowledgement Parse(FileInfo file);
    }
}

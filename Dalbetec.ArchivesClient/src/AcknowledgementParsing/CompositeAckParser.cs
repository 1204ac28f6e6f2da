/*
 * Routes each acknowledgement file to a parser chosen by its file extension. Callers register
 * parsers with Add before calling Parse, and an extension with no registered parser ends in
 * BadAcknowledgementException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Passes a receipt to the parser registered for its file extension (compared ignoring case).
    /// </summary>
    public class CompositeAckParser : IAcknowledgementParser
    {
        /// <summary>
        /// The key is matched against FileInfo.Extension, which includes the leading dot, so
        /// registered extensions must carry the dot too; a different letter case still finds the
        /// same parser.
        /// </summary>
        private Dictionary<string, IAcknowledgementParser> mParsers = new Dictionary<string, IAcknowledgementParser>(StringComparer.OrdinalIgnoreCase);

        public void Add(string extension, IAcknowledgementParser parser)
        {
            // Indexer assignment means registering an extension a second time replaces the earlier
            // parser instead of throwing.
            mParsers[extension] = parser;
        }

        public Acknowledgement Parse(FileInfo file)
        {
            IAcknowledgementParser parser;
            if (!mParsers.TryGetValue(file.Extension, out parser))
            {
                throw new BadAcknowledgementException(string.Format("Unknown acknowledgement file type: {0}", file.FullName));
            }
            return parser.Parse(file);
        }
    }
}

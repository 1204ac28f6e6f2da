/*
 * Builds acknowledgement file names and caps them at MaxFilenameLength characters, 248 by default,
 * by trimming the stem while keeping the extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass.Misc {
    public class FileNameGenerator : IFileNameGenerator {
        public FileNameGenerator() {
            MaxFilenameLength = 248;
        }

        public int MaxFilenameLength { get; set; }

        public string Resize (StringBuilder sb, string ext) {
            if (sb.Length + ext.Length > MaxFilenameLength) {
                // Trims the stem from its end so that stem plus extension equals the limit. A
                // 250-character stem with ".et3" is 254 > 248, so 6 characters are removed from
                // index 244, leaving 244 + 4 = 248.
                sb.Remove(MaxFilenameLength - ext.Length, sb.Length + ext.Length - MaxFilenameLength);
            }
            sb.Append(ext);
            return sb.ToString();
        }

        public string GenerateFileName(string path) {
            if (path == null) {
                throw new ArgumentNullException("Source path can not be null!");
            }

            if (path == string.Empty) {
                throw new ArgumentException("Source path can not be empty string!");
            }

            StringBuilder sb = new StringBuilder(Path.GetFileNameWithoutExtension(path));
            return Resize(sb, Path.GetExtension(path));
        }

        public string GenerateFileName(Acknowledgement acknowledgement, FileMeta referencedFile) {
            StringBuilder sb = new StringBuilder(Path.GetFileNameWithoutExtension(acknowledgement.File.Name));
            referencedFile.FileInfo.Refresh();
            
            // The referenced name keeps its extension, so "ack.et3" and "doc.es3" give
            // "ack__doc.es3.et3".
            sb.Append("__");
            sb.Append(referencedFile.FileInfo.Name);
            
            return Resize(sb, acknowledgement.File.Extension);           
        }
    }
}

/*
 * Supplies document bytes to IDocumentStream consumers from one of two sources: the content and
 * extension of a signature comment, or a local file. The constructor that was used picks the
 * source and leaves the other field null, and both members check the comment field first.
 */
using System;
using System.IO;

using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    /// <summary>
    /// Represents a document that is comming from a signature comment.
    /// </summary>
    public class CommentDocumentStream : IDocumentStream
    {
        /// <summary>
        /// Creates a document stream instance.
        /// </summary>
        /// <param name="signatureComment">Comment that is embedded in signature.</param>
        public CommentDocumentStream(SignatureComment signatureComment)
        {
            mSignatureComment = signatureComment;
        }

        /// <summary>
        /// Creates a document stream instance.
        /// </summary>
        /// <param name="filePath">Name of the local file.</param>
        public CommentDocumentStream(String filePath)
        {
            mFilePath = filePath;
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        public string Extension
        {
            get
            {
                // With the file-path constructor the extension comes from the path and includes
                // its leading dot, so "report.pdf" gives ".pdf".
                return mSignatureComment != null ? mSignatureComment.Extension : Path.GetExtension(mFilePath);
            }
        }

        /// <summary>
        /// Gets a stream of the <see cref="IDocumentStream"/> instance.
        /// </summary>
        /// <returns>Document stream.</returns>
        public Stream CreateStream()
        {
            // Each call returns a new MemoryStream positioned at the start. A file is read fully
            // into memory at call time, so a missing file throws here rather than in the
            // constructor.
            return mSignatureComment != null ? new MemoryStream(mSignatureComment.Content) : new MemoryStream(File.ReadAllBytes(mFilePath));
        }

        private SignatureComment mSignatureComment;
        private String mFilePath;
    }
}

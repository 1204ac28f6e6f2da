/*
 * Wraps an IXSignDocument as an IDocumentStream, forwarding its extension and serving its saved
 * bytes as a stream.
 */
using Dalbetec.XSign4Net;
using Dalbetec.Localization;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public class XSignDocumentStream : IDocumentStream
    {
        IXSignDocument mXSignDocument;

        public XSignDocumentStream(IXSignDocument xSignDocument)
        {
            mXSignDocument = xSignDocument;
        }

        public string Extension
        {
            get
            {
                return mXSignDocument.Extension;
            }
        }

        public System.IO.Stream CreateStream()
        {
            // Save runs on every call, so each caller gets a separate stream over newly saved
            // bytes.
            return new System.IO.MemoryStream(
                mXSignDocument.Save());
        }
    }
}

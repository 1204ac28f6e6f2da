/*
 * Exception type raised for errors in locating, downloading or applying the stylesheet; the four
 * constructors only pass their arguments on to Exception, and the last one supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.eSzigno.Client.Shared
{
    [Serializable]
    public class XmlToHtmlTransformException : Exception
    {
        public XmlToHtmlTransformException()
            : base()
        {
        }

        public XmlToHtmlTransformException(string message)
            : base(message)
        {
        }

        public XmlToHtmlTransformException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public XmlToHtmlTransformException(SerializationInfo info, StreamingContext context)
              : base(info, context)
        {
        }
    }
}

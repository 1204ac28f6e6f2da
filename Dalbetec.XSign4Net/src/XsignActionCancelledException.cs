using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{

    /// <summary>
    /// The user has pressed the cancel button in a XSign operation.
    /// The operation has been cancelled.
    /// </summary>
    [Serializable]
    public class XsignActionCancelledException : ActionCancelledException
    {

        /// <summary>
        /// A catch for this type must precede a catch for XSignException, its base.
        /// </summary>
        public XsignActionCancelledException()
            : base()
        {
        }

        public XsignActionCancelledException(String message)
            : base(message)
        {
        }

        public XsignActionCancelledException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Called when deserializing; passes the data to the XSignException constructor.
        /// </summary>
        public XsignActionCancelledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}

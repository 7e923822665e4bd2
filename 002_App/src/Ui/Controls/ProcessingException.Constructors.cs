using System;
using System.Runtime.Serialization;

namespace Exceptions
{
    public partial class ProcessingException
    {
        public ProcessingException(string message) : base(message)
        {
        }

        public ProcessingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed to rebuild the exception from serialized data during deserialization.
        /// </summary>
        protected ProcessingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

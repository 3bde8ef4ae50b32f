/*
 * Exception type for project loading failures, with the usual four constructors: empty, message,
 * message plus inner exception, and the protected one that rebuilds the exception from serialized
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.Project
{
    [Serializable]
    public class ProjectLoadException : Exception
    {
        public ProjectLoadException() {
        }

        public ProjectLoadException(string message) : base(message) {
        }

        public ProjectLoadException(string message, Exception inner)
            : base(message, inner) {
        }

        protected ProjectLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
    }
}

/*
 * Exception for a macro that does not exist, following the usual constructor set of a serializable
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.Macro
{
    [Serializable]
    public class MacroNotExistsException : Exception
    {
        public MacroNotExistsException()
        {
        }

        public MacroNotExistsException(string message)
            : base(message)
        {
        }

        public MacroNotExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as the Serializable attribute requires.
        /// </summary>
        protected MacroNotExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

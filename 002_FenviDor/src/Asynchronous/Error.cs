using System;
using Torvoto.Annotations;

namespace FenviDor.Asynchronous
{
    /// <summary>
    /// An error that a long operation reports through its error callback and then goes on. Either
    /// part may be missing: a message alone, or an exception whose message stands in for it.
    /// </summary>
    public class Error
    {
        public Error([CanBeNull] string message = null, [CanBeNull] Exception exception = null)
        {
            Message = message ?? (exception == null ? null : exception.Message);
            Exception = exception;
        }

        [CanBeNull]
        public string Message { get; private set; }

        [CanBeNull]
        public Exception Exception { get; private set; }

        public override string ToString()
        {
            return Exception == null ? Message : Message + Environment.NewLine + Exception;
        }
    }
}

using System;
using System.Text;

namespace FenviDor
{
    /// <summary>
    /// Writes an exception out for a reader: after the text already in the builder, the type,
    /// message and stack of the exception and of each inner exception, outermost first.
    /// </summary>
    public static class ExceptionUtils
    {
        public static void DisplayException(Exception exception, StringBuilder message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            for (var e = exception; e != null; e = e.InnerException)
            {
                if (message.Length > 0)
                {
                    message.AppendLine();
                }

                message.Append(e.GetType().FullName).Append(": ").AppendLine(e.Message);
                if (e.StackTrace != null)
                {
                    message.AppendLine(e.StackTrace);
                }
            }
        }
    }
}

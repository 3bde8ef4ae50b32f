using System;
using Torvoto.Infrastructure;
using Torvoto.Services;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's message boxes.
    /// </summary>
    public static class MessageService
    {
        private static IMessageService Service
        {
            get { return IoC.Resolve<IMessageService>(); }
        }

        public static void ShowMessage(string message, string caption = null)
        {
            Service.ShowMessage(message, caption);
        }

        /// <summary>
        /// Shows a message whose text is the parsed format string filled with the items (013's tag-file cleanup).
        /// </summary>
        public static void ShowMessageFormatted(string formatString, string caption, params object[] formatItems)
        {
            ShowMessage(string.Format(StringParser.Parse(formatString), formatItems), caption);
        }

        public static void ShowError(string message)
        {
            Service.ShowError(message);
        }

        public static void ShowWarning(string message)
        {
            Service.ShowWarning(message);
        }

        public static void ShowHandledException(Exception exception, string message = null)
        {
            Service.ShowHandledException(exception, message);
        }

        public static void ShowException(Exception exception, string message)
        {
            Service.ShowException(exception, message);
        }

        public static bool AskQuestion(string question, string caption = null)
        {
            return Service.AskQuestion(question, caption);
        }
    }
}

// Stand-in for the IDE host's ICSharpCode.Core.MessageService: shows messages, errors and questions
// through a pluggable presenter. Without a screen (the default presenter) it writes the message to
// standard error and answers a question with its default.
using System;

namespace ICSharpCode.Core
{
    /// <summary>What shows the host's messages; the host puts its dialogs here.</summary>
    public interface IMessagePresenter
    {
        void Show(string kind, string caption, string message);

        bool AskQuestion(string caption, string question);
    }

    public static class MessageService
    {
        public static IMessagePresenter Presenter { get; set; } = new TextMessagePresenter();

        public static string DefaultMessageBoxTitle { get; set; } = "FenviDor";

        public static void ShowMessage(string message)
        {
            ShowMessage(message, null);
        }

        public static void ShowMessage(string message, string caption)
        {
            Presenter.Show("Message", StringParser.Parse(caption ?? DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowMessageFormatted(string formatstring, params object[] formatitems)
        {
            ShowMessage(StringParser.Format(formatstring, formatitems));
        }

        public static void ShowWarning(string message)
        {
            Presenter.Show("Warning", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowWarningFormatted(string formatstring, params object[] formatitems)
        {
            ShowWarning(StringParser.Format(formatstring, formatitems));
        }

        public static void ShowError(string message)
        {
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowException(Exception ex, string message = null)
        {
            LoggingService.Error(message, ex);
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle),
                           (message == null ? "" : StringParser.Parse(message) + Environment.NewLine) + ex);
        }

        public static bool AskQuestion(string question)
        {
            return AskQuestion(question, null);
        }

        public static bool AskQuestion(string question, string caption)
        {
            return Presenter.AskQuestion(StringParser.Parse(caption ?? DefaultMessageBoxTitle), StringParser.Parse(question));
        }
    }

    /// <summary>The presenter outside a screen: writes each message; a question gets "no".</summary>
    public class TextMessagePresenter : IMessagePresenter
    {
        public void Show(string kind, string caption, string message)
        {
            Console.Error.WriteLine(kind + " [" + caption + "] " + message);
        }

        public bool AskQuestion(string caption, string question)
        {
            Console.Error.WriteLine("Question [" + caption + "] " + question + " -> no");
            return false;
        }
    }
}

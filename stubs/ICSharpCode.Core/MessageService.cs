// Stand-in for the IDE host's ICSharpCode.Core.MessageService: shows messages, errors and questions
// through a pluggable presenter. Without a screen (the default presenter) it writes the message to
// standard error, and a question gets no answer.
using System;

namespace ICSharpCode.Core
{
    /// <summary>What shows the host's messages; the host puts its dialogs here.</summary>
    public interface IMessagePresenter
    {
        void Show(string kind, string caption, string message);

        /// <summary>Asks with the given buttons; the index of the button chosen, -1 for none.</summary>
        int ShowCustomDialog(string caption, string message, string[] buttons);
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

        public static void ShowWarning(string message)
        {
            Presenter.Show("Warning", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowError(string message)
        {
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle), StringParser.Parse(message));
        }

        public static void ShowException(Exception ex)
        {
            LoggingService.Error(ex.Message, ex);
            Presenter.Show("Error", StringParser.Parse(DefaultMessageBoxTitle), ex.ToString());
        }

        /// <summary>Asks with the given buttons; the index of the button chosen, -1 when none is.</summary>
        public static int ShowCustomDialog(string caption, string dialogText, string[] buttontexts)
        {
            return Presenter.ShowCustomDialog(StringParser.Parse(caption ?? DefaultMessageBoxTitle), StringParser.Parse(dialogText), buttontexts);
        }
    }

    /// <summary>The presenter outside a screen: writes each message; a question gets no answer.</summary>
    public class TextMessagePresenter : IMessagePresenter
    {
        public void Show(string kind, string caption, string message)
        {
            Console.Error.WriteLine(kind + " [" + caption + "] " + message);
        }

        public int ShowCustomDialog(string caption, string message, string[] buttons)
        {
            Console.Error.WriteLine("Question [" + caption + "] " + message + " [" + string.Join(" | ", buttons) + "] -> none");
            return -1;
        }
    }
}

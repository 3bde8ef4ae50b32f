namespace Torvoto.Services
{
    using System;

    /// <summary>
    ///     Tells the user something, or asks a yes/no question.
    /// </summary>
    public interface IMessageService
    {
        void ShowMessage(string message, string caption = null);

        void ShowError(string message);

        void ShowWarning(string message);

        /// <summary>An error the program has dealt with: shows <paramref name="message"/>, or the exception's message.</summary>
        void ShowHandledException(Exception exception, string message = null);

        /// <summary>An unexpected error: shows the message and the exception's details.</summary>
        void ShowException(Exception exception, string message);

        bool AskQuestion(string question, string caption = null);
    }
}

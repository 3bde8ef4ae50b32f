using System;
using System.Windows;
using Torvoto.Services;

namespace Torvoto.Presentation.Services
{
    /// <summary>
    /// The message boxes of the program: both message services (<see cref="IMessageService"/> and
    /// <see cref="Torvoto.Services.IMessageService"/>). Texts are passed through the string parser, so they may hold
    /// <c>${res:Key}</c> tags. A box without an owner opens over the main window.
    /// </summary>
    public class DefaultMessageService : IMessageService, Torvoto.Services.IMessageService
    {
        private readonly IStringParser _stringParser;

        public DefaultMessageService(IStringParser stringParser)
        {
            ArgumentCheck.IsNotNull(stringParser, "stringParser");

            _stringParser = stringParser;
        }

        public MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            owner = owner ?? (Application.Current == null ? null : Application.Current.MainWindow);
            string text = _stringParser.Parse(messageText ?? string.Empty);
            string title = _stringParser.Parse(caption ?? string.Empty);

            return owner == null
                ? MessageBox.Show(text, title, button, icon, defaultResult)
                : MessageBox.Show(owner, text, title, button, icon, defaultResult);
        }

        public MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topMost = false)
        {
            if (!topMost)
            {
                return Show(null, messageText, caption, button, icon, defaultResult);
            }

            // Without an owner, the desktop-only option keeps the box above every window.
            return MessageBox.Show(_stringParser.Parse(messageText ?? string.Empty), _stringParser.Parse(caption ?? string.Empty),
                                   button, icon, defaultResult, MessageBoxOptions.DefaultDesktopOnly);
        }

        public MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(owner, messageText, caption, button, icon, MessageBoxResult.None);
        }

        public MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(null, messageText, caption, button, icon, MessageBoxResult.None);
        }

        public MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageText, caption, button, MessageBoxImage.None, MessageBoxResult.None);
        }

        public MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return Show(null, messageText, caption, button, MessageBoxImage.None, MessageBoxResult.None);
        }

        public MessageBoxResult Show(Window owner, string messageText, string caption)
        {
            return Show(owner, messageText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public MessageBoxResult Show(string messageText, string caption)
        {
            return Show(null, messageText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public MessageBoxResult Show(Window owner, string messageText)
        {
            return Show(owner, messageText, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public MessageBoxResult Show(string messageText)
        {
            return Show(null, messageText, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public void ShowMessage(string message, string caption = null)
        {
            Show(null, message, caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
        }

        public void ShowError(string message)
        {
            Show(null, message, null, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
        }

        public void ShowWarning(string message)
        {
            Show(null, message, null, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
        }

        public void ShowHandledException(Exception exception, string message = null)
        {
            Show(null, message ?? (exception == null ? null : exception.Message), null, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
        }

        public void ShowException(Exception exception, string message)
        {
            string text = message == null ? Convert.ToString(exception) : message + Environment.NewLine + Environment.NewLine + exception;
            Show(null, text, null, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
        }

        public bool AskQuestion(string question, string caption = null)
        {
            return Show(null, question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
        }
    }
}

namespace Torvoto.Services
{
    using System;
    using System.Windows;

    /// <summary>
    ///     The <see cref="IMessageService"/> the program registers: message boxes over the active window,
    ///     with the texts passed through the <see cref="IStringParser"/>.
    /// </summary>
    public class MessageBoxMessageService : IMessageService
    {
        private readonly IStringParser stringParser;

        public MessageBoxMessageService(IStringParser stringParser)
        {
            ArgumentCheck.IsNotNull(stringParser, "stringParser");

            this.stringParser = stringParser;
        }

        public void ShowMessage(string message, string caption = null)
        {
            this.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowError(string message)
        {
            this.Show(message, null, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowHandledException(Exception exception, string message = null)
        {
            this.Show(message ?? (exception == null ? null : exception.Message), null, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowException(Exception exception, string message)
        {
            string text = message == null ? Convert.ToString(exception) : message + Environment.NewLine + Environment.NewLine + exception;
            this.Show(text, null, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public bool AskQuestion(string question, string caption = null)
        {
            return this.Show(question, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        private MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            string text = this.stringParser.Parse(message ?? string.Empty);
            string title = caption == null ? string.Empty : this.stringParser.Parse(caption);
            Window owner = Application.Current == null ? null : Application.Current.MainWindow;

            return owner == null
                ? MessageBox.Show(text, title, button, image)
                : MessageBox.Show(owner, text, title, button, image);
        }
    }
}

using System.Windows;
using Torvoto.Infrastructure;

namespace Torvoto.Presentation.Services
{
    /// <summary>
    /// The message boxes of the registered <see cref="IMessageService"/>, for code that has none injected.
    /// </summary>
    public static class MessageService
    {
        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return IoC.Resolve<IMessageService>().Show(owner, messageText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topMost = false)
        {
            return IoC.Resolve<IMessageService>().Show(messageText, caption, button, icon, defaultResult, topMost);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return IoC.Resolve<IMessageService>().Show(owner, messageText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return IoC.Resolve<IMessageService>().Show(messageText, caption, button, icon);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button)
        {
            return IoC.Resolve<IMessageService>().Show(owner, messageText, caption, button);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return IoC.Resolve<IMessageService>().Show(messageText, caption, button);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption)
        {
            return IoC.Resolve<IMessageService>().Show(owner, messageText, caption);
        }

        public static MessageBoxResult Show(string messageText, string caption)
        {
            return IoC.Resolve<IMessageService>().Show(messageText, caption);
        }

        public static MessageBoxResult Show(Window owner, string messageText)
        {
            return IoC.Resolve<IMessageService>().Show(owner, messageText);
        }

        public static MessageBoxResult Show(string messageText)
        {
            return IoC.Resolve<IMessageService>().Show(messageText);
        }
    }
}

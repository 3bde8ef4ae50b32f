/*
 * Abstracts message boxes behind overloads in the MessageBox.Show pattern. Each form exists with
 * and without an owner Window, and parameters drop off from the right, from the default result
 * down to the message text alone.
 */
using System.Windows;

namespace Torvoto.Presentation.Services
{
    /// <summary>
    /// 提供显示消息框的方法。
    /// </summary>
    public interface IMessageService
    {
        MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);

        /// <summary>
        /// topMost, false by default, is offered only on this owner-less form that takes every
        /// option.
        /// </summary>
        MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topMost = false);

        MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon);

        MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon);

        MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button);

        MessageBoxResult Show(string messageText, string caption, MessageBoxButton button);

        MessageBoxResult Show(Window owner, string messageText, string caption);

        MessageBoxResult Show(string messageText, string caption);

        MessageBoxResult Show(Window owner, string messageText);

        MessageBoxResult Show(string messageText);
    }
}

/*
 * Picks a likely owner for a window: the first active application window that is not a flyout
 * pane, or else the main window. It returns null when there is no application or when the pick is
 * the window itself.
 */
using System;
using System.Linq;
using System.Windows;

namespace FenviDor.View
{
    public static class WindowHelper
    {
        /// <summary>
        /// 不安全，不要使用。
        /// 猜测指定窗体拥有者
        /// </summary>
        public static Window InferOwnerOf(Window window)
        {
            var app = Application.Current;
            if (app == null)
            {
                return null;
            }

            var owner = app.Windows.OfType<Window>().Where(x => x.IsActive && !(x is AvalonDock.FlyoutPaneWindow)).FirstOrDefault() ?? app.MainWindow;
            if (!Object.Equals(owner, window))
            {
                return owner;
            }

            return null;
        }
    }
}

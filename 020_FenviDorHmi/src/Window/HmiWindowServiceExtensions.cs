/*
 * Applies an action to the window models of an IHmiWindowService. OperateAllWindows walks the
 * settings of every window from the window manager and passes each window's unique id and type,
 * with the title, to OperateWindow. ForeachAllWindows invokes the action directly on each model
 * that GetAllWindows(true) returns.
 */
using System;
using System.Linq;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// <see cref="IHmiWindowService"/>的扩展方法
    /// </summary>
    public static class HmiWindowServiceExtensions
    {
        /// <summary>
        /// 对所有窗口进行操作
        /// 仅满足<paramref name="title"/>约束的窗口上的<see cref="IHmiWindowModel"/>会被操作
        /// </summary>
        public static void OperateAllWindows([NotNull] this IHmiWindowService windowService, [NotNull] Action<IHmiWindowModel> action, [NotNull] string title)
        {
            if (windowService == null)
                throw new ArgumentNullException("windowService");
            if (action == null)
                throw new ArgumentNullException("action");
            if (title == null)
                throw new ArgumentNullException("title");
            // Select is deferred, so the window manager's list is read while the loop runs, not
            // when this line executes.
            var windows = windowService.WindowManager.GetAllWindows().Select(window => window.Settings);
            foreach (var window in windows)
            {
                windowService.OperateWindow(window.UniqueId, window.Type, action, title);
            }
        }

        public static void ForeachAllWindows([NotNull] this IHmiWindowService windowService, [NotNull] Action<IHmiWindowModel> action)
        {
            if (windowService == null)
                throw new ArgumentNullException("windowService");
            if (action == null)
                throw new ArgumentNullException("action");
            // The action runs synchronously on each model in the order GetAllWindows returns them;
            // an exception from the action skips the remaining windows.
            foreach (IHmiWindowModel windowModel in windowService.GetAllWindows(true))
            {
                action.Invoke(windowModel);
            }
        }
    }
}

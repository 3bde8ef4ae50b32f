using System;
using System.Windows;
using System.Windows.Interop;

using Torvoto.Obdetor.Commons.Windows.Interop;

namespace FenviDor.View
{
    /// <summary>
    /// Window settings that WPF does not expose, callable before the window is shown: a setting made
    /// before the native window exists is applied when it is created.
    /// </summary>
    public static class WindowCustomizer
    {
        /// <summary>False removes the window's minimize button (the style bit of the native window).</summary>
        public static void SetCanMinimize(this Window window, bool canMinimize)
        {
            // A window is made with its buttons, so only false has anything to change.
            if (!canMinimize)
            {
                WhenCreated(window, helper => helper.DisableMinimizeButton());
            }
        }

        /// <summary>False removes the window's maximize button.</summary>
        public static void SetCanMaximize(this Window window, bool canMaximize)
        {
            if (!canMaximize)
            {
                WhenCreated(window, helper => helper.DisableMaximizeButton());
            }
        }

        private static void WhenCreated(Window window, Action<NativeWindowHelper> change)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            if (new WindowInteropHelper(window).Handle == IntPtr.Zero)
            {
                window.SourceInitialized += (sender, e) => change(new NativeWindowHelper(window));
                return;
            }

            change(new NativeWindowHelper(window));
        }
    }
}

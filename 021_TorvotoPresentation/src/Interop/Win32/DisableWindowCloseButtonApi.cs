using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Torvoto.Presentation.Interop.Win32
{
    /// <summary>
    /// Greys out a window's close button (the Close entry of its system menu). Call it once the
    /// window has its handle.
    /// </summary>
    public static class DisableWindowCloseButtonApi
    {
        private const uint SC_CLOSE = 0xF060;
        private const uint MF_BYCOMMAND = 0x0000;
        private const uint MF_GRAYED = 0x0001;

        public static void DisableCloseButton(Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            var menu = GetSystemMenu(hwnd, false);
            if (menu != IntPtr.Zero)
            {
                EnableMenuItem(menu, SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, bool revert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr menu, uint itemId, uint enable);
    }
}

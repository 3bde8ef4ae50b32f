using System;
using System.Windows;
using System.Windows.Interop;

using Torvoto.Obdetor.Commons.Windows.Interop;

namespace Torvoto.Obdetor.Commons.Windows.Interop
{
    /// <summary>
    /// Changes Win32 window styles that the WPF Window class does not expose.
    /// </summary>
    public class NativeWindowHelper
    {
        #region Fields

        private readonly Window _window;
        private readonly WindowInteropHelper _interopHelper;

        #endregion

        #region Properties

        public IntPtr Handle
        {
            // This is IntPtr.Zero until the native window exists, so call these methods after
            // SourceInitialized.
            get { return _interopHelper.Handle; }
        }

        #endregion

        public NativeWindowHelper(Window window)
        {
            _window = window;
            _interopHelper = new WindowInteropHelper(window);
        }

        public void AddContextHelpButton(HwndSourceHook callback)
        {
            // First, we need to at least put the window's type in extended dialog mode which is required 
            // to use EX_CONTEXTHELPBUTTON. The context help button support only works for dialog boxes, 
            // so this must be a dialog box for the flag to have any effect.
            var hwnd = Handle;
            // Reading before writing keeps the other extended styles intact.
            var windowLong = Win32.GetWindowLong(hwnd, Win32.GWL_EXSTYLE);
            windowLong |= Win32.WSEX_CONTEXTHELP;
            // Windows does not redraw a style change until the frame is refreshed, which the
            // SetWindowPos call does.
            Win32.SetWindowLong(hwnd, Win32.GWL_EXSTYLE, windowLong);

            // Now, update the non-client area of the window
            Win32.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                Win32.SetWindowPosFlags.DrawFrame | Win32.SetWindowPosFlags.IgnoreMove |
                Win32.SetWindowPosFlags.IgnoreResize | Win32.SetWindowPosFlags.IgnoreZOrder);

            // Finally, add a hook to monitor window messages
            ((HwndSource)PresentationSource.FromVisual(_window)).AddHook(callback);
        }


        /// <summary>
        /// Disable the maximize button of the window.
        /// </summary>
        public void DisableMaximizeButton()
        {
            var hwnd = Handle;
            var windowLong = Win32.GetWindowLong(hwnd, Win32.GWL_STYLE);
            // XOR with all ones yields a mask with every bit set except this flag, so the AND
            // clears only the maximize bit.
            Win32.SetWindowLong(hwnd, Win32.GWL_STYLE, windowLong & unchecked(0xFFFFFFFF ^ Win32.WS_MAXIMIZEBOX));
        }

        /// <summary>
        /// Disable the minimize button of the window.
        /// </summary>
        public void DisableMinimizeButton()
        {
            var hwnd = Handle;
            var windowLong = Win32.GetWindowLong(hwnd, Win32.GWL_STYLE);
            // Same mask technique, clearing only the minimize bit.
            Win32.SetWindowLong(hwnd, Win32.GWL_STYLE, windowLong & unchecked(0xFFFFFFFF ^ Win32.WS_MINIMIZEBOX));
        }
    }
}

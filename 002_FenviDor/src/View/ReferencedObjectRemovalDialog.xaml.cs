/*
 * Shows a modal dialog that tells the user how many references point at an object being removed,
 * and maps its three buttons to a three-state answer. Show checks the count, centers the dialog on
 * screen, sets the currently active native window as its owner, and runs it modally. It then turns
 * the Result set by the clicked button's handler into true, false or null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace FenviDor.View
{
    public partial class ReferencedObjectRemovalDialog
    {
        [DllImport("User32.dll")]
        private static extern IntPtr GetActiveWindow();

        public String Text { get; set; }

        public ReferencedObjectRemovalDialog(Int32 refCount)
        {
            // The localized resource text is a format string whose placeholder receives refCount.
            // Text is assigned before InitializeComponent so the value already exists when the
            // XAML content is built.
            Text = String.Format(ICSharpCode.Core.StringParser.Parse("${res:ReferencedObjectRemovalDialog.MainText}"), refCount);
        
            InitializeComponent();            
        }

        private void ForceRemoveClick(Object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Yes;
            Close();
        }

        private void LocatingClick(Object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.No;
            Close();
        }

        /// <summary>
        /// Returns true for the force-remove button (Yes), false for the locating button (No), and
        /// null for Cancel. It also returns null when the window is closed any other way, because
        /// Result then keeps its default value.
        /// </summary>
        public static Boolean? Show(Int32 refCount)
        {
            // A count of zero or less throws, so the dialog only appears when at least one
            // reference exists.
            if (refCount <= 0)
            {
                throw new ArgumentException();
            }            

            var dialog = new ReferencedObjectRemovalDialog(refCount);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            SetWindowOwner(dialog);
            
            dialog.ShowDialog();
            if (dialog.Result == MessageBoxResult.Yes)
            {
                return true;
            }

            if (dialog.Result == MessageBoxResult.No)
            {
                return false;
            }
                        
            return null;
        }

        /// <summary>
        /// A WPF owner is assigned only when one is passed. The native owner is then set from the
        /// active window handle, and when no window is active (handle zero) no native owner is set.
        /// </summary>
        private static void SetWindowOwner(Window wnd, Window owner = null)
        {
            if (wnd == null)
            {
                return;
            }

            if (owner != null)
            {
                wnd.Owner = owner;
            }

            IntPtr activeWindowHandle = GetActiveWindow();
            if (activeWindowHandle == IntPtr.Zero)
            {
                return;
            }

            var wih = new WindowInteropHelper(wnd);
            wih.Owner = activeWindowHandle;
        }

        private void CancelClick(Object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }

        public MessageBoxResult Result { get; private set; }
    }
}

using System.Windows;
using Caliburn.Micro;

namespace FenviDor.Locating
{
    /// <summary>
    /// A main window that carries its own window manager; a locator opening a dialog on the way to
    /// its target prefers it to the container's one.
    /// </summary>
    public class LocateWindow : Window
    {
        public IWindowManager WindowManager { get; set; }
    }
}

using System.Windows.Input;

namespace FenviDor.HMI.Window.Commands
{
    /// <summary>
    /// The window designer's own commands, bound by HMIWindowViewContent on its design surface: SwitchToTargetWindow
    /// opens the first window that the selected component switches to.
    /// </summary>
    public static class WindowCommands
    {
        public static readonly RoutedUICommand SwitchToTargetWindow =
            new RoutedUICommand("Switch to target window", nameof(SwitchToTargetWindow), typeof(WindowCommands));
    }
}

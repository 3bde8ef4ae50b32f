// Stand-in for the AvalonDock docking library: the state of a docked content and the commands of a
// dockable pane, as the host's workbench layout reports and takes them.
using System.Windows;
using System.Windows.Input;

namespace AvalonDock
{
    public enum DockableContentState
    {
        None,
        Docked,
        AutoHide,
        DockableWindow,
        FloatingWindow,
        Document,
        Hidden
    }

    public static class DockablePaneCommands
    {
        /// <summary>Turns auto-hide of a pane on or off; the parameter names the pane.</summary>
        public static readonly RoutedUICommand ToggleAutoHide =
            new RoutedUICommand("Auto Hide", "ToggleAutoHide", typeof(DockablePaneCommands));
    }

    /// <summary>The window in which an auto-hidden pane flies out.</summary>
    public class FlyoutPaneWindow : Window
    {
    }
}

namespace FenviDor.Commands
{
    using System.Windows.Input;

    /// <summary>
    /// The designer's edit commands that menus, toolbars and condition evaluators raise, and the design surface binds (CommandService).
    /// Bindings match on command identity, so each command is one static instance.
    /// </summary>
    public static class FenviDorCommands
    {
        public static readonly RoutedUICommand SetProperties = new RoutedUICommand("SetProperties", "SetProperties", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioControlSetting = new RoutedUICommand("StudioControlSetting", "StudioControlSetting", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioCopy = new RoutedUICommand("StudioCopy", "StudioCopy", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioCut = new RoutedUICommand("StudioCut", "StudioCut", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioDelete = new RoutedUICommand("StudioDelete", "StudioDelete", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioMultiCopy = new RoutedUICommand("StudioMultiCopy", "StudioMultiCopy", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioPaste = new RoutedUICommand("StudioPaste", "StudioPaste", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioRedo = new RoutedUICommand("StudioRedo", "StudioRedo", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioUndo = new RoutedUICommand("StudioUndo", "StudioUndo", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioSelectAll = new RoutedUICommand("StudioSelectAll", "StudioSelectAll", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioUnSelectAll = new RoutedUICommand("StudioUnSelectAll", "StudioUnSelectAll", typeof(FenviDorCommands));
    }
}

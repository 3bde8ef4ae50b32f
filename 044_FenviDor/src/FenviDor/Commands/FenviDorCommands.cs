namespace FenviDor.Commands
{
    using System.Windows.Input;

    /// <summary>
    /// The designer's edit commands that menus, toolbars and condition evaluators raise, and the design surface binds (CommandService).
    /// Bindings match on command identity, so each command is one static instance. The edit commands carry their
    /// standard key gestures, which the surface's command bindings answer.
    /// </summary>
    public static class FenviDorCommands
    {
        public static readonly RoutedUICommand SetProperties = new RoutedUICommand("SetProperties", "SetProperties", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioControlSetting = new RoutedUICommand("StudioControlSetting", "StudioControlSetting", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioCopy = new RoutedUICommand("StudioCopy", "StudioCopy", typeof(FenviDorCommands), Gesture(Key.C, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioCut = new RoutedUICommand("StudioCut", "StudioCut", typeof(FenviDorCommands), Gesture(Key.X, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioDelete = new RoutedUICommand("StudioDelete", "StudioDelete", typeof(FenviDorCommands), Gesture(Key.Delete));
        public static readonly RoutedUICommand StudioMultiCopy = new RoutedUICommand("StudioMultiCopy", "StudioMultiCopy", typeof(FenviDorCommands));
        public static readonly RoutedUICommand StudioPaste = new RoutedUICommand("StudioPaste", "StudioPaste", typeof(FenviDorCommands), Gesture(Key.V, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioRedo = new RoutedUICommand("StudioRedo", "StudioRedo", typeof(FenviDorCommands), Gesture(Key.Y, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioUndo = new RoutedUICommand("StudioUndo", "StudioUndo", typeof(FenviDorCommands), Gesture(Key.Z, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioSelectAll = new RoutedUICommand("StudioSelectAll", "StudioSelectAll", typeof(FenviDorCommands), Gesture(Key.A, ModifierKeys.Control));
        public static readonly RoutedUICommand StudioUnSelectAll = new RoutedUICommand("StudioUnSelectAll", "StudioUnSelectAll", typeof(FenviDorCommands));

        private static InputGestureCollection Gesture(Key key, ModifierKeys modifiers = ModifierKeys.None)
        {
            return new InputGestureCollection { new KeyGesture(key, modifiers) };
        }
    }
}

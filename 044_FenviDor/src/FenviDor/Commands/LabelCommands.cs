namespace FenviDor.Commands
{
    using System.Windows.Input;

    /// <summary>
    /// The commands that move and align a graphic's text label, bound on the design surface by CommandService/DesignCommandBinder.
    /// Bindings match on command identity, so each command is one static instance.
    /// </summary>
    public static class LabelCommands
    {
        public static readonly RoutedUICommand MoveLeft = new RoutedUICommand("MoveLeft", "MoveLeft", typeof(LabelCommands));
        public static readonly RoutedUICommand MoveRight = new RoutedUICommand("MoveRight", "MoveRight", typeof(LabelCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(LabelCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(LabelCommands));
        public static readonly RoutedUICommand MoveCenter = new RoutedUICommand("MoveCenter", "MoveCenter", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignLeft = new RoutedUICommand("AlignLeft", "AlignLeft", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignRight = new RoutedUICommand("AlignRight", "AlignRight", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignTop = new RoutedUICommand("AlignTop", "AlignTop", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignBottom = new RoutedUICommand("AlignBottom", "AlignBottom", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignHorizontalCenter = new RoutedUICommand("AlignHorizontalCenter", "AlignHorizontalCenter", typeof(LabelCommands));
        public static readonly RoutedUICommand AlignVerticalCenter = new RoutedUICommand("AlignVerticalCenter", "AlignVerticalCenter", typeof(LabelCommands));
    }
}

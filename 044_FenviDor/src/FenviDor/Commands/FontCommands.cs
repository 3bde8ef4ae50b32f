namespace FenviDor.Commands
{
    using System.Windows.Input;

    /// <summary>
    /// The font toolbar's commands, bound on the design surface by CommandService/DesignCommandBinder.
    /// Bindings match on command identity, so each command is one static instance.
    /// </summary>
    public static class FontCommands
    {
        public static readonly RoutedUICommand SetFontName = new RoutedUICommand("SetFontName", "SetFontName", typeof(FontCommands));
        public static readonly RoutedUICommand PreviewFontName = new RoutedUICommand("PreviewFontName", "PreviewFontName", typeof(FontCommands));
        public static readonly RoutedUICommand CancelPreviewFontName = new RoutedUICommand("CancelPreviewFontName", "CancelPreviewFontName", typeof(FontCommands));
        public static readonly RoutedUICommand SetFontSize = new RoutedUICommand("SetFontSize", "SetFontSize", typeof(FontCommands));
        public static readonly RoutedUICommand PreviewFontSize = new RoutedUICommand("PreviewFontSize", "PreviewFontSize", typeof(FontCommands));
        public static readonly RoutedUICommand CancelPreviewFontSize = new RoutedUICommand("CancelPreviewFontSize", "CancelPreviewFontSize", typeof(FontCommands));
        public static readonly RoutedUICommand SetFontBold = new RoutedUICommand("SetFontBold", "SetFontBold", typeof(FontCommands));
        public static readonly RoutedUICommand SetFontItalic = new RoutedUICommand("SetFontItalic", "SetFontItalic", typeof(FontCommands));
        public static readonly RoutedUICommand SetFontUnderline = new RoutedUICommand("SetFontUnderline", "SetFontUnderline", typeof(FontCommands));
        public static readonly RoutedUICommand SetTextAlignment = new RoutedUICommand("SetTextAlignment", "SetTextAlignment", typeof(FontCommands));
        public static readonly RoutedUICommand SetSameFont = new RoutedUICommand("SetSameFont", "SetSameFont", typeof(FontCommands));
        public static readonly RoutedUICommand SetFontColor = new RoutedUICommand("SetFontColor", "SetFontColor", typeof(FontCommands));
        public static readonly RoutedUICommand PreviewFontColor = new RoutedUICommand("PreviewFontColor", "PreviewFontColor", typeof(FontCommands));
        public static readonly RoutedUICommand CancelPreviewFontColor = new RoutedUICommand("CancelPreviewFontColor", "CancelPreviewFontColor", typeof(FontCommands));
    }
}

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a window selector (WindowSelectorInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class WindowSelector : ControlBase
    {
        static WindowSelector()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowSelector), new FrameworkPropertyMetadata(typeof(WindowSelector)));
        }
    }
}

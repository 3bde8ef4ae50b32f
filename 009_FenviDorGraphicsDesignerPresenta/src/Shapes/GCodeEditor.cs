namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a G-code editor (GCodeEditorInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class GCodeEditor : ControlBase
    {
        static GCodeEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GCodeEditor), new FrameworkPropertyMetadata(typeof(GCodeEditor)));
        }
    }
}

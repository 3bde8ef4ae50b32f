namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a clock (TimePieceInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class TimePiece : ControlBase
    {
        static TimePiece()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimePiece), new FrameworkPropertyMetadata(typeof(TimePiece)));
        }
    }
}

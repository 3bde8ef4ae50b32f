namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a PDF viewer (PDFInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class PDF : ControlBase
    {
        static PDF()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PDF), new FrameworkPropertyMetadata(typeof(PDF)));
        }
    }
}

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a web camera (WebCameraInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class WebCamera : ControlBase
    {
        static WebCamera()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WebCamera), new FrameworkPropertyMetadata(typeof(WebCamera)));
        }
    }
}

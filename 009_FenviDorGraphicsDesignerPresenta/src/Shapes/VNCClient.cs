namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a VNC client (VNCClientInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class VNCClient : ControlBase
    {
        static VNCClient()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VNCClient), new FrameworkPropertyMetadata(typeof(VNCClient)));
        }
    }
}

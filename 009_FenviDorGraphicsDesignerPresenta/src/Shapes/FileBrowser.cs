namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// FileBrowser类
    /// </summary>
    public class FileBrowser : ControlBase
    {
        /// <summary>
        /// The look comes from a theme style keyed by FileBrowser. Without one, the control has no
        /// template.
        /// </summary>
        static FileBrowser()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FileBrowser), new FrameworkPropertyMetadata(typeof(FileBrowser)));
        }
    }
}

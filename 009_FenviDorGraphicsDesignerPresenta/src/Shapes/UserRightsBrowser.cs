namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;

    /// <summary>
    /// The designer view of a user-rights browser (UserRightsBrowserInfo.ViewType); written in the form of FileBrowser.
    /// </summary>
    public class UserRightsBrowser : ControlBase
    {
        static UserRightsBrowser()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserRightsBrowser), new FrameworkPropertyMetadata(typeof(UserRightsBrowser)));
        }
    }
}

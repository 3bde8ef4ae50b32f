using FenviDor.HMI.Window;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The view of an HMI window in the window designer (<see cref="HMIWindowInfo.ViewType"/>); the designer's
    /// adorners (the window border) attach to it.
    /// </summary>
    public class WindowCanvas : RootCanvas
    {
    }
}

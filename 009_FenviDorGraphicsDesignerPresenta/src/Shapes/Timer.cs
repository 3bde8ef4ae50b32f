namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The designer's shape of a timer component (018's TimerInfo.ViewType, 044's TimerTool): it has no
    /// look of its own at run time, so it shows DefaultShape's placeholder outline.
    /// </summary>
    public class Timer : DefaultShape
    {
    }
}

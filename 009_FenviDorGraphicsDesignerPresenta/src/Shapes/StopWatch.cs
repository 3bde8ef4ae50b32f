/*
 * Declares a stopwatch shape that only inherits DefaultShape behavior.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class StopWatch : DefaultShape
    {
    }
}

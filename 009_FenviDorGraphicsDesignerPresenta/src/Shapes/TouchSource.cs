/*
 * Reuses its base unchanged: white and dashed black outline with hit testing on the border only.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class TouchSource : RectangleArrangeAndMeasureBase
    {
    }
}

/*
 * Adds no members of its own; all of its behaviour comes from RectangleArrangeAndMeasureBase.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class CanvasComponent : RectangleArrangeAndMeasureBase
    {
    }
}

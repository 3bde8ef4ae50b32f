/*
 * Declares a creation-time ellipse algorithm with no behaviour of its own; it passes both bounds,
 * both angles, the drag alignment and the parameters to EllipseGraphicAlgorithm.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace EllipseCreationAlgorithms
{
    class EllipseCreationAlgorithm : EllipseGraphicAlgorithm
    {
        public EllipseCreationAlgorithm(Rect gBound, Rect tBound, double sAngle, double eAngle, PlacementAlignment dAlign, GraphicParam param)
            : base(gBound, tBound, sAngle, eAngle, dAlign, param)
        {
        }
    }
}

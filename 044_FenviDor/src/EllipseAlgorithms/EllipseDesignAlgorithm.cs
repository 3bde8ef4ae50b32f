/*
 * Gives EllipseGraphicAlgorithm an internal subclass that adds no members or overrides, only a
 * constructor forwarding its inputs to the base class.
 */
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Windows;

namespace EllipseAlgorithms
{
    internal class EllipseDesignAlgorithm : EllipseGraphicAlgorithm
    {
        /// <summary>
        /// All six arguments pass unchanged and in the same order to the base constructor, so any
        /// checks on them happen there.
        /// </summary>
        public EllipseDesignAlgorithm(Rect rect, Rect boundRect,
                          double rotationAngle, double angle,
                          PlacementAlignment horizontalAlignment,
                          GraphicParam param)
            : base(rect, boundRect, rotationAngle, angle, horizontalAlignment, param)
        {
        }
    }
}

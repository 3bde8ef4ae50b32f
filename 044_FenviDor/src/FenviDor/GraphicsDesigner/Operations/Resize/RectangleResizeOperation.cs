/*
 * Resizes a single rectangle item, and for any rectangle type other than the plain Rectangle it
 * passes the size from the base step through GraphicAlgorithm.GetRestrictSize.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    internal class RectangleResizeOperation : ResizeOperation
    {
        public RectangleResizeOperation(DesignItem itemToResize)
            : base(itemToResize)
        {
        }

        protected override void ProcessNewSize(ref Size newSize)
        {
            base.ProcessNewSize(ref newSize);

            var rect = ItemToResize.View as Rectangle;

            if (rect.RectangleType != RectangleType.Rectangle)
            {
                // The restriction uses the shared GraphicAlgorithm.DragAlignment and a ratio
                // argument of 1.0.
                newSize = GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1.0);
            }
        }
    }
}

/*
 * Resizes a design item and, when its view is a StaticPicture with IsFixLatitudeScale set,
 * restricts the new size using the picture's current height-to-width ratio.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace ShapeResizeOperations
{
    class ProportionalResizeOperation : ResizeOperation
    {
        public ProportionalResizeOperation(DesignItem itemToResize)
            : base(itemToResize)
        {

        }

        protected override void ProcessNewSize(ref Size newSize)
        {
            // Base processing runs first, so the ratio restriction acts on the size it has already
            // adjusted.
            base.ProcessNewSize(ref newSize);
            if (this.ItemToResize.View is FenviDor.GraphicsDesigner.Presentation.Shapes.StaticPicture
                && (this.ItemToResize.View as FenviDor.GraphicsDesigner.Presentation.Shapes.StaticPicture).IsFixLatitudeScale)
            {
                var rect = this.GraphicAlgorithm.GraphicBound;
                var height = rect.Height;
                rect = this.GraphicAlgorithm.GraphicBound;
                // Ratio is height divided by width of the current graphic bound, e.g. 50 / 100
                // gives 0.5.
                var widthHeightScale = height / rect.Width;
                // The restriction also receives the drag alignment of the current drag.
                newSize = GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, widthHeightScale);
            }
        }
    }
}

/*
 * Adjusts a resize's proposed size after the base handling, restricting it by the graphic bound's
 * height-to-width ratio when the picture has IsFixLatitudeScale set.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace ResizeOperations
{
    internal class PictureAspectResizeOperation : ResizeOperation
    {
        public PictureAspectResizeOperation(DesignItem a) : base(a) { }

        protected override void ProcessNewSize(ref Size a)
        {
            double b;
            Rect c;

            base.ProcessNewSize(ref a);

            // The item's view must be a StaticPicture, or this cast throws.
            if (((StaticPicture)(ItemToResize.View)).IsFixLatitudeScale)
            {
                c = GraphicAlgorithm.GraphicBound;
                // For a bound 200 wide and 100 high, b is 0.5.
                b = c.Height / c.Width;

                a = GraphicAlgorithm.GetRestrictSize(a, GraphicAlgorithm.DragAlignment, b);
            }
        }
    }
}

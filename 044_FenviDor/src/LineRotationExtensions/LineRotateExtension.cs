/*
 * Replaces the default thumb adorner for Line items with rotate thumbs. Eight are created, one for
 * each edge and corner placement. ThumbCanShow then keeps only those that suit the line's
 * direction.
 */
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

using FenviDor.GraphicsDesigner.Controls;

namespace LineRotationExtensions
{
    /// <summary>
    /// Line ExtensionServer
    /// </summary>
    [ExtensionFor(typeof(Line), OverrideExtension=typeof(ThumbAdornerBase))]
    class LineRotateExtension : ThumbAdornerBase
    {

        protected override void CreateThumbs()
        {
            // The order here is TopLeft, Top, TopRight, Left, Right, BottomLeft, Bottom,
            // BottomRight. Every thumb is created up front, and visibility is decided per thumb
            // later.
            QAM6zvYraj=new RotateThumb[] {
                hT86tDSUoU( PlacementAlignment.TopLeft), 
                hT86tDSUoU( PlacementAlignment.Top), 
                hT86tDSUoU( PlacementAlignment.TopRight), 
                hT86tDSUoU( PlacementAlignment.Left), 
                hT86tDSUoU( PlacementAlignment.Right), 
                hT86tDSUoU( PlacementAlignment.BottomLeft), 
                hT86tDSUoU( PlacementAlignment.Bottom), 
                hT86tDSUoU( PlacementAlignment.BottomRight)};
        }

        protected override bool ThumbCanShow(RotateThumb t)
        {
            // The extension is registered for Line, so the view is expected to be a Line here.
            var line = ExtendedItem.View as Line;
            switch (line.LineType)
            {
                // An oblique line shows only its four corner thumbs.
                case LineType.Oblique:
                    return t.Alignment == PlacementAlignment.TopLeft
                        || t.Alignment == PlacementAlignment.TopRight
                        || t.Alignment == PlacementAlignment.BottomLeft
                        || t.Alignment == PlacementAlignment.BottomRight;

                // A horizontal line shows only its left and right thumbs.
                case LineType.Horizontal:
                    return t.Alignment == PlacementAlignment.Left
                        || t.Alignment == PlacementAlignment.Right;

                // Any other line type shows only its top and bottom thumbs.
                default:
                    return t.Alignment == PlacementAlignment.Top
                        || t.Alignment == PlacementAlignment.Bottom;
            }
        }



      
    }
}

/*
 * Takes the place of the generic rotate adorner provider for Line elements and shows only the
 * thumbs that fit the line's type. Diagonal lines get the four corner thumbs, horizontal lines get
 * the left and right thumbs, and any other line type gets the top and bottom thumbs.
 */
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using RotateThumbAdorners;
namespace LineRotateExtensions
{
    [ExtensionFor(typeof(Line), OverrideExtension = typeof(RotateAdornerProvider))]
    internal class LineRotateExtension : RotateAdornerProvider
    {
        protected override void CreateThumbs()
        {
            // All eight alignments are created here, and ThumbCanShow then picks which of them
            // appear.
            Thumbs = new RotateThumb[] 
            {
                CreateThumb(PlacementAlignment.TopLeft),
                CreateThumb(PlacementAlignment.Top),
                CreateThumb(PlacementAlignment.TopRight),
                CreateThumb(PlacementAlignment.Left),
                CreateThumb(PlacementAlignment.Right),
                CreateThumb(PlacementAlignment.BottomLeft),
                CreateThumb(PlacementAlignment.Bottom),
                CreateThumb(PlacementAlignment.BottomRight),
            };
        }
        protected override bool ThumbCanShow(RotateThumb thumb)
        {
            // Relies on the extended view being a Line, which the ExtensionFor attribute registers
            // this class for.
            Line line = this.ExtendedItem.View as Line;
            if (line.LineType == LineType.Diagonal)
            {
                return thumb.Alignment == PlacementAlignment.TopLeft ||
                     thumb.Alignment == PlacementAlignment.TopRight ||
                     thumb.Alignment == PlacementAlignment.BottomLeft ||
                     thumb.Alignment == PlacementAlignment.BottomRight;
            }
            else if (line.LineType == LineType.Horizontal)
            {
                return thumb.Alignment == PlacementAlignment.Left ||
                     thumb.Alignment == PlacementAlignment.Right;
            }
      
            // Fallback for every line type other than Diagonal and Horizontal, showing only the
            // Top and Bottom thumbs.
            return thumb.Alignment == PlacementAlignment.Top ||
                 thumb.Alignment == PlacementAlignment.Bottom;
        }
    }
}

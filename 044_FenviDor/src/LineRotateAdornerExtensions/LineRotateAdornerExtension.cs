/*
 * Limits which rotate thumbs appear around a selected Line in the WPF designer, in place of the
 * default RotateSelectionAdorner for that shape. CreateThumbs builds a thumb for each edge and
 * corner position, and ThumbCanShow then picks a subset of them from the line's LineType.
 */
using FenviDor.GraphicsDesigner.Controls;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;
using RotateAdorners;
using System.Windows;

namespace LineRotateAdornerExtensions
{
    /// <summary>
    /// OverrideExtension makes this extension take the place of RotateSelectionAdorner for Line
    /// items instead of adding a second set of thumbs.
    /// </summary>
    [ICSharpCode.WpfDesign.Extensions.ExtensionForAttribute(typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Line), OverrideExtension = typeof(RotateSelectionAdorner))]
    class LineRotateAdornerExtension : RotateSelectionAdorner
    {
        protected override void CreateThumbs()
        {
            // Eight positions (the corners and edge midpoints) are created here, and ThumbCanShow
            // decides which of them are visible for each line type.
            Thumbs = new RotateThumb[] {
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.TopLeft),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.Top),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.TopRight),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.Left),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.Right),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.BottomLeft),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.Bottom),
				this.CreateThumb(ICSharpCode.WpfDesign.PlacementAlignment.BottomRight)
			};
        }

        protected override bool ThumbCanShow(RotateThumb thumb)
        {
            var line = ExtendedItem.View as FenviDor.GraphicsDesigner.Presentation.Shapes.Line;
            // A line of type Any gets the four corner thumbs, a horizontal line gets Left and
            // Right, and every other type falls to the last branch with Top and Bottom.
            if (line.LineType == FenviDor.GraphicsDesigner.Presentation.Shapes.LineType.Any)
            {
                if (thumb.Alignment == PlacementAlignment.TopLeft)
                    return true;
                else if (thumb.Alignment == PlacementAlignment.TopRight)
                    return true;
                else if (thumb.Alignment == PlacementAlignment.BottomLeft)
                    return true;
                else if (thumb.Alignment == PlacementAlignment.BottomRight)
                    return true;
            }
            else if (line.LineType == FenviDor.GraphicsDesigner.Presentation.Shapes.LineType.Horizontal)
            {
                if (thumb.Alignment == PlacementAlignment.Left)
                    return true;
                else if (thumb.Alignment == PlacementAlignment.Right)
                    return true;
            }
            else
            {
                if (thumb.Alignment == PlacementAlignment.Top)
                    return true;
                else if (thumb.Alignment == PlacementAlignment.Bottom)
                    return true;
            }
            // Reached for any thumb not matched above; for example, a Top thumb on a horizontal
            // line stays hidden.
            return false;
        }
    }
}

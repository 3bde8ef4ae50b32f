/*
 * Decides which resize thumbs appear on a Line shape in the designer and which size readouts it
 * shows, replacing the general graphics resize thumb extension for that type. Every thumb shows
 * while the line is being drawn or is of any-angle type. A horizontal line keeps only its
 * middle-left and middle-right thumbs, and a vertical one only its top-center and bottom-center
 * thumbs, so it stretches along its own axis. Both overrides throw NotSupportedException when the
 * extended view is not a Line.
 */
using System;
using System.Windows;

using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;

using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Line = FenviDor.GraphicsDesigner.Presentation.Shapes.Line;

namespace LineResizeExtensions
{
    [ExtensionFor(typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Line), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class LineResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override bool ThumbCanShow(ResizeThumb thumb)
        {
            Line line = ExtendedItem.View as Line;
            if (line == null)
            {
                throw new NotSupportedException(ExtendedItem.View.ToString());
            }

            // Drawing mode is checked before orientation, so every thumb stays visible during
            // drawing whatever the line's direction.
            if (line.DrawingMode == DrawingMode.Drawing)
            {
                return true;
            }
            else if (line.IsLineAnyType())
            {
                return true;
            }

            // Any thumb not allowed by these two checks falls through to false and stays hidden.
            if (line.IsLineHorizontal())
            {
                if (thumb.Alignment.Vertical == VerticalAlignment.Center
                    && (thumb.Alignment.Horizontal == HorizontalAlignment.Left
                        || thumb.Alignment.Horizontal == HorizontalAlignment.Right))
                {
                    return true;
                }
            }

            if (line.IsLineVertical())
            {
                if (thumb.Alignment.Horizontal == HorizontalAlignment.Center
                    && (thumb.Alignment.Vertical == VerticalAlignment.Top
                        || thumb.Alignment.Vertical == VerticalAlignment.Bottom))
                {
                    return true;
                }
            }

            return false;
        }

        protected override void SetSizeDisplayVisible(CustomSizeDisplayExtension sizeDisplayExtension)
        {
            Line line = ExtendedItem.View as Line;
            if (line == null)
            {
                throw new NotSupportedException(ExtendedItem.View.ToString());
            }

            // Any-type lines use the base readouts, since they can change in both dimensions.
            if (line.IsLineAnyType())
            {
                base.SetSizeDisplayVisible(sizeDisplayExtension);
                return;
            }
            else if (line.IsLineHorizontal())
            {
                sizeDisplayExtension.WidthDisplay.Visibility = Visibility.Visible;
                sizeDisplayExtension.HeightDisplay.Visibility = Visibility.Hidden;
            }
            else
            {
                sizeDisplayExtension.WidthDisplay.Visibility = Visibility.Hidden;
                sizeDisplayExtension.HeightDisplay.Visibility = Visibility.Visible;
            }
        }
    }
}

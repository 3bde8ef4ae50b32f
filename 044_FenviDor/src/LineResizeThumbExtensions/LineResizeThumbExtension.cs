/*
 * Limits which resize thumbs and size readouts the WPF designer shows for a Line, in place of
 * GraphicsBaseResizeThumbExtension. ThumbCanShow decides for each thumb from the line's drawing
 * mode and orientation, and SetSizeDisplayVisible picks the width or height readout. Both methods
 * throw NotSupportedException when the extended view is not a Line.
 */
using System;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Adorners;
using FenviDor.GraphicsDesigner.Extensions.Resize;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Extensions;

namespace LineResizeThumbExtensions
{
    [ExtensionFor(typeof(Line), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    internal class LineResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override bool ThumbCanShow(ResizeThumb thumb)
        {
            var line = this.ExtendedItem.View as Line;
            if (line == null)
                throw new NotSupportedException(this.ExtendedItem.View.ToString());

            // Symbolic lines and any-type lines keep every thumb; only horizontal or vertical
            // lines are restricted below.
            if (line.DrawingMode == DrawingMode.Symbolic)
                return true;

            if (line.IsLineAnyType())
                return true;

            // For example, a (Left, Center) thumb on a horizontal line is shown, while a (Left,
            // Top) corner thumb falls through.
            if (line.IsLineHorizontal() && thumb.Alignment.Vertical == VerticalAlignment.Center)
            {
                if (thumb.Alignment.Horizontal == HorizontalAlignment.Left || thumb.Alignment.Horizontal == HorizontalAlignment.Right)
                {
                    return true;
                }
            }

            if (line.IsLineVertical() && thumb.Alignment.Horizontal == HorizontalAlignment.Center)
            {
                if (thumb.Alignment.Vertical == VerticalAlignment.Top || thumb.Alignment.Vertical == VerticalAlignment.Bottom)
                {
                    return true;
                }
            }

            // Reached for corner or off-axis thumbs, and for lines that are neither any-type,
            // horizontal nor vertical.
            return false;
        }

        protected override void SetSizeDisplayVisible(CustomSizeDisplayExtension sizeDisplayContainer)
        {
            var line = ExtendedItem.View as Line;
            if (line == null)
                throw new NotSupportedException(ExtendedItem.View.ToString());

            // Any-type lines use the base readout behaviour unchanged.
            if (line.IsLineAnyType())
            {
                base.SetSizeDisplayVisible(sizeDisplayContainer);
                return;
            }

            if (line.IsLineHorizontal())
            {
                sizeDisplayContainer.WidthDisplay.Visibility = Visibility.Visible;
                sizeDisplayContainer.HeightDisplay.Visibility = Visibility.Hidden;
            }
            else
            {
                sizeDisplayContainer.WidthDisplay.Visibility = Visibility.Hidden;
                sizeDisplayContainer.HeightDisplay.Visibility = Visibility.Visible;
            }
        }
    }
}

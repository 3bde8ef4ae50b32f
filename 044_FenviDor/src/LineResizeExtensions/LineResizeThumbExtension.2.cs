/*
 * Decides which resize thumbs and size readouts appear for a Line, based on its drawing mode and
 * direction. ThumbCanShow is asked once per thumb: lines in Any drawing mode or of any-direction
 * type show every thumb, horizontal lines only the middle-left and middle-right thumbs, and
 * vertical lines only the middle-top and middle-bottom ones. SetSizeDisplayVisible leaves
 * any-direction lines to the base class and otherwise shows only the width or only the height
 * readout. The attribute makes this class take the place of the general graphics resize-thumb
 * extension for Line items.
 */
#pragma warning disable 1591

namespace LineResizeExtensions
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using ICSharpCode.WpfDesign.Extensions;
    using ICSharpCode.WpfDesign.Designer.Xaml;
    using ICSharpCode.WpfDesign.Designer.Controls;
    using ICSharpCode.WpfDesign.Designer.Extensions;
    using ICSharpCode.WpfDesign.Designer.Services;
    using ICSharpCode.WpfDesign;
    using FenviDor.GraphicsDesigner.Extensions;
    using FenviDor.GraphicsDesigner.Extensions.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    [ExtensionFor(typeof(Line), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class LineResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override bool ThumbCanShow(ResizeThumb thumb)
        {
            // A view that is not a Line cannot be handled, so the method throws with the view's
            // string form as the message.
            var line = this.ExtendedItem.View as Line;
            if (line == null)
                throw new NotSupportedException(this.ExtendedItem.View.ToString());

            // The drawing mode is checked before the direction, so a line in Any mode shows all
            // thumbs even when it is horizontal or vertical.
            if (line.DrawingMode == DrawingMode.Any)
                return true;

            // 任意方向的线
            if (line.IsLineAnyType())
                return true;

            // 水平方向的线，只显示左右两侧的resizethumb
            if (line.IsLineHorizontal() && thumb.Alignment.Vertical == VerticalAlignment.Center)
            {
                // Only thumbs centred vertically reach this switch, so corner thumbs are skipped,
                // and a centre-centre thumb falls through.
                switch (thumb.Alignment.Horizontal)
                {
                    case HorizontalAlignment.Left:
                    case HorizontalAlignment.Right:
                        return true;
                }
            }

            // 垂直方向的线，只显示上下两侧的resizethumb
            if (line.IsLineVertical() && thumb.Alignment.Horizontal == HorizontalAlignment.Center)
            {
                switch (thumb.Alignment.Vertical)
                {
                    case VerticalAlignment.Top:
                    case VerticalAlignment.Bottom:
                        return true;
                }
            }
            // Any thumb that matches no case is hidden, for example a top-left corner thumb on a
            // horizontal line.
            return false;
        }

        protected override void SetSizeDisplayVisible(CustomSizeDisplayExtension sizeDisplay)
        {
            var line = this.ExtendedItem.View as Line;
            if (line == null)
                throw new NotSupportedException(this.ExtendedItem.View.ToString());

            // This check ignores the drawing mode, so a horizontal line in Any mode still shows
            // only its width.
            if (line.IsLineAnyType())
            {
                // 任意方向的线
                base.SetSizeDisplayVisible(sizeDisplay);
                return;
            }

            if (line.IsLineHorizontal())
            {
                sizeDisplay.WidthDisplay.Visibility = Visibility.Visible;
                sizeDisplay.HeightDisplay.Visibility = Visibility.Hidden;
            }
            else
            {
                // Any line that is neither any-direction nor horizontal is treated as vertical
                // here.
                sizeDisplay.WidthDisplay.Visibility = Visibility.Hidden;
                sizeDisplay.HeightDisplay.Visibility = Visibility.Visible;
            }
        }
    }
}

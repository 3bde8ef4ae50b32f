/*
 * Chooses which resize thumbs and size readouts the designer shows for a Line, replacing the base
 * resize-thumb extension for that type. Both overrides read the extended item's view as a Line and
 * throw NotSupportedException when it is not one. Lines in Line drawing mode or of any-type
 * direction get the base behaviour, while horizontal and vertical lines are limited to their own
 * axis.
 */
using System;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Designer.Controls;
using System.Windows;
using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.GraphicsDesigner.Extensions.Resize;

namespace LineResizeExtensions
{
    [ExtensionFor(typeof(Line), OverrideExtension = typeof(GraphicsBaseResizeThumbExtension))]
    class LineResizeThumbExtension : GraphicsBaseResizeThumbExtension
    {
        protected override bool ThumbCanShow(ResizeThumb thumb)
        {
			Line line = this.ExtendedItem.View as Line;
			if (line == null)
				throw new NotSupportedException(this.ExtendedItem.View.ToString());

			// In Line drawing mode every thumb shows, whatever the direction.
			if (line.DrawingMode == DrawingMode.Line)
				return true;

			if (line.IsLineAnyType())
				return true;

			//if line is Horizontal, show only on the left and right
			if (line.IsLineHorizontal())
			{
				if (thumb.Alignment.Vertical == VerticalAlignment.Center
					&& (thumb.Alignment.Horizontal == HorizontalAlignment.Left
						|| thumb.Alignment.Horizontal == HorizontalAlignment.Right))
					return true;
			}

			//if line is Vertical, show only on the top and bottom
			if (line.IsLineVertical())
			{
				if (thumb.Alignment.Horizontal == HorizontalAlignment.Center
					&& (thumb.Alignment.Vertical == VerticalAlignment.Top
						|| thumb.Alignment.Vertical == VerticalAlignment.Bottom))
					return true;
			}

			// Corner thumbs of straight lines, and lines that match no direction check, end here
			// hidden.
			return false;
        }

        protected override void SetSizeDisplayVisible(CustomSizeDisplayExtension sd)
        {
				var line =  (this.ExtendedItem.View as Line);
				if (line == null)
					throw new NotSupportedException(this.ExtendedItem.View.ToString());

				if (line.IsLineAnyType())
					base.SetSizeDisplayVisible(sd);
				else if (line.IsLineHorizontal())
				{
					sd.WidthDisplay.Visibility = Visibility.Visible;
					sd.HeightDisplay.Visibility = Visibility.Hidden;
				}
				else
				{
					// Unlike ThumbCanShow, this branch needs no vertical check: any line that is
					// neither any-type nor horizontal shows only its height.
					sd.WidthDisplay.Visibility = Visibility.Hidden;
					sd.HeightDisplay.Visibility = Visibility.Visible;
				}
		}
    }
}

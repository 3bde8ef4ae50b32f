/*
 * Snaps designer items to the shared grid while they are moved, added or resized, but only when
 * the grid is both shown and set to auto-align. BeforeSetPosition lets the default placement logic
 * run first. It then rewrites the bounds of the first placed item using the horizontal and
 * vertical spacing from GridSettingInfo.Instance. Moves and adds snap the top-left corner through
 * ComputeRectAlignment, while a resize adjusts only the edges the dragged thumb controls.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Extensions;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Settings.Grid;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Extensions
{
    public class GridPlacementBehavior : DefaultPlacementBehavior
    {
        public override void BeforeSetPosition(PlacementOperation operation)
        {
            base.BeforeSetPosition(operation);
            GridSettingInfo gridInfo = GridSettingInfo.Instance;
            // If either auto-align or grid visibility is off, the bounds from the default
            // placement are kept as they are.
            if (!gridInfo.AutoAlign)
            {
                return;
            }
            if (!gridInfo.IsShow)
            {
                return;
            }
            double stride = gridInfo.HorizontalOffset;
            double verticalStride = gridInfo.VerticalOffset;
            
            // Only PlacedItems[0] is adjusted, so other items in a multi-item operation keep their
            // default bounds.
            if (operation.Type == PlacementType.Move)
            {
                var placementBounds = operation.PlacedItems[0].Bounds;
                placementBounds = ComputeRectAlignment(placementBounds, stride, verticalStride);
                operation.PlacedItems[0].Bounds = placementBounds;
            }
            else if (operation.Type == PlacementType.AddItem)
            {
                var placementBounds = operation.PlacedItems[0].Bounds;
                placementBounds = ComputeRectAlignment(placementBounds, stride, verticalStride);
                operation.PlacedItems[0].Bounds = placementBounds;
            }
            else if (operation.Type == PlacementType.Resize)
            {
                var placementBounds = operation.PlacedItems[0].Bounds;
                var alignment = operation.PlacedItems[0].ResizeThumbAlignment;
                // The left edge is pulled down to a stride multiple and the width grows by the
                // same amount, so the right edge stays put. With stride 10 and X 23.7, (int)23.7 %
                // 10 is 3, giving X 20.7 and width plus 3. The stride must truncate to a nonzero
                // int for the modulo.
                if (alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
                {
                    int horizaontalValue = (int)stride;
                    int left = (int)placementBounds.X % horizaontalValue;
                    placementBounds.X -= left;
                    placementBounds.Width += left;
                }
                else if (alignment.Horizontal == System.Windows.HorizontalAlignment.Right)
                {
                    // The left edge stays fixed and the width is rounded to the nearest stride
                    // multiple, so a width of 47 with stride 10 becomes 50.
                    placementBounds.Width = Math.Round(placementBounds.Width / stride, 0) * stride;
                }
                if (alignment.Vertical == VerticalAlignment.Top)
                {
                    int verticalValue = (int)verticalStride;
                    int top = (int)placementBounds.Y % verticalValue;
                    placementBounds.Y -= top;
                    placementBounds.Height += top;
                }
                else if (alignment.Vertical == VerticalAlignment.Bottom)
                {
                    placementBounds.Height = Math.Round(placementBounds.Height / verticalStride, 0) * verticalStride;
                }
                operation.PlacedItems[0].Bounds = placementBounds;
            }
        }

        static Point _autoAlignPoint(Point point, double xStride, double yStride)
        {
            // Math.Round defaults to banker's rounding, so a midpoint such as 25 with stride 10
            // snaps to 20, not 30.
            point.X = Math.Round(point.X / xStride, 0) * xStride;
            point.Y = Math.Round(point.Y / yStride, 0) * yStride;
            return point;
        }

        static Rect ComputeRectAlignment(Rect rect, double xStride, double yStride)
        {
            // Only the position snaps, and the size is carried over unchanged.
            return new Rect(_autoAlignPoint(rect.TopLeft, xStride, yStride), rect.Size);
        }
    }
}

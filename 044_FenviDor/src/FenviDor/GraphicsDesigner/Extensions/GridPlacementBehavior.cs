/*
 * Snaps designer items to the grid spacing while they are placed. Before a position is applied, it
 * adjusts the bounds of the first placed item. Moves and additions round the top-left corner to
 * the nearest grid multiple, and resizes snap only the edge being dragged.
 */
using System;
using System.Windows;
using ContinuousLinq;
using FenviDor.GraphicsDesigner.Settings.Grid;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Extensions
{
    public class GridPlacementBehavior : ICSharpCode.WpfDesign.Designer.Extensions.DefaultPlacementBehavior
    {
        public override void BeforeSetPosition(PlacementOperation operation)
        {
            base.BeforeSetPosition(operation);

            var gridSetting = GridSettingInfo.Instance;

            // Snapping runs only when auto-align is on and the grid is shown.
            if (!gridSetting.AutoAlign)
            {
                return;
            }
            else if (!gridSetting.IsShow)
            {
                return;
            }

            PlacementInformation info = operation.PlacedItems[0];
            var r = info.Bounds;

            double rangeWidth = gridSetting.HorizontalOffset;
            double rangeHeigth = gridSetting.VerticalOffset;

            // With offsets of 10 and 10, a move to (23, 47) lands at (20, 50), and the size is
            // kept.
            if (operation.Type == PlacementType.Move || operation.Type == PlacementType.AddItem)
            {
                info.Bounds = GetRectOffSet(r, rangeWidth, rangeHeigth);
                return;
            }

            if (operation.Type != PlacementType.Resize)
            {
                return;
            }

            ICSharpCode.WpfDesign.PlacementAlignment resizeAlignment = info.ResizeThumbAlignment;
            // The left edge snaps down: with step 10 and X 23, the remainder 3 moves X to 20 and
            // adds 3 to the width, so the right edge stays still. The step is truncated to an int
            // first.
            if (resizeAlignment.Horizontal == HorizontalAlignment.Left)
            {
                int x = (int)(rangeWidth);
                int wegihtOffset = (int)r.X % x;
                r.X -= wegihtOffset;
                r.Width += wegihtOffset;
            }
            else if (resizeAlignment.Horizontal == HorizontalAlignment.Right)
            {
                // Math.Round rounds midpoints to even, so 2.5 steps becomes 2.
                r.Width = Math.Round(r.Width / rangeWidth, 0) * rangeWidth;
            }

            if (resizeAlignment.Vertical == VerticalAlignment.Top)
            {
                int y = (int)(rangeHeigth);
                int hegihtOffset = (int)r.Y % y;
                r.Y -= hegihtOffset;
                r.Height += hegihtOffset;
            }
            else if (resizeAlignment.Vertical == VerticalAlignment.Bottom)
            {
                r.Height = Math.Round(r.Height / rangeHeigth) * rangeHeigth;
            }

            // Rect is a value type, so the edited copy must be assigned back.
            info.Bounds = r;
        }

        static Rect GetRectOffSet(Rect r, double x, double y)
        {
            return new Rect(RoundUpPoint(r.TopLeft, x, y), r.Size);
        }

        static Point RoundUpPoint(Point point, double x, double y)
        {
            point.X = (Math.Round(point.X / x, 0)) * (x);
            point.Y = (Math.Round(point.Y / y, 0)) * (y);
            return point;
        }
    }
}

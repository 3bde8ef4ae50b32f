using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;

namespace AlignmentLayout
{
	/// <summary>
	/// Helper methods for PlacementAlignment.
	/// </summary>
	internal static class PlacementAlignmentExtensions
	{
		/// <summary>
		/// Gets the alignment origin.
		/// </summary>
		public static Point GetAlignmentPoint(this PlacementAlignment a)
		{
			// Returns fractions of the element's width and height, for example Bottom gives (0.5,
			// 1), the middle of the bottom edge.
			if (a == PlacementAlignment.BottomLeft) {
				return new Point(0, 1);
			} else if (a == PlacementAlignment.Bottom) {
				return new Point(0.5, 1);
			} else if (a == PlacementAlignment.BottomRight) {
				return new Point(1, 1);
			} else if (a == PlacementAlignment.Top) {
				return new Point(0.5, 0);
			} else if (a == PlacementAlignment.TopLeft) {
				return new Point(0, 0);
			} else if (a == PlacementAlignment.Center) {
				return new Point(0.5, 0.5);
			} else if (a == PlacementAlignment.Right) {
				return new Point(1, 0.5);
			} else if (a == PlacementAlignment.TopRight) {
				return new Point(1, 0);
			} else if (a == PlacementAlignment.Left) {
				return new Point(0, 0.5);
			} else {
				// Any alignment value not listed above throws.
				throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Gets the inverted alignment origin.
		/// </summary>
		public static Point GetOppositeAlignmentPoint(this PlacementAlignment a)
		{
			Point p = a.GetAlignmentPoint();
			// Mirrors the point through the center: TopLeft (0, 0) becomes (1, 1) and Left (0,
			// 0.5) becomes (1, 0.5). Center maps to itself.
			return new Point(1 - p.X, 1 - p.Y);
		}
		
		/// <summary>
		/// Gets whether the alignment is one of the corners.
		/// </summary>
		public static bool IsCornerAlignment(this PlacementAlignment a)
		{
			return a == PlacementAlignment.TopLeft ||
				a == PlacementAlignment.TopRight ||
				a == PlacementAlignment.BottomLeft ||
				a == PlacementAlignment.BottomRight;
		}
		
		/// <summary>
		/// Applies the rounded position and size to the element.
		/// </summary>
		public static void ApplyRect(this object item, Rect newBounds)
		{
			// The item must be a FrameworkElement; every value is rounded by
			// NumberConvertExtensions.Round before it is stored.
			Canvas.SetLeft((UIElement)item, NumberConvertExtensions.Round(newBounds.Left));
			Canvas.SetTop((UIElement)item, NumberConvertExtensions.Round(newBounds.Top));
			((FrameworkElement)item).Width = NumberConvertExtensions.Round(newBounds.Width);
			((FrameworkElement)item).Height = NumberConvertExtensions.Round(newBounds.Height);
		}
	}
}

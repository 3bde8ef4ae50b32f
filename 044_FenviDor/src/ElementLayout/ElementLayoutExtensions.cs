/*
 * Reads an element's position from its Canvas Left and Top attached properties and its size from
 * its explicit Width and Height.
 */
using System.Windows.Media;
using System.Windows;

namespace ElementLayout
{
	/// <summary>
	/// Contains methods to access positions and sizes of elements.
	/// </summary>
	internal static class ElementLayoutExtensions
	{
		public static Matrix GetElementMatrix(this object item)
		{
			// Passes the explicit Width and Height rather than the rendered size, so an element
			// with no size set passes NaN.
			return MatrixFactory.RotationGeometry.GetElementMatrix(item, ((FrameworkElement)item).Width, ((FrameworkElement)item).Height);
		}
		
		internal static Rect GetBounds(this object item)
		{
			return new Rect(System.Windows.Controls.Canvas.GetLeft((UIElement)item),
			                System.Windows.Controls.Canvas.GetTop((UIElement)item),
			                ((FrameworkElement)item).Width,
			                ((FrameworkElement)item).Height);
		}
	}
}

/*
 * Extension helpers read a WPF element's position from the Canvas attached properties and its size
 * from FrameworkElement.Width and Height, and build a matrix from that size. GetElementMatrix
 * fetches width and height and passes them with the element to CreateMatrix, which hands all three
 * to ThumbLayoutHelper.WO0wrtkQRd. Every helper takes a plain object and casts it, so an argument
 * that is not a UIElement or FrameworkElement throws InvalidCastException.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.WpfDesign;

namespace WpfElementExtensions
{
    static class ElementGeometryExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix GetElementMatrix(this object element)
        {
            return CreateMatrix(element, GetWidth(element), GetHeight(element));
        }
        /// <summary>
        /// Получае границы графического объекта (относительно родтеля)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Rect GetBounds(this object element)
        {
            // Canvas.GetLeft and GetTop return NaN when the attached property was never set, and
            // Width and Height are NaN for auto-sized elements, so the Rect can carry NaN values;
            // for example, an element with Left set to 10 and no Top gives a Rect with X 10 and Y
            // NaN.
            double left = System.Windows.Controls.Canvas.GetLeft(((UIElement)element));
            double top = System.Windows.Controls.Canvas.GetTop(((UIElement)element));
            return new Rect(left, top, ((FrameworkElement)element).Width, ((FrameworkElement)element).Height);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetWidth(object element)
        {
            // This is the explicitly set Width, not ActualWidth, so an element sized only by
            // layout yields NaN here.
            return ((FrameworkElement)element).Width;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetHeight(object element)
        {
            return ((FrameworkElement)element).Height;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Media.Matrix CreateMatrix(
                                                              object element,
                                                              double width,
                                                              double height)
        {
            return LayoutHelpers.ThumbLayoutHelper.WO0wrtkQRd(element, width, height);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetLeft(object element)
        {
            // As in GetBounds, this is NaN when Canvas.Left was never set on the element.
            return System.Windows.Controls.Canvas.GetLeft((UIElement)element);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetTop(object element)
        {
            return System.Windows.Controls.Canvas.GetTop((UIElement)element);
        }
    }
}

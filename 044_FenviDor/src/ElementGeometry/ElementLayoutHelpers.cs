/*
 * Reads a WPF element's Canvas position and explicit size through object-typed helpers, then
 * combines them either into a Rect at the element's Canvas offset or into a Matrix built by
 * LayoutHelpers.CreateBoundsMatrix from width and height. Each helper casts its object argument,
 * so passing something that is not an element throws InvalidCastException.
 */
namespace ElementGeometry
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using RotationLayout;

    internal static class ElementLayoutHelpers
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Matrix GetElementMatrix(this object a)
        {
            // Width and Height are the explicitly set values, so an element with no set size
            // passes NaN to the matrix builder rather than its rendered size.
            return BuildMatrix(a, GetElementWidth(a), GetElementHeight(a));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Rect GetElementBounds(this object a)
        {
            // Canvas.Left defaults to NaN, so an element never positioned on a Canvas yields a
            // Rect with NaN coordinates.
            double left = GetCanvasLeft(a);
            double top = GetCanvasTop(a);
            return new Rect(left, top, GetElementWidth(a), GetElementHeight(a));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetElementWidth(object a)
        {
            // A null argument casts to null and then throws NullReferenceException on the property
            // read.
            return ((FrameworkElement)a).Width;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetElementHeight(object a)
        {
            return ((FrameworkElement)a).Height;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Matrix BuildMatrix(object a, double b, double d)
        {
            return LayoutHelpers.CreateBoundsMatrix(a, b, d);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetCanvasLeft(object a)
        {
            // Needs only a UIElement, but GetElementBounds still requires a FrameworkElement for
            // the size.
            return Canvas.GetLeft((UIElement)a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetCanvasTop(object a)
        {
            return Canvas.GetTop((UIElement)a);
        }
    }
}

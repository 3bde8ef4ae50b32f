/*
 * Reads an element's Canvas position and its explicit Width and Height through extensions typed as
 * object. The values come back either as a Rect or, together with the element, go to
 * RotationHelper.CreateSizeMatrix to build a Matrix.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MatrixHelpers;

#nullable disable
namespace ElementGeometry;

internal static class ElementExtensions
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix GetSizeMatrix(this object element)
  {
    return ElementExtensions.CreateMatrix(element, ElementExtensions.GetWidth(element), ElementExtensions.GetHeight(element));
  }

  /// <summary>
  /// Uses the attached Canvas.Left and Canvas.Top and the explicit Width and Height, not
  /// ActualWidth or ActualHeight. Any of these left unset comes back as NaN in the Rect.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static Rect GetBounds(this object element)
  {
    double left = ElementExtensions.GetCanvasLeft(element);
    double top = ElementExtensions.GetCanvasTop(element);
    double width = ElementExtensions.GetWidth(element);
    double height = ElementExtensions.GetHeight(element);
    return new Rect(left, top, width, height);
  }

  /// <summary>
  /// The cast throws InvalidCastException when the object is not a FrameworkElement.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double GetWidth(object element)
  {
    return ((FrameworkElement) element).Width;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double GetHeight(object element)
  {
    return ((FrameworkElement) element).Height;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static Matrix CreateMatrix(object element, double width, double height)
  {
    return RotationHelper.CreateSizeMatrix(element, width, height);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double GetCanvasLeft(object element)
  {
    return Canvas.GetLeft((UIElement) element);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double GetCanvasTop(object element)
  {
    return Canvas.GetTop((UIElement) element);
  }
}

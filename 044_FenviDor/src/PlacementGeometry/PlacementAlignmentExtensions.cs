/*
 * Turns the nine PlacementAlignment positions into fractional anchor points within a unit box,
 * mirrors them to the opposite side and detects corners. ApplyBounds writes a rounded Rect back to
 * an element's Canvas position and size. GetOppositeAnchorPoint reuses GetAnchorPoint, and
 * IsCorner uses the same AreEqual test. ApplyBounds sets the four properties that
 * ElementExtensions.GetBounds reads.
 */
using Torvoto.Presentation;
using ICSharpCode.WpfDesign;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

#nullable disable
namespace PlacementGeometry;

internal static class PlacementAlignmentExtensions
{
  /// <summary>
  /// X and Y are fractions of the width and height: 0 at the left or top edge and 1 at the right or
  /// bottom. Center gives (0.5, 0.5).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static System.Windows.Point GetAnchorPoint(this PlacementAlignment alignment)
  {
    if (AreEqual(alignment, PlacementAlignment.TopLeft))
      return new System.Windows.Point(0.0, 0.0);
    if (AreEqual(alignment, PlacementAlignment.Top))
      return new System.Windows.Point(0.5, 0.0);
    if (AreEqual(alignment, PlacementAlignment.TopRight))
      return new System.Windows.Point(1.0, 0.0);
    if (AreEqual(alignment, PlacementAlignment.Left))
      return new System.Windows.Point(0.0, 0.5);
    if (AreEqual(alignment, PlacementAlignment.Center))
      return new System.Windows.Point(0.5, 0.5);
    if (AreEqual(alignment, PlacementAlignment.Right))
      return new System.Windows.Point(1.0, 0.5);
    if (AreEqual(alignment, PlacementAlignment.BottomLeft))
      return new System.Windows.Point(0.0, 1.0);
    if (AreEqual(alignment, PlacementAlignment.Bottom))
      return new System.Windows.Point(0.5, 1.0);
    if (AreEqual(alignment, PlacementAlignment.BottomRight))
      return new System.Windows.Point(1.0, 1.0);
    // Any value outside the nine named positions, such as an integer cast to the enum, throws
    // NotSupportedException.
    throw new NotSupportedException();
  }

  /// <summary>
  /// Reflects the anchor through the centre of the box: TopLeft (0,0) becomes (1,1), Top (0.5,0)
  /// becomes (0.5,1) and Center stays at (0.5,0.5). Unsupported values throw, as in GetAnchorPoint.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static System.Windows.Point GetOppositeAnchorPoint(this PlacementAlignment alignment)
  {
    System.Windows.Point point = PlacementAlignmentExtensions.GetAnchorPointOf(alignment);
    return new System.Windows.Point(1.0 - point.X, 1.0 - point.Y);
  }

  /// <summary>
  /// Only the four corner positions return true. Edges, Center and any other value return false
  /// without throwing.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool IsCorner(this PlacementAlignment alignment)
  {
    if (AreEqual(alignment, PlacementAlignment.TopLeft))
      return true;
    if (AreEqual(alignment, PlacementAlignment.TopRight))
      return true;
    if (AreEqual(alignment, PlacementAlignment.BottomLeft))
      return true;
    return AreEqual(alignment, PlacementAlignment.BottomRight);
  }

  /// <summary>
  /// Each value goes through NumberConvertExtensions.Round before it is written. Left and Top are
  /// set as Canvas attached properties, so they affect layout only when the element's parent is a
  /// Canvas.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void ApplyBounds(this object element, System.Windows.Rect bounds)
  {
    SetCanvasLeft(element, RoundValue(bounds.Left));
    SetCanvasTop(element, RoundValue(bounds.Top));
    SetWidth(element, RoundValue(bounds.Width));
    SetHeight(element, RoundValue(bounds.Height));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool AreEqual(PlacementAlignment first, PlacementAlignment second)
  {
    return first == second;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static System.Windows.Point GetAnchorPointOf(PlacementAlignment alignment)
  {
    return PlacementAlignmentExtensions.GetAnchorPoint(alignment);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static double RoundValue(double value)
  {
    return NumberConvertExtensions.Round(value);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetCanvasLeft(object element, double value)
  {
    Canvas.SetLeft((UIElement) element, value);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetCanvasTop(object element, double value)
  {
    Canvas.SetTop((UIElement) element, value);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetWidth(object element, double value)
  {
    ((FrameworkElement) element).Width = value;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetHeight(object element, double value)
  {
    ((FrameworkElement) element).Height = value;
  }
}

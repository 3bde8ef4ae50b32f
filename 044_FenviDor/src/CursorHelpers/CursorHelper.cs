/*
 * Reads and moves the mouse cursor, and classifies WPF mouse events for callers that pass elements
 * and event arguments typed as object. GetCursorPositionWithin chains the Win32 imports with the
 * small internal helpers to turn the screen cursor into element-relative, device-independent
 * units. The click tests narrow MouseButtonEventArgs to a single pressed button and, for double
 * clicks, to a click count. Moving the cursor runs through SetCursorPosition down to Windows
 * Forms, with no DPI conversion on the way.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

#nullable disable
namespace CursorHelpers;

internal class CursorHelper
{
  /// <summary>
  /// Fills the point with the cursor position in screen pixels; GetCursorPositionWithin ignores the
  /// returned success flag.
  /// </summary>
  [DllImport("user32.dll")]
  private static extern bool GetCursorPos(
    ref CursorHelper.NativePoint p0);

  [DllImport("user32.dll")]
  private static extern bool ScreenToClient(IntPtr p0, ref CursorHelper.NativePoint p1);

  [DllImport("user32.dll")]
  private static extern int GetDoubleClickTime();

  /// <summary>
  /// The element must be a Visual shown in a window whose presentation source is an HwndSource,
  /// because the source is cast to HwndSource and its handle and composition target are used;
  /// otherwise the cast or the handle lookup fails.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static System.Windows.Point GetCursorPositionWithin(object element)
  {
    CursorHelper.NativePoint cursor = new CursorHelper.NativePoint();
    CursorHelper.GetCursorPos(ref cursor);
    HwndSource source = (HwndSource) CursorHelper.GetPresentationSource(element);
    // Converts the screen pixels into pixels relative to the window's client area.
    CursorHelper.ScreenToClient(CursorHelper.GetWindowHandle(source), ref cursor);
    // This is the element's top-left corner in root-visual coordinates. Only this offset is
    // subtracted below, so a scale or rotation between the element and the root is not applied to
    // the cursor.
    System.Windows.Point origin = CursorHelper.TransformPoint(CursorHelper.GetTransformToAncestor(element, CursorHelper.GetRootVisual(source)), new System.Windows.Point(0.0, 0.0));
    // TransformFromDevice removes the DPI scale: at 144 DPI, the client pixel (300,150) becomes
    // (200,100) units.
    System.Windows.Point client = source.CompositionTarget.TransformFromDevice.Transform(new System.Windows.Point(cursor.X, cursor.Y));
    // Continuing that example, an element origin at (50,20) gives (150,80). A cursor left of or
    // above the element gives negative values.
    double x = client.X - origin.X;
    double y = client.Y - origin.Y;
    return new System.Windows.Point(x, y);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool IsOnlyButtonDown(object e, MouseButton button)
  {
    MouseButtonState leftButton = CursorHelper.GetLeftButton(e);
    // Each of the five buttons must be Pressed exactly when it is the requested button and
    // Released otherwise, so asking for Left while Right is also held returns false.
    MouseButtonState expectedLeft = button != MouseButton.Left ? MouseButtonState.Released : MouseButtonState.Pressed;
    if (leftButton == expectedLeft && CursorHelper.GetMiddleButton(e) == (button != MouseButton.Middle ? MouseButtonState.Released : MouseButtonState.Pressed) && CursorHelper.GetRightButton(e) == (button != MouseButton.Right ? MouseButtonState.Released : MouseButtonState.Pressed) && CursorHelper.GetXButton1(e) == (button != MouseButton.XButton1 ? MouseButtonState.Released : MouseButtonState.Pressed))
      return CursorHelper.GetXButton2(e) == (button != MouseButton.XButton2 ? MouseButtonState.Released : MouseButtonState.Pressed);
    return false;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool IsLeftButtonClick(object e)
  {
    return CursorHelper.GetChangedButton(e) == MouseButton.Left && CursorHelper.IsButtonOnlyPressed(e, MouseButton.Left);
  }

  /// <summary>
  /// True only when ChangedButton is Left, no other button is held and ClickCount is exactly 2. A
  /// third rapid click reports 3 and is not a double click.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool IsLeftDoubleClick(object e)
  {
    return CursorHelper.HasLeftClick(e) && CursorHelper.GetClickCount(e) == 2;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool IsRightButtonClick(object e)
  {
    return CursorHelper.GetChangedButton(e) == MouseButton.Right && CursorHelper.IsButtonOnlyPressed(e, MouseButton.Right);
  }

  /// <summary>
  /// The coordinates are cast to int, which truncates toward zero, so (10.9, -3.7) moves the cursor
  /// to screen pixel (10, -3).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void SetCursorPosition(double x, double y)
  {
    CursorHelper.SetSystemCursorPosition(new System.Drawing.Point((int) x, (int) y));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void SetCursorPositionFromPoint(System.Windows.Point point)
  {
    CursorHelper.SetCursorPositionXY(point.X, point.Y);
  }

  /// <summary>Gets the double click time.</summary>
  /// <value>The double click time.</value>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static int GetDoubleClickInterval()
  {
    // GetDoubleClickTime reports the system double-click interval in milliseconds.
    return CursorHelper.GetDoubleClickTime();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetPresentationSource(object element)
  {
    return PresentationSource.FromVisual((Visual) element);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static IntPtr GetWindowHandle(object source)
  {
    return ((HwndSource) source).Handle;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetRootVisual(object source)
  {
    return ((PresentationSource) source).RootVisual;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetTransformToAncestor(object element, object ancestor)
  {
    return ((Visual) element).TransformToAncestor((Visual) ancestor);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static System.Windows.Point TransformPoint(object transform, System.Windows.Point point)
  {
    return ((GeneralTransform) transform).Transform(point);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButtonState GetLeftButton(object e)
  {
    return ((MouseEventArgs) e).LeftButton;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButtonState GetMiddleButton(object e)
  {
    return ((MouseEventArgs) e).MiddleButton;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButtonState GetRightButton(object e)
  {
    return ((MouseEventArgs) e).RightButton;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButtonState GetXButton1(object e)
  {
    return ((MouseEventArgs) e).XButton1;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButtonState GetXButton2(object e)
  {
    return ((MouseEventArgs) e).XButton2;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static MouseButton GetChangedButton(object e)
  {
    return ((MouseButtonEventArgs) e).ChangedButton;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool IsButtonOnlyPressed(object e, MouseButton button)
  {
    return CursorHelper.IsOnlyButtonDown(e, button);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool HasLeftClick(object e)
  {
    return CursorHelper.IsLeftButtonClick(e);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static int GetClickCount(object e)
  {
    return ((MouseButtonEventArgs) e).ClickCount;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetSystemCursorPosition(System.Drawing.Point point)
  {
    System.Windows.Forms.Cursor.Position = point;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetCursorPositionXY(double x, double y)
  {
    CursorHelper.SetCursorPosition(x, y);
  }

  /// <summary>
  /// Two sequential ints, matching the Win32 POINT that GetCursorPos and ScreenToClient fill by
  /// reference.
  /// </summary>
  private struct NativePoint
  {
    public int X;
    public int Y;
  }
}

using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;

namespace CursorInterop
{
	/// <summary>
	/// Contains utility functions for the mouse.
	/// </summary>
	internal class MouseCursorHelper
	{
		[DllImportAttribute("user32.dll")]
		[return: MarshalAsAttribute(UnmanagedType.Bool)]
		static extern bool GetCursorPos(ref NativePoint lpPoint);
		
		[DllImportAttribute("user32.dll", CharSet=CharSet.Auto, ExactSpelling=true, PreserveSig=true)]
		static extern bool ScreenToClient(IntPtr hWnd, ref NativePoint point);
		
		/// <summary>
		/// Gets the mouse position relative to <paramref name="relativeTo"/>.
		/// </summary>
		public static Point GetRelativeCursorPosition(object relativeTo)
		{
			// GetCursorPos fills screen coordinates; ScreenToClient then turns them into client
			// coordinates of the window hosting the element. Both return values are ignored, so on
			// failure the zeroed point is used.
			NativePoint p = default(NativePoint);
			GetCursorPos(ref p);
			// The cast assumes the element is shown in an HwndSource;
			// PresentationSource.FromVisual returns null when the element is not connected to one.
			HwndSource source = (HwndSource)PresentationSource.FromVisual((System.Windows.Media.Visual)relativeTo);
			IntPtr hwnd = source.Handle;
			ScreenToClient(hwnd, ref p);
			// The element's top-left corner in root visual coordinates; subtracting it makes the
			// result relative to the element itself.
			Point position = ((System.Windows.Media.Visual)relativeTo).TransformToAncestor(source.RootVisual).Transform(new Point(0, 0));
			Point clientPoint = source.CompositionTarget.TransformFromDevice.Transform(new Point(p.X, p.Y));
			return new Point(clientPoint.X - position.X, clientPoint.Y - position.Y);
		}
		
		/// <summary>
		/// Gets whether exactly the specified button is the pressed one.
		/// </summary>
		public static bool MatchesPressedButtons(object e, MouseButton button)
		{
			// Requires the argument to be a MouseEventArgs, otherwise the cast throws.
			MouseEventArgs args = (MouseEventArgs)e;
			// True only when the given button is pressed and every other button is released, so a
			// left press while holding the right button does not count.
			return (args.LeftButton == MouseButtonState.Pressed) == (button == MouseButton.Left) &&
				(args.MiddleButton == MouseButtonState.Pressed) == (button == MouseButton.Middle) &&
				(args.RightButton == MouseButtonState.Pressed) == (button == MouseButton.Right) &&
				(args.XButton1 == MouseButtonState.Pressed) == (button == MouseButton.XButton1) &&
				(args.XButton2 == MouseButtonState.Pressed) == (button == MouseButton.XButton2);
		}
		
		/// <summary>
		/// Gets if this is a left mouse click.
		/// </summary>
		public static bool IsLeftButtonClicked(object e)
		{
			// ChangedButton alone is not enough: the extra check rejects clicks made while another
			// button is still held.
			return ((MouseButtonEventArgs)e).ChangedButton == MouseButton.Left && MatchesPressedButtons(e, MouseButton.Left);
		}
		/// <summary>
		/// Gets if this is a left mouse double click.
		/// </summary>
		public static bool IsLeftDoubleClick(object e)
		{
			// Only an exact ClickCount of 2 matches; a triple click reports 3 and returns false.
			return IsLeftButtonClicked(e) && ((MouseButtonEventArgs)e).ClickCount == 2;
		}
		/// <summary>
		/// Gets if this is a right mouse click.
		/// </summary>
		public static bool IsRightButtonDown(object e)
		{
			return ((MouseButtonEventArgs)e).ChangedButton == MouseButton.Right && MatchesPressedButtons(e, MouseButton.Right);
		}
		
		/// <summary>
		/// Sets the cursor position.
		/// </summary>
		public static void SetCursorPosition(double x, double y)
		{
			// The casts truncate toward zero, so 10.9 becomes 10 and -0.5 becomes 0. The
			// coordinates are in screen pixels.
			System.Windows.Forms.Cursor.Position = new System.Drawing.Point((int)x, (int)y);
		}
		/// <summary>
		/// Sets the cursor position.
		/// </summary>
		public static void SetCursorLocation(System.Windows.Point p)
		{
			SetCursorPosition(p.X, p.Y);
		}
		
		/// <summary>
		/// The layout of two 32-bit ints matches the native POINT structure expected by user32.
		/// </summary>
		private struct NativePoint
		{
			public int X;
			public int Y;
		}
		
		
		[DllImport("user32.dll")]
		static extern int GetDoubleClickTime();
		
		/// <summary>
		/// Gets the system double click time - the maximum number of milliseconds that may occur between the first and second
		/// click of a double-click.
		/// </summary>
		public static int GetDoubleClickInterval()
		{
			return GetDoubleClickTime();
		}
	}
}

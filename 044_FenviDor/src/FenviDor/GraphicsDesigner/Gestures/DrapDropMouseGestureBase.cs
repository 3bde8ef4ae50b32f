/*
 * Captures the mouse on a source element after a button press and watches for a drag to begin.
 * Start records the press point and hooks the move, left-button-up and lost-capture handlers. The
 * first move past the system drag distance on either axis calls OnDragStarted once. Releasing the
 * button or losing capture unhooks the handlers, releases capture and clears the drag flag, so
 * Start can run again.
 */
using System;
using System.Windows;
using System.Windows.Input;
namespace FenviDor.GraphicsDesigner.Gestures
{
	public abstract class DrapDropMouseGestureBase
	{
		protected IInputElement DragSource;
		protected bool HasDragStarted = false;
		protected Point StartPoint;
		private bool _hasCapturedMouse;
		public void Start(IInputElement dragSource, MouseButtonEventArgs e)
		{
			if (dragSource == null)
				throw new ArgumentNullException("dragSource");
			if (e == null)
				throw new ArgumentNullException("e");
			if (_hasCapturedMouse)
				throw new InvalidOperationException("Gesture already was started");
			DragSource = dragSource;
			// If capture fails, Stop returns at once because _hasCapturedMouse is still false.
			if (DragSource.CaptureMouse())
			{
				BeginCapture(e);
				StartChange();
			}
			else
				Stop();
		}
		private void StartChange()
		{
			DragSource.LostMouseCapture += OnLostMouseCapture;
			DragSource.MouseMove += OnMouseMove;
			DragSource.MouseLeftButtonUp += OnMouseLeftButtonUp;
		}
		private void StopChange()
		{
			DragSource.LostMouseCapture -= OnLostMouseCapture;
			DragSource.MouseMove -= OnMouseMove;
			DragSource.MouseLeftButtonUp -= OnMouseLeftButtonUp;
		}
		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			Stop();
		}
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (HasDragStarted)
				return;
			var position = e.GetPosition(DragSource);
			var vector = position - StartPoint;
			if (Math.Abs(vector.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(vector.Y) >= SystemParameters.MinimumVerticalDragDistance)
			{
				HasDragStarted = true;
				OnDragStarted(e);
			}
		}
		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Stop();
		}
		private void Stop()
		{
			if (!_hasCapturedMouse)
				return;
			// The flag is cleared and the handlers are removed before ReleaseMouseCapture, so any
			// LostMouseCapture it raises does not re-enter Stop.
			_hasCapturedMouse = false;
			StopChange();
			DragSource.ReleaseMouseCapture();
			ResetDrag();
		}
		private void BeginCapture(MouseButtonEventArgs e)
		{
			_hasCapturedMouse = true;
			StartPoint = e.GetPosition(DragSource);
			HasDragStarted = false;
		}
		private void ResetDrag()
		{
			HasDragStarted = false;
		}
		protected virtual void OnDragStarted(MouseEventArgs e)
		{
		}
	}
}

/*
 * Turns the base mouse gesture into drag callbacks. The press point is recorded, and moves are
 * ignored until the pointer passes the system drag distance on either axis. OnDragStarted then
 * decides whether the drag begins. After that, each move goes to OnDragChanged, and the stop is
 * reported as completed or canceled.
 */
using System;
using System.Windows;
using System.Windows.Input;
namespace FenviDor.GraphicsDesigner.Gestures
{
	public abstract class DragDetectionMouseGesture : MouseGestureBase
	{
		private bool _isCapture;
		protected Point StartPoint { get; private set; }
		protected sealed override void OnStarted(MouseButtonEventArgs e)
		{
			base.OnStarted(e);
			_isCapture = false;
			StartPoint = e.GetPosition(DesignPanel);
		}
		protected sealed override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseUp(sender,e);
		}
		protected override sealed void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_isCapture)
			{
				OnDragChanged(e);
				return;
			}
			var position = e.GetPosition(DesignPanel);
			var vector = position - StartPoint;
			if (Math.Abs(vector.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(vector.Y) < SystemParameters.MinimumVerticalDragDistance) return;
			// If the subclass returns false, the next move past the threshold asks again, so a
			// drag can still start later.
			if (!OnDragStarted(e))
				return;
			_isCapture = true;
		}
		protected sealed override void OnStopped(bool isComplated)
		{
			// A stop before any drag was accepted raises neither callback.
			if (_isCapture)
			{
				if (isComplated)
				{
					OnDragComplated();
				}
				else
				{
					OnDragCanceled();
				}
			}
		}
		protected virtual bool OnDragStarted(MouseEventArgs e)
		{
			return false;
		}
		protected virtual void OnDragComplated()
		{
		}
		protected virtual void OnDragCanceled()
		{
		}
		protected virtual void OnDragChanged(MouseEventArgs e)
		{
		}
	}
}

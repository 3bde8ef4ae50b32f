/*
 * Turns mouse movement on DesignPanel into a drag only after the pointer travels past the system
 * drag distance and a subclass accepts it through OnDragStarted. After that, each move goes to
 * OnDragChanged. When the base gesture stops, a completed or cancelled callback runs, but only if
 * a drag was actually accepted.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Gestures
{
    public abstract class DragDetectionMouseGesture : MouseGestureBase
    {
        /// <summary>
        /// True only after OnDragStarted accepted the drag; cleared at each gesture start.
        /// </summary>
        private bool _isStarted;
        protected Point StartPoint { get; private set; }

        protected sealed override void OnStarted(MouseButtonEventArgs e)
        {
            base.OnStarted(e);

            // Measured against DesignPanel, the same reference OnMouseMove uses, so offsets are in
            // panel coordinates.
            StartPoint = e.GetPosition(DesignPanel);
            _isStarted = false;
        }

        protected sealed override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseUp(sender, e);
        }

        protected sealed override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_isStarted)
            {
                var mouseOffset = e.GetPosition(DesignPanel) - StartPoint;

                // Moves stay ignored while both axes are under their thresholds; with thresholds
                // of 4, offset (3,-2) is ignored and (5,0) continues.
                if ((Math.Abs(mouseOffset.X) < SystemParameters.MinimumHorizontalDragDistance) &&
                    (Math.Abs(mouseOffset.Y) < SystemParameters.MinimumVerticalDragDistance))
                {
                    return;
                }

                // If the subclass declines, the next move past the threshold asks again; the move
                // that starts the drag is not forwarded to OnDragChanged.
                if (OnDragStarted(e))
                {
                    _isStarted = true;
                }

                return;
            }

            OnDragChanged(e);
        }

        protected sealed override void OnStopped(bool isComplated)
        {
            // A gesture that never became a drag ends without either callback.
            if (_isStarted)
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

        /// <summary>
        /// Called on start of drag. Allows to cancel drag (e.g. when no proper element was clicked)
        /// </summary>
        /// <returns>True if drag operation can be started, otherwise false</returns>
        protected virtual bool OnDragStarted(MouseEventArgs e)
        {
            // Returning false by default means no drag begins unless a subclass overrides this.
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

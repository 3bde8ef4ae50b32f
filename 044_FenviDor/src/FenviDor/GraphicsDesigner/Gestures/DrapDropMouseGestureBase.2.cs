/*
 * Captures the mouse on a drag source, then watches its moves until the pointer leaves the system
 * drag distance and raises OnDragStarted once. Releasing the left button or losing capture ends
 * the gesture. Ending it detaches the handlers, releases capture and clears the drag flag. Start
 * must not be called again while a gesture is active.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Gestures
{
    public abstract class DrapDropMouseGestureBase
    {
        protected Point StartPoint;

        protected IInputElement DragSource;

        /// <summary>
        /// Set once the threshold is crossed and cleared at start and stop; subclasses can read it
        /// to tell a click from a drag.
        /// </summary>
        protected bool HasDragStarted;

        /// <summary>
        /// Tracks the capture-and-subscription lifetime; it guards against a second Start and makes
        /// repeated Stop calls do nothing.
        /// </summary>
        private bool _isStarted;

        public void Start(IInputElement dragSource, MouseButtonEventArgs e)
        {
            if (dragSource == null)
            {
                throw new ArgumentNullException("dragSource");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (_isStarted)
            {
                throw new InvalidOperationException("Gesture already was started");
            }

            DragSource = dragSource;

            // Handlers are attached only after capture succeeds. On failure Stop returns early
            // because _isStarted is still false, so there is nothing to undo.
            if (DragSource.CaptureMouse())
            {
                OnStart(e);
                SubscribeEvents();
            }
            else
            {
                Stop();
            }
        }

        private void SubscribeEvents()
        {
            DragSource.LostMouseCapture += OnLostMouseCapture;
            DragSource.MouseMove += OnMouseMove;
            DragSource.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        private void UnsubscribeEvents()
        {
            DragSource.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            DragSource.MouseMove -= OnMouseMove;
            DragSource.LostMouseCapture -= OnLostMouseCapture;
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            Stop();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Keeps OnDragStarted to at most one call per gesture.
            if (HasDragStarted)
            {
                return;
            }
            var offset = e.GetPosition(DragSource) - StartPoint;

            // Either axis reaching its threshold counts. The offset uses DragSource coordinates,
            // matching StartPoint.
            if (Math.Abs(offset.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(offset.Y) >= SystemParameters.MinimumVerticalDragDistance)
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
            if (!_isStarted)
            {
                return;
            }

            // Cleared and unsubscribed before capture is released, so a LostMouseCapture raised by
            // the release cannot run Stop a second time.
            _isStarted = false;

            UnsubscribeEvents();

            DragSource.ReleaseMouseCapture();

            ResetDragState();
        }

        private void OnStart(MouseButtonEventArgs e)
        {
            StartPoint = e.GetPosition(DragSource);

            HasDragStarted = false;

            // Set before SubscribeEvents so any handler that fires sees an active gesture that
            // Stop will tear down.
            _isStarted = true;
        }

        private void ResetDragState()
        {
            HasDragStarted = false;
        }

        protected virtual void OnDragStarted(MouseEventArgs e)
        {

        }
    }
}

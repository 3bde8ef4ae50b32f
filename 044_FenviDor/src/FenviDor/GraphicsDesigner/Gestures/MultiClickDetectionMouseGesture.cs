/*
 * Turns a series of mouse clicks on the design panel into an indexed sequence of points for
 * subclasses. When started, the press position is recorded, and the first point is emitted once
 * the pointer moves past the system drag threshold or on the first button release. After that,
 * moves keep updating the point at the current index. A left release fixes that point and advances
 * the index, while a right release fixes it and stops as completed. Stopping resets the count and
 * ignores further moves until the next start.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Gestures
{
    public abstract class MultiClickDetectionMouseGesture : MouseGestureBase
    {
        #region fields

        /// <summary>
        /// Index of the point being placed; zero means no point has been emitted yet.
        /// </summary>
        private int mClickCount;
        private Point startPt;
        private Point currentPos;
        /// <summary>
        /// Set on stop and cleared on start so that stray moves after a stop are ignored.
        /// </summary>
        private bool isStopped;

        #endregion

        #region properties

        private bool _IsStarted;
        public bool IsStarted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _IsStarted; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _IsStarted = value; }
        }

        #endregion

        #region constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected MultiClickDetectionMouseGesture()
        {
        }

        #endregion

        #region methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void OnStarted(MouseButtonEventArgs e)
        {
            base.OnStarted(e);
            this.isStopped = false;
            // Measured relative to DesignPanel, the same space that every later point uses.
            this.startPt = e.GetPosition(this.DesignPanel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnStarted(Point startPt)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (this.isStopped)
                return;

            this.currentPos = e.GetPosition(this.DesignPanel);
            if (this.mClickCount == 0)
            {
                // Reaching the threshold on either axis alone is enough, so a small diagonal move
                // under both thresholds does not start the gesture.
                Vector moved = this.currentPos - startPt;
                if ((Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance) ||
                     (Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance))
                {
                    this.IsStarted = true;
                    this.OnStarted(startPt);
                    // Point 0 is the press position rather than the current one; from here on,
                    // moves update index 1 as a rubber-band point.
                    this.SetPoint(this.mClickCount, startPt);
                    this.mClickCount = 1;
                }
            }
            else
            {
                this.SetPoint(this.mClickCount, this.currentPos);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseDown(sender, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!this.IsStarted)
            {
                // A release before any drag starts the gesture at the press point instead.
                this.currentPos = e.GetPosition(this.DesignPanel);
                if (this.mClickCount == 0)
                {
                    this.IsStarted = true;
                    this.OnStarted(startPt);
                    this.SetPoint(mClickCount, startPt);
                    this.mClickCount = 1;
                }
                else
                {
                    this.SetPoint(this.mClickCount, this.currentPos);
                }
            }
            else if (e.ChangedButton == MouseButton.Left)
            {
                this.SetPoint(this.mClickCount, e.GetPosition(this.DesignPanel));
                // After the first release and two left clicks, points 0 to 2 are fixed and moves
                // update index 3.
                this.mClickCount++;
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                this.SetPoint(this.mClickCount, e.GetPosition(this.DesignPanel));
                // A right release fixes the last point and ends as completed; cancelling only
                // happens through Stop(false).
                this.Stop(true);
            }
            // Marking the event handled keeps the release from reaching other handlers.
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void OnStopped(bool isComplated)
        {
            if (isComplated)
            {
                this.OnComplated();
            }
            else
            {
                this.OnCanceled();
            }
            // Resetting makes the next start begin again at index 0.
            this.mClickCount = 0;
            this.isStopped = true;
            this.IsStarted = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnComplated()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnCanceled()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetPoint(int curPtIndex, Point curPoint)
        {
        }

        #endregion
    }
}

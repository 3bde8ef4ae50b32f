/*
 * Scrolls a ScrollViewer while the mouse sits near its edges, speeding up the longer it stays
 * there. Start2 creates a 20 ms DispatcherTimer whose ticks run OnTimerTick, which tests the mouse
 * against 70-unit bands along each edge and calls ScrollTowards. ScrollTowards moves the offset
 * and raises the speed for that axis. Detach stops and drops the timer, after which Start2 can
 * start a new one.
 */
using Caliburn.Micro;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Designer.AutoScroll;

namespace Designer.AutoScroll {
    internal partial class EdgeAutoScroller {
        /// <summary>
        /// Null while not scrolling. Start2 and StopScrolling both test it, so repeated calls to
        /// either one do nothing.
        /// </summary>
        private object timer;
        /// <summary>
        /// Speed factor for one axis: each tick moves 20 × speed units, then the speed grows by
        /// 0.02 up to 2.0. Starting from 0.05, the first step is 1 unit, and the cap of 40 units
        /// per tick is reached after 98 ticks, about 2 seconds at 20 ms.
        /// </summary>
        private double verticalSpeed;
        private double horizontalSpeed;
        private readonly object scrollViewer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EdgeAutoScroller(ScrollViewer scrollViewer) {
            EdgeAutoScroller.InitializeInstance((object)this);
            if (scrollViewer == null) {
                throw new ArgumentNullException("scrollViewer");
            }
            this.scrollViewer = (object)scrollViewer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start2() {
            // A second call while the timer is running neither resets the speeds nor adds a second
            // tick handler.
            if (this.timer != null) {
                return;
            }
            this.verticalSpeed = 0.05;
            this.horizontalSpeed = 0.05;
            this.timer = (object)new DispatcherTimer();
            EdgeAutoScroller.AddTickHandler(this.timer, (object)new EventHandler(this.OnTimerTick));
            EdgeAutoScroller.SetInterval(this.timer, new TimeSpan(0, 0, 0, 0, 20));
            EdgeAutoScroller.StartTimer(this.timer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Detach() {
            this.StopScrolling();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopScrolling() {
            if (this.timer == null) {
                return;
            }
            // A new delegate for the same instance and method compares equal to the one added in
            // Start2, so this removes that handler.
            EdgeAutoScroller.RemoveTickHandler(this.timer, (object)new EventHandler(this.OnTimerTick));
            EdgeAutoScroller.StopTimer(this.timer);
            // Clearing the field lets a later Start2 create a fresh timer.
            this.timer = (object)null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick(object sender, EventArgs e) {
            // Ticks before the viewer is loaded, or after it is unloaded, do nothing and leave the
            // speeds unchanged.
            if (!EdgeAutoScroller.IsLoaded(this.scrollViewer)) {
                return;
            }
            bool resetVertical = true;
            bool resetHorizontal = true;
            // The rectangle starts at (0,0) and has the viewer's render size. A mouse position
            // outside it skips all scrolling, and both speeds reset.
            Rect bounds = new Rect(EdgeAutoScroller.GetRenderSize(this.scrollViewer));
            Point position = EdgeAutoScroller.GetMousePosition(this.scrollViewer);
            if (bounds.Contains(position)) {
                // The vertical and horizontal checks are independent, so in a corner both axes
                // scroll in the same tick. With a height of 500, Y below 70 scrolls up and Y above
                // 430 scrolls down.
                if (position.Y < 70.0) {
                    this.ScrollTowards(EdgeAutoScroller.ScrollDirection.Up);
                    resetVertical = false;
                } else if (position.Y > EdgeAutoScroller.GetRenderSize(this.scrollViewer).Height - 70.0) {
                    this.ScrollTowards(EdgeAutoScroller.ScrollDirection.Down);
                    resetVertical = false;
                }
                if (position.X < 70.0) {
                    this.ScrollTowards(EdgeAutoScroller.ScrollDirection.Left);
                    resetHorizontal = false;
                } else if (position.X > EdgeAutoScroller.GetRenderSize(this.scrollViewer).Width - 70.0) {
                    this.ScrollTowards(EdgeAutoScroller.ScrollDirection.Right);
                    resetHorizontal = false;
                }
            }
            // Only an axis that did not scroll this tick drops back to the start speed, so keeping
            // the mouse in one band keeps that axis accelerating.
            if (resetHorizontal) {
                this.horizontalSpeed = 0.05;
            }
            if (resetVertical) {
                this.verticalSpeed = 0.05;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScrollTowards(EdgeAutoScroller.ScrollDirection direction) {
            if (direction == EdgeAutoScroller.ScrollDirection.Down || direction == EdgeAutoScroller.ScrollDirection.Up) {
                bool up = direction == EdgeAutoScroller.ScrollDirection.Up;
                // The new offset is clamped at 0 from below only. A step of speed × 20 is
                // subtracted for Up and added for Down.
                double verticalOffset = EdgeAutoScroller.MaxOf(0.0, EdgeAutoScroller.GetVerticalOffset(this.scrollViewer) + (up ? -(this.verticalSpeed * 20.0) : this.verticalSpeed * 20.0));
                EdgeAutoScroller.SetVerticalOffset(this.scrollViewer, verticalOffset);
                // The speed rises after the move, so the step just taken used the old value.
                this.verticalSpeed = EdgeAutoScroller.MinOf(2.0, this.verticalSpeed + 0.02);
            } else {
                bool left = direction == EdgeAutoScroller.ScrollDirection.Left;
                // Works like the vertical branch: Left subtracts the step, Right adds it, and the
                // result is kept at 0 or above.
                double horizontalOffset = EdgeAutoScroller.MaxOf(0.0, EdgeAutoScroller.GetHorizontalOffset(this.scrollViewer) + (left ? -(this.horizontalSpeed * 20.0) : this.horizontalSpeed * 20.0));
                EdgeAutoScroller.SetHorizontalOffset(this.scrollViewer, horizontalOffset);
                this.horizontalSpeed = EdgeAutoScroller.MinOf(2.0, this.horizontalSpeed + 0.02);
            }
        }

        /// <summary>
        /// Most helpers from here on take the fields as object and cast them back to
        /// DispatcherTimer, FrameworkElement, UIElement or ScrollViewer before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTickHandler(object timer, object handler) {
            ((DispatcherTimer)timer).Tick += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInterval(object timer, TimeSpan interval) {
            ((DispatcherTimer)timer).Interval = interval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartTimer(object timer) {
            ((DispatcherTimer)timer).Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLoaded(object element) {
            return ((FrameworkElement)element).IsLoaded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetRenderSize(object element) {
            return ((UIElement)element).RenderSize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point GetMousePosition(object element) {
            return SI1TBiQpfHYxgV7TDY.MouseLocationProvider.eG5MGt2e7(element);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveTickHandler(object timer, object handler) {
            ((DispatcherTimer)timer).Tick -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopTimer(object timer) {
            ((DispatcherTimer)timer).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetVerticalOffset(object viewer) {
            return ((ScrollViewer)viewer).VerticalOffset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double MaxOf(double first, double second) {
            return Math.Max(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVerticalOffset(object viewer, double offset) {
            ((ScrollViewer)viewer).ScrollToVerticalOffset(offset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double MinOf(double first, double second) {
            return Math.Min(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetHorizontalOffset(object viewer) {
            return ((ScrollViewer)viewer).HorizontalOffset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHorizontalOffset(object viewer, double offset) {
            ((ScrollViewer)viewer).ScrollToHorizontalOffset(offset);
        }

        /// <summary>
        /// Down and Up select the vertical branch of ScrollTowards, and Left and Right take the
        /// horizontal one.
        /// </summary>
        private enum ScrollDirection {
            Down,
            Up,
            Left,
            Right,
        }
    }
}

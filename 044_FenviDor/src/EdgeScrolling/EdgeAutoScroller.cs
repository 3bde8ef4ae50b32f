using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace EdgeScrolling
{
    /// <summary>
    /// Scrolls a ScrollViewer automatically while the pointer stays near one of its edges.
    /// A DispatcherTimer checks the pointer position every 20ms. The scroll step grows while
    /// the pointer remains at an edge and is reset once the pointer leaves it.
    /// </summary>
    internal class EdgeAutoScroller
    {
        // Edge of the ScrollViewer towards which to scroll.
        private enum ScrollEdge
        {
            Bottom,
            Top,
            Left,
            Right
        }

        // Timer used to apply small incremental scroll movements over time.
        private DispatcherTimer _dispatcherScroller;

        // Step sizes for vertical and horizontal scrolling. These control how fast we move.
        private double _verticalStep;
        private double _horizontalStep;

        // Reference to the ScrollViewer that is scrolled.
        private readonly ScrollViewer _scrollViewer;

        /// <summary>
        /// Creates an edge scroller for the given ScrollViewer.
        /// </summary>
        /// <param name="scrollViewer">The ScrollViewer to scroll.</param>
        public EdgeAutoScroller(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null)
                throw new ArgumentNullException(nameof(scrollViewer));

            _scrollViewer = scrollViewer;
        }

        /// <summary>
        /// Starts the dispatcher timer that checks the pointer position every 20ms.
        /// Does nothing if the timer is already running.
        /// </summary>
        public void Activate()
        {
            // Guards against starting a second timer, which would scroll twice per interval.
            if (_dispatcherScroller != null)
                return;

            // Each activation starts at the slowest speed, whatever the previous run reached.
            _verticalStep = 0.05;
            _horizontalStep = 0.05;

            // Create a new DispatcherTimer instance
            _dispatcherScroller = new DispatcherTimer();

            // Subscribe the OnDispatcherTick method to the Tick event.
            _dispatcherScroller.Tick += OnDispatcherTick;

            // Set the timer interval to 20ms. This means every 20ms, the Tick event is fired.
            _dispatcherScroller.Interval = TimeSpan.FromMilliseconds(20);

            _dispatcherScroller.Start();
        }

        /// <summary>
        /// Stops the dispatcher timer, ending any ongoing scrolling.
        /// </summary>
        public void Deactivate()
        {
            StopTimer();
        }

        /// <summary>
        /// Called whenever the timer ticks. Scrolls towards the edges the pointer is close to
        /// and resets the step of each direction in which no scrolling happened.
        /// </summary>
        private void OnDispatcherTick(object sender, EventArgs e)
        {
            // Skip scrolling while the ScrollViewer is not loaded.
            if (!_scrollViewer.IsLoaded)
                return;

            // A direction that did not scroll this tick falls back to the start step, so the
            // speed-up begins again at the next edge.
            bool resetVertical = true;
            bool resetHorizontal = true;

            var viewerBounds = new Rect(_scrollViewer.RenderSize);
            var relativeMousePosition = Mouse.GetPosition(_scrollViewer);

            // A pointer outside the viewer scrolls nothing, so both steps reset and dragging past
            // the edge stops the scroll.
            if (viewerBounds.Contains(relativeMousePosition))
            {
                // The edge band is 70 pixels. If the viewer is shorter than 140 pixels, the
                // else-if makes Top win where the bands overlap.
                if (relativeMousePosition.Y < 70d)
                {
                    ScrollTowards(ScrollEdge.Top);
                    resetVertical = false;
                }
                else if (relativeMousePosition.Y > _scrollViewer.RenderSize.Height - 70d)
                {
                    ScrollTowards(ScrollEdge.Bottom);
                    resetVertical = false;
                }

                // Horizontal and vertical are checked independently, so a corner scrolls both ways
                // in the same tick.
                if (relativeMousePosition.X < 70d)
                {
                    ScrollTowards(ScrollEdge.Left);
                    resetHorizontal = false;
                }
                else if (relativeMousePosition.X > _scrollViewer.RenderSize.Width - 70d)
                {
                    ScrollTowards(ScrollEdge.Right);
                    resetHorizontal = false;
                }
            }

            if (resetHorizontal)
                _horizontalStep = 0.05;

            if (resetVertical)
                _verticalStep = 0.05;
        }

        /// <summary>
        /// Unsubscribes from the timer, stops it and releases it.
        /// </summary>
        private void StopTimer()
        {
            if (_dispatcherScroller != null)
            {
                // Unsubscribe OnDispatcherTick from the timer's Tick event, preventing unnecessary work.
                _dispatcherScroller.Tick -= OnDispatcherTick;
                _dispatcherScroller.Stop();
                // Clearing the field lets Activate create a new timer later.
                _dispatcherScroller = null;
            }
        }

        /// <summary>
        /// Scrolls one step towards the given edge, never below offset 0,
        /// and increases the step of that direction up to a maximum of 2.
        /// </summary>
        private void ScrollTowards(ScrollEdge edge)
        {
            if (edge == ScrollEdge.Top || edge == ScrollEdge.Bottom)
            {
                bool reverse = edge == ScrollEdge.Top;
                // Each tick moves step * 20 pixels. The step starts at 0.05 (1 px) and grows by
                // 0.02 per tick up to 2 (40 px), which it reaches after about 98 ticks, roughly 2
                // seconds at 20ms.
                var alignOffset = reverse ? -(_verticalStep * 20) : _verticalStep * 20;
                // Only the lower end is clamped here, so scrolling up or left stops at offset 0.
                _scrollViewer.ScrollToVerticalOffset(Math.Max(0, _scrollViewer.VerticalOffset + alignOffset));
                _verticalStep = Math.Min(2, _verticalStep + 0.02);
            }
            else
            {
                bool reverse = edge == ScrollEdge.Left;
                var alignOffset = reverse ? -(_horizontalStep * 20) : _horizontalStep * 20;
                _scrollViewer.ScrollToHorizontalOffset(Math.Max(0, _scrollViewer.HorizontalOffset + alignOffset));
                _horizontalStep = Math.Min(2, _horizontalStep + 0.02);
            }
        }
    }
}

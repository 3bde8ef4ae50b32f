/*
 * Scrolls a ScrollViewer automatically while the mouse cursor sits near one of its edges. Attach
 * starts a 20 ms DispatcherTimer. Each tick reads the cursor position relative to the viewer and
 * scrolls toward any edge within 70 pixels. Each axis has a speed factor that grows while
 * scrolling continues and resets once the cursor leaves that edge band. Release stops the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CursorInterop;

namespace AutoScrolling {
    class AutoScrollBehavior {
        private readonly ScrollViewer scrollViewer;
        /// <summary>
        /// A null timer means detached, so Attach and CloseTimer both rely on this field.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Speed factor per axis: the scroll step is this value times 20 pixels, so the factor
        /// ranges from 0.05 to 2.
        /// </summary>
        double vMouseOffset;
        double hMouseOffset;

        public AutoScrollBehavior(ScrollViewer scrollViewer) {
            if (scrollViewer == null)
                throw new ArgumentNullException("scrollViewer");
            this.scrollViewer = scrollViewer;
        }

        public void Attach() {
            // Calling Attach again while already attached leaves the running timer untouched.
            if (timer != null)
                return;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(20);
            timer.Tick += MoveMouse_Tick;
            vMouseOffset = 0.05;
            hMouseOffset = 0.05;
            timer.Start();
        }

        void MoveMouse_Tick(object o, EventArgs e) {
            // The cursor position is only meaningful once the viewer is laid out.
            if (!this.scrollViewer.IsLoaded)
                return;
            bool haveMovedVertical = false;
            bool haveMovedHorizontal = false;
            Rect rect = new Rect(scrollViewer.RenderSize);
            Point mouse = MouseCursorHelper.GetRelativeCursorPosition(this.scrollViewer);
            if (rect.Contains(mouse)) {
                // The vertical and horizontal checks are independent, so a cursor in a corner
                // scrolls diagonally in the same tick.
                if (mouse.Y < 70) {
                    Move(ScrollDirection.Up);
                    haveMovedVertical = true;
                }
                else if (mouse.Y > this.scrollViewer.RenderSize.Height - 70) {
                    Move(ScrollDirection.Down);
                    haveMovedVertical = true;
                }

                if (mouse.X < 70) {
                    Move(ScrollDirection.Left);
                    haveMovedHorizontal = true;
                }
                else if (mouse.X > this.scrollViewer.RenderSize.Width - 70) {
                    Move(ScrollDirection.Right);
                    haveMovedHorizontal = true;
                }
            }

            // Leaving an edge band resets only that axis, so the next approach starts slowly
            // again.
            if (!haveMovedHorizontal)
                hMouseOffset = 0.05;
            if (!haveMovedVertical)
                vMouseOffset = 0.05;
        }

        void Move(ScrollDirection direction) {
            if (direction == ScrollDirection.Right || direction == ScrollDirection.Left) {
                MoveHorizontal(direction);
            }
            else {
                MoveVertical(direction);
            }
        }

        void MoveVertical(ScrollDirection direction) {
            bool isAdd = direction == ScrollDirection.Up;
            // On the first tick the step is 0.05 × 20 = 1 pixel, then 1.4, and so on. Only the
            // lower end is clamped at 0; the upper bound is left to ScrollToVerticalOffset.
            double value = Math.Max(0,
                                    scrollViewer.VerticalOffset +
                                    (isAdd ? -vMouseOffset * 20 : vMouseOffset * 20));
            scrollViewer.ScrollToVerticalOffset(value);
            // The factor reaches its cap of 2 after about 98 consecutive ticks (roughly 2
            // seconds), giving 40 pixels per tick.
            vMouseOffset = Math.Min(2, vMouseOffset + 0.02);
        }

        void MoveHorizontal(ScrollDirection direction) {
            bool isAdd = direction == ScrollDirection.Left;
            double value = Math.Max(0,
                                    scrollViewer.HorizontalOffset +
                                    (isAdd ? -hMouseOffset * 20 : hMouseOffset * 20));
            scrollViewer.ScrollToHorizontalOffset(value);
            hMouseOffset = Math.Min(2, hMouseOffset + 0.02);
        }

        public void Release() {
            CloseTimer();
        }
        void CloseTimer() {
            if (timer != null) {
                timer.Stop();
                timer.Tick -= MoveMouse_Tick;
            }
                
            // Clearing the timer lets a later Attach create a fresh one.
            timer = null;
        }

        private enum ScrollDirection {
            Left = 2,
            Right = 3,
            Up = 1,
            Down = 0
        }
    }
}

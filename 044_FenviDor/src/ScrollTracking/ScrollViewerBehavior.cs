/*
 * Ties auto-scrolling of a scroll viewer to the dirty-tracking lifecycle. A refresh builds a new
 * AutoScrollBehavior and a reset discards it. Start and Stop attach or release it only while
 * GetDirty reports true.
 */
using System;
using System.Windows.Controls;
using App.DirtyTracking;
using AutoScrolling;

namespace ScrollTracking
{
    internal class ScrollViewerBehavior : DirtyTrackingBase
    {
        private readonly ScrollViewer scrollViewer;
        /// <summary>
        /// Set only between a refresh and a reset; a reset is refused while running.
        /// </summary>
        private AutoScrollBehavior autoScroll;
        private bool isRunning;

        public ScrollViewerBehavior(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null) throw new ArgumentNullException("scrollViewer");
            this.scrollViewer = scrollViewer;
        }

        public void Start()
        {
            if (isRunning)
            {
                throw new InvalidOperationException("Not stop yet。");
            }

            // A false result leaves the behavior stopped without attaching anything.
            if (!GetDirty())
            {
                return;
            }

            autoScroll.Attach();

            isRunning = true;
        }

        public void Stop()
        {
            if (!isRunning)
            {
                return;
            }

            // When GetDirty is false, Stop returns with isRunning still set, so the next Start
            // throws.
            if (!GetDirty())
            {
                return;
            }

            autoScroll.Release();
            isRunning = false;
        }

        protected override void OnRefreshing()
        {
            autoScroll = new AutoScrollBehavior(scrollViewer);
        }

        protected override void OnReset()
        {
            if (isRunning)
            {
                throw new InvalidOperationException("Not stop yet。");
            }

            autoScroll = null;
        }
    }
}

/*
 * Scrolls a ScrollViewer while the cursor sits near its edges. StartAutoScroll runs a 20 ms
 * dispatcher timer. Each tick checks whether the cursor is inside the viewer and within 70 units
 * of an edge, then scrolls toward that edge. The speed grows while the cursor stays in the band
 * and resets when it leaves. StopAutoScroll unhooks and drops the timer so a later start builds a
 * new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CursorHelpers;

namespace EdgeAutoScroll
{
	internal class EdgeAutoScroller
	{
		private DispatcherTimer timer;
		private double verticalSpeed;
		private double horizontalSpeed;
		private readonly ScrollViewer scrollViewer;

		public EdgeAutoScroller(ScrollViewer scrollViewer)
		{
			if (scrollViewer == null)
			{
				throw new ArgumentNullException("scrollViewer");
			}
			this.scrollViewer = scrollViewer;
		}

		public void StartAutoScroll()
		{
			// A running timer means a second start is ignored, so ticks never double up.
			if (timer != null)
			{
				return;
			}
			verticalSpeed = 0.05;
			horizontalSpeed = 0.05;
			timer = new DispatcherTimer();
			timer.Tick += OnTimerTick;
			timer.Interval = new TimeSpan(0, 0, 0, 0, 20);
			timer.Start();
		}

		public void StopAutoScroll()
		{
			if (timer == null)
			{
				return;
			}
			timer.Tick -= OnTimerTick;
			timer.Stop();
			timer = null;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			if (!scrollViewer.IsLoaded)
			{
				return;
			}
			// An axis that did not scroll this tick has its speed reset to 0.05, so each new
			// approach to an edge starts slow.
			bool resetVertical = true;
			bool resetHorizontal = true;
			Rect bounds = new Rect(scrollViewer.RenderSize);
			Point position = CursorHelper.GetCursorPositionWithin(scrollViewer);
			if (bounds.Contains(position))
			{
				// Up is tested before Down, so in a viewer under 140 units tall, where both bands
				// overlap, Up wins; Left likewise beats Right.
				if (position.Y < 70.0)
				{
					Scroll(ScrollDirection.Up);
					resetVertical = false;
				}
				else if (position.Y > scrollViewer.RenderSize.Height - 70.0)
				{
					Scroll(ScrollDirection.Down);
					resetVertical = false;
				}
				if (position.X < 70.0)
				{
					Scroll(ScrollDirection.Left);
					resetHorizontal = false;
				}
				else if (position.X > scrollViewer.RenderSize.Width - 70.0)
				{
					Scroll(ScrollDirection.Right);
					resetHorizontal = false;
				}
			}
			if (resetHorizontal)
			{
				horizontalSpeed = 0.05;
			}
			if (resetVertical)
			{
				verticalSpeed = 0.05;
			}
		}

		private void Scroll(ScrollDirection direction)
		{
			if (direction == ScrollDirection.Up || direction == ScrollDirection.Down)
			{
				bool up = direction == ScrollDirection.Up;
				// The step is speed × 20 and clamps at offset zero. It starts at 1 unit per tick,
				// and speed grows by 0.02 per scroll up to 2.0, so after three ticks the step is
				// 0.11 × 20 = 2.2 units, capping at 40.
				double value = Math.Max(0.0, scrollViewer.VerticalOffset + (up ? -(verticalSpeed * 20.0) : verticalSpeed * 20.0));
				scrollViewer.ScrollToVerticalOffset(value);
				verticalSpeed = Math.Min(2.0, verticalSpeed + 0.02);
			}
			else
			{
				bool left = direction == ScrollDirection.Left;
				double value = Math.Max(0.0, scrollViewer.HorizontalOffset + (left ? -(horizontalSpeed * 20.0) : horizontalSpeed * 20.0));
				scrollViewer.ScrollToHorizontalOffset(value);
				horizontalSpeed = Math.Min(2.0, horizontalSpeed + 0.02);
			}
		}

		/// <summary>
		/// Selects the axis and the sign of the offset change in Scroll.
		/// </summary>
		private enum ScrollDirection
		{
			Down = 0,
			Up = 1,
			Left = 2,
			Right = 3
		}
	}
}

/*
 * Turns mouse input on DesignPanel into an indexed sequence of points passed to subclasses through
 * SetPoint. The press point becomes index 0 once a drag passes the system drag distance or the
 * button is released. Each left release fixes the current index and advances to the next, and
 * mouse moves keep re-reporting the pending index. A right release reports one last point and
 * stops the gesture.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Gestures
{
	public abstract class MultiClickDetectionMouseGesture : MouseGestureBase
	{
		private int mClickCount;
		private Point mStartPoint;
		private Point mCurPoint;
		private bool mIsCanceled;

		public bool IsStarted
		{
			get;
			private set;
		}
		
		protected sealed override void OnStarted(MouseButtonEventArgs e)
		{
			base.OnStarted(e);
			
			mIsCanceled = false;
			
			mStartPoint = e.GetPosition(DesignPanel);
		}
		
		protected virtual void OnStarted(Point startPt)
		{
			
		}

		protected sealed override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if ( mIsCanceled ) {
				
				return;
			}
			
			mCurPoint = e.GetPosition(DesignPanel);
			
			// Example: press at A and drag to B, which sends SetPoint(0,A) and sets the count to
			// 1; later moves send SetPoint(1,B); a left release at C sends SetPoint(1,C) and the
			// count becomes 2.
			if ( mClickCount != 0 ) {
				
				SetPoint(mClickCount, mCurPoint);
				
				return;
			}
			
			Vector dirVec1 = mCurPoint - mStartPoint;
			
			// A move within both system drag distances counts as jitter of the press and does not
			// start the sequence.
			if ( (Math.Abs(dirVec1.X) < SystemParameters.MinimumHorizontalDragDistance) &&
			     (Math.Abs(dirVec1.Y) < SystemParameters.MinimumVerticalDragDistance) ) {
				
				return;
			}
			
			IsStarted = true;
			
			OnStarted(mStartPoint);
			
			SetPoint(mClickCount, mStartPoint);
			
			mClickCount = 1;
		}

		protected sealed override void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseDown(sender, e);
		}

		protected sealed override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if ( !IsStarted ) {
				
				mCurPoint = e.GetPosition(DesignPanel);
				
				// A release without a drag starts the sequence just like a drag does.
				if ( mClickCount != 0 ) {
					
					SetPoint(mClickCount, mCurPoint);
				}
				else {
					
					IsStarted = true;
					
					OnStarted(mStartPoint);
					
					SetPoint(mClickCount, mStartPoint);
					
					mClickCount = 1;
				}
			}
			else if ( e.ChangedButton == MouseButton.Left ) {
				
				SetPoint(mClickCount, e.GetPosition(DesignPanel));
				
				++mClickCount;
			}
			else if ( e.ChangedButton == MouseButton.Right ) {
				
				SetPoint(mClickCount, e.GetPosition(DesignPanel));
				
				Stop(true);
			}
			
			e.Handled = true;
		}

		protected sealed override void OnStopped(bool isComplated)
		{
			if ( isComplated ) {
				
				OnComplated();
			}
			else {
				
				OnCanceled();
			}
			
			// mIsCanceled stays true until the next OnStarted clears it, so moves after the
			// gesture stops are ignored.
			mClickCount = 0;
			
			mIsCanceled = true;
			
			IsStarted = false;
		}
		
		protected virtual void OnComplated()
		{
			
		}
		
		protected virtual void OnCanceled()
		{
			
		}
		
		protected virtual void SetPoint(int curPtIndex, Point curPoint)
		{
			
		}
	}
}

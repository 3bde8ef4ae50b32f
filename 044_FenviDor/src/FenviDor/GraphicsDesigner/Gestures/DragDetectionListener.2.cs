/*
 * Turns a left-button press and movement on a target into a drag gesture. A press captures the
 * mouse and records the start point. Movement past the system drag distances raises Started, then
 * Changed on each later move, and release raises Completed. A static active instance lets one
 * shared input hook cancel the current drag on Escape; right-button presses and lost capture also
 * end an active drag.
 */
using System.Runtime;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.Gestures
{
	public class DragDetectionListener
	{
		/// <summary>
		/// Set when a drag passes the threshold and cleared when it ends; the static input hook
		/// acts only while it is set.
		/// </summary>
		private static DragDetectionListener ActiveInstance;

		public event DragDetectionHandler Changed;

		public event DragDetectionHandler Completed;

		public event DragDetectionHandler Started;

		static DragDetectionListener()
		{
			// Hooked once per type on the application-wide input manager, so Escape is seen
			// regardless of which element receives it.
			InputManager.Current.PostProcessInput += new ProcessInputEventHandler(DragDetectionListener.PreProcessInput);
		}

		public DragDetectionListener(IInputElement target)
		{
			this.Target = target;
			this.Target.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.PreMlbd);
			this.Target.PreviewMouseMove += new MouseEventHandler(this.PreMm);
			this.Target.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.PreMlbu);
			this.Target.PreviewMouseRightButtonDown += new MouseButtonEventHandler(this.PreMrbd);
			this.Target.PreviewMouseRightButtonUp += new MouseButtonEventHandler(this.PreMrbu);
			this.Target.LostMouseCapture += new MouseEventHandler(this.LmC);
		}

		/// <summary>
		/// Removes the handlers the constructor added, since delegates with the same target and
		/// method compare equal; it does not end a drag in progress.
		/// </summary>
		public void ReleaseListen()
		{
			if (this.Target != null){
				this.Target.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(this.PreMlbd);
				this.Target.PreviewMouseMove -= new MouseEventHandler(this.PreMm);
				this.Target.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(this.PreMlbu);
				this.Target.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(this.PreMrbd);
				this.Target.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(this.PreMrbu);
				this.Target.LostMouseCapture -= new MouseEventHandler(this.LmC);
			}
		}

		private void PreMrbu(object sender, MouseButtonEventArgs e)
		{
			if (this.IsDown){
				if (this.IsActive){
					this.IsDown = false;
					this.IsCanceled = false;
					this.ReleaseDragDetectionListenerIfNecessary();
				}
			}
		}

		/// <summary>
		/// A right-button press or release ends an active drag as a normal completion with
		/// IsCanceled false; before the threshold it does nothing.
		/// </summary>
		private void PreMrbd(object sender, MouseButtonEventArgs e)
		{
			if (this.IsDown){
				if (this.IsActive){
					this.IsDown = false;
					this.IsCanceled = false;
					this.ReleaseDragDetectionListenerIfNecessary();
				}
			}
		}

		/// <summary>
		/// Losing capture mid-drag raises Completed; otherwise only the pressed state is cleared,
		/// so later moves are ignored.
		/// </summary>
		private void LmC(object sender, MouseEventArgs e)
		{
			if (this.IsDown && this.IsActive){
				this.IsDown = false;
				this.IsCanceled = false;
				this.ReleaseDragDetectionListenerIfNecessary();
			} else {
				this.IsDown = false;
			}
		}

		/// <summary>
		/// Handlers of Completed see IsActive false; IsCanceled must be set by the caller
		/// beforehand.
		/// </summary>
		private void ReleaseDragDetectionListenerIfNecessary()
		{
			this.IsActive = false;
			DragDetectionListener.ActiveInstance = null;
			this.Target.ReleaseMouseCapture();
			if (this.Completed != null){
				this.Completed(this);
			}
		}

		private static void PreProcessInput(object sender, ProcessInputEventArgs e)
		{
			if (DragDetectionListener.ActiveInstance == null){
				return;
			}
			KeyEventArgs keyArgs = e.StagingItem.Input as KeyEventArgs;
			if (keyArgs == null){
				return;
			}
			if (keyArgs.Key == Key.Escape){
				// The state is reset and IsCanceled is set before capture is released, so
				// Completed handlers can tell a cancel from a normal finish.
				DragDetectionListener instance = DragDetectionListener.ActiveInstance;
				instance.IsDown = false;
				instance.IsCanceled = true;
				Mouse.Capture(null);
				instance.ReleaseDragDetectionListenerIfNecessary();
			}
		}

		private void PreMlbd(object sender, MouseButtonEventArgs e)
		{
			// Capture keeps move and up events coming to the target after the pointer leaves it.
			this.Target.CaptureMouse();
			this.StartPoint = Mouse.GetPosition(null);
			this.CurrentPoint = this.StartPoint;
			this.DeltaDelta = new Vector(0, 0);
			this.IsDown = true;
			this.IsCanceled = false;
		}

		private void PreMm(object sender, MouseEventArgs e)
		{
			if (this.IsDown){
				// DeltaDelta is the step since the previous move, while Delta stays measured from
				// StartPoint.
				this.DeltaDelta = e.GetPosition(null) - this.CurrentPoint;
				this.CurrentPoint += this.DeltaDelta;
				if (!this.IsActive){
					Vector V_3 = this.Delta;
					// Either axis alone starts the drag: with a horizontal minimum of 4, moving
					// from X 10 to X 14 activates it.
					if (Math.Abs(V_3.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(this.Delta.Y) >= SystemParameters.MinimumVerticalDragDistance){
						this.IsActive = true;
						DragDetectionListener.ActiveInstance = this;
						if (this.Started != null){
							this.Started(this);
						}
					}
				}
				if (this.IsActive){
					if (this.Changed != null){
						this.Changed(this);
					}
				}
			}
		}

		private void PreMlbu(object sender, MouseButtonEventArgs e)
		{
			this.IsDown = false;
			if (this.IsActive){
				this.ReleaseDragDetectionListenerIfNecessary();
			} else {
				// Below the threshold only the capture is released and no event is raised.
				this.Target.ReleaseMouseCapture();
			}
		}

		public Point CurrentPoint { get; private set; }

		public Vector Delta{
			get {
				return this.CurrentPoint - this.StartPoint;
			}
		}

		public Vector DeltaDelta { get; private set; }

		public bool IsActive { get; private set; }

		public bool IsCanceled { get; private set; }

		public bool IsDown { get; private set; }

		public Point StartPoint { get; private set; }

		public IInputElement Target { get; private set; }
	}
}

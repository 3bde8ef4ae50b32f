/*
 * Turns left-button presses on one input element into drag gestures and reports them through
 * Started, Changed and Completed. A press captures the mouse and records the start point; each
 * move adds to the current point, and once the offset reaches the system minimum drag distance,
 * the drag becomes active. A left release, a right-button press or release, or a loss of capture
 * ends an active drag with IsCanceled false. A static input hook ends it with IsCanceled true when
 * Escape is pressed.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Gestures
{
	public class DragDetectionListener
	{
		/// <summary>
		/// The listener whose drag is active. It is set when the threshold is crossed, cleared when
		/// the drag ends, and read by the static Escape hook.
		/// </summary>
		private static DragDetectionListener m_currentListener;

		public event DragDetectionHandler Started;

		public event DragDetectionHandler Completed;

		public event DragDetectionHandler Changed;

		public System.Windows.Point CurrentPoint { get; private set; }

		public System.Windows.Vector Delta => CurrentPoint - StartPoint;

		/// <summary>
		/// Movement since the previous move event, reset to zero on each press.
		/// </summary>
		public System.Windows.Vector DeltaDelta { get; private set; }

		public bool IsActive { get; private set; }

		/// <summary>
		/// True only after an Escape cancel, so Completed handlers can tell a cancel apart from a
		/// normal end.
		/// </summary>
		public bool IsCanceled { get; private set; }

		public bool IsDown { get; private set; }

		public System.Windows.Point StartPoint { get; private set; }

		public IInputElement Target { get; private set; }

		static DragDetectionListener()
		{
			// Registered once in the static constructor for all instances, so Escape reaches
			// whichever listener is current.
			InputManager.Current.PostProcessInput += new ProcessInputEventHandler(OnInput);
		}

		public DragDetectionListener(IInputElement target)
		{
			Target = target;
			target.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnPressed);
			target.PreviewMouseMove += new MouseEventHandler(OnMoved);
			target.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(OnReleased);
			target.PreviewMouseRightButtonDown += new MouseButtonEventHandler(OnRightPressed);
			target.PreviewMouseRightButtonUp += new MouseButtonEventHandler(OnRightReleased);
			target.LostMouseCapture += new MouseEventHandler(OnLostMouseCapture);
		}

		public void ReleaseListen()
		{
			if (Target == null)
			{
				return;
			}
			// Removing freshly created delegates works because delegates on the same target and
			// method compare equal.
			Target.PreviewMouseMove -= new MouseEventHandler(OnMoved);
			Target.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(OnPressed);
			Target.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(OnReleased);
			Target.PreviewMouseRightButtonDown -= new MouseButtonEventHandler(OnRightPressed);
			Target.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(OnRightReleased);
			Target.LostMouseCapture -= new MouseEventHandler(OnLostMouseCapture);
		}

		private void OnRightReleased(object sender, MouseButtonEventArgs e)
		{
			// A right button during an active drag raises Completed as a normal end, not a cancel.
			if (IsDown && IsActive)
			{
				IsDown = false;
				IsCanceled = false;
				CancelDragDetection();
			}
		}

		private void OnRightPressed(object sender, MouseButtonEventArgs e)
		{
			if (IsDown && IsActive)
			{
				IsDown = false;
				IsCanceled = false;
				CancelDragDetection();
			}
		}

		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			if (IsDown && IsActive)
			{
				IsDown = false;
				IsCanceled = false;
				CancelDragDetection();
				return;
			}
			// Losing capture before the threshold drops the press without raising events.
			IsDown = false;
		}

		private void OnMoved(object sender, MouseEventArgs e)
		{
			if (!IsDown)
			{
				return;
			}
			DeltaDelta = e.GetPosition(null) - CurrentPoint;
			CurrentPoint = CurrentPoint + DeltaDelta;
			if (!IsActive)
			{
				System.Windows.Vector vector = Delta;
				// Either axis may trigger the drag; for example, if the horizontal minimum were 4,
				// a move from (100,100) to (104,100) would start the drag.
				if (Math.Abs(vector.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(vector.Y) >= SystemParameters.MinimumVerticalDragDistance)
				{
					IsActive = true;
					m_currentListener = this;
					if (Started != null)
					{
						Started(this);
					}
				}
			}
			// Changed also fires on the move that started the drag, right after Started.
			if (IsActive && Changed != null)
			{
				Changed(this);
			}
		}

		private void OnPressed(object sender, MouseButtonEventArgs e)
		{
			// Capture keeps move and release events arriving after the pointer leaves the target.
			Target.CaptureMouse();
			CurrentPoint = (StartPoint = Mouse.GetPosition(null));
			DeltaDelta = default(System.Windows.Vector);
			IsDown = true;
			IsCanceled = false;
		}

		private void OnReleased(object sender, MouseButtonEventArgs e)
		{
			IsDown = false;
			if (IsActive)
			{
				CancelDragDetection();
			}
			else
			{
				Target.ReleaseMouseCapture();
			}
		}

		private void CancelDragDetection()
		{
			// IsActive is cleared before capture is released, so the LostMouseCapture this
			// triggers does not end the drag a second time.
			IsActive = false;
			m_currentListener = null;
			Target.ReleaseMouseCapture();
			if (Completed != null)
			{
				Completed(this);
			}
		}

		private static void OnInput(object sender, ProcessInputEventArgs args)
		{
			if (m_currentListener != null)
			{
				// Only key input is inspected; other input is ignored.
				KeyEventArgs keyEventArgs = args.StagingItem.Input as KeyEventArgs;
				if (keyEventArgs != null && keyEventArgs.Key == Key.Escape)
				{
					// The state is set before capture is released, so the lost-capture handler
					// does not cancel the drag first.
					DragDetectionListener listener = m_currentListener;
					listener.IsDown = false;
					listener.IsCanceled = true;
					Mouse.Capture(null);
					listener.CancelDragDetection();
				}
			}
		}
	}
}

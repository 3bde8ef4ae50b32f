using System.Windows.Input;
using ICSharpCode.WpfDesign;
namespace FenviDor.GraphicsDesigner.Gestures
{
	/// <summary>
	/// A mouse gesture on the design panel: started by a mouse down, it follows the mouse with the
	/// mouse captured until it is stopped, completed or (on losing the capture) cancelled.
	/// </summary>
	public abstract class MouseGestureBase
	{
		private bool _isStopped;
		protected ObraFenPanel DesignPanel { get; private set; }
		protected ServiceContainer Services { get; private set; }
		public static bool IsOnlyButtonPressed(MouseEventArgs e, MouseButton button)
		{
			return e.LeftButton == (button == MouseButton.Left ? MouseButtonState.Pressed : MouseButtonState.Released)
				&& e.RightButton == (button == MouseButton.Right ? MouseButtonState.Pressed : MouseButtonState.Released)
				&& e.MiddleButton == (button == MouseButton.Middle ? MouseButtonState.Pressed : MouseButtonState.Released)
				&& e.XButton1 == (button == MouseButton.XButton1 ? MouseButtonState.Pressed : MouseButtonState.Released)
				&& e.XButton2 == (button == MouseButton.XButton2 ? MouseButtonState.Pressed : MouseButtonState.Released);
		}
		public void Start(ObraFenPanel designPanel, MouseButtonEventArgs e)
		{
			DesignPanel = designPanel;
			_isStopped = false;
			Services = designPanel.Context.Services;
			designPanel.MouseLeftButtonDown += OnMouseDown;
			designPanel.MouseMove += OnMouseMove;
			designPanel.MouseLeftButtonUp += OnMouseUp;
			designPanel.LostMouseCapture += OnLostMouseCapture;
			designPanel.CaptureMouse();
			OnStarted(e);
		}
		protected virtual void OnStarted(MouseButtonEventArgs e)
		{
		}
		protected virtual void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
		}
		protected virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
		}
		protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			Stop(true);
		}
		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			Stop(false);
		}
		protected void Stop(bool isComplated)
		{
			var panel = DesignPanel;
			if (panel == null || _isStopped) return;
			_isStopped = true;
			panel.MouseLeftButtonDown -= OnMouseDown;
			panel.MouseMove -= OnMouseMove;
			panel.MouseLeftButtonUp -= OnMouseUp;
			panel.LostMouseCapture -= OnLostMouseCapture;
			panel.ReleaseMouseCapture();
			OnStopped(isComplated);
		}
		protected virtual void OnStopped(bool isComplated)
		{
		}
	}
}

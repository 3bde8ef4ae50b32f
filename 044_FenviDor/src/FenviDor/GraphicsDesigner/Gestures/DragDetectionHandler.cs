namespace FenviDor.GraphicsDesigner.Gestures
{
	/// <summary>
	/// Handles a step of a drag that a <see cref="DragDetectionListener"/> follows: its start, each move and its end.
	/// </summary>
	public delegate void DragDetectionHandler(DragDetectionListener listener);
}

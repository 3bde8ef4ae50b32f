/*
 * Tells whether a drag-and-drop moves or copies its data.
 */
namespace FenviDor.GraphicsDesigner.Operations
{
	public enum DragDropDataType
	{
		Move,
		Copy,
	}
}

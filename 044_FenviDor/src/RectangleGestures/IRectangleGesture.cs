/*
 * Declares a gesture that starts from bounds, returns resized bounds and commits.
 */
using System.Windows;

namespace RectangleGestures {
	internal interface IRectangleGesture
	{
		void CommitChanges();
		void Start(Rect bounds);
		Rect ResizeBounds(Rect bounds);
	}
}

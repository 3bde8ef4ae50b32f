/*
 * Declares index-based resizing: start at a point index, apply deltas, read points, then commit or
 * abort.
 */
using System.Windows;
using ICSharpCode.WpfDesign;

namespace IndexedPointOperations {
	internal interface IIndexedResizeOperation
	{
		void Resize(Vector delta);
		void Abort();
		void Start(int index);
		Point GetPoint(int index);
		void Commit();
		int GetIndex();
	}
}

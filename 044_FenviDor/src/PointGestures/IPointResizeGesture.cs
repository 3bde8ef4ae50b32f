/*
 * Declares a point resize gesture with start, move, a validity check, commit and abort.
 */
using System.Windows;
using ICSharpCode.WpfDesign;

namespace PointGestures {
	internal interface IPointResizeGesture
	{
		void ResizePoint(Point point);
		void Abort();
		void Start(Point point);
		bool IsPointValid();
		void Commit();
	}
}

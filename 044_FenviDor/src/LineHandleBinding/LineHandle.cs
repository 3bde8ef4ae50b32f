/*
 * Limits a line's drag handle to the line's axis before the shared points placement logic runs: a
 * horizontal line keeps only X movement, a vertical line keeps only Y movement, and any other line
 * moves freely. The line view is taken once from the design item's View when the handle is built.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using PointsGraphicsDesign;

namespace LineHandleBinding
{
    internal class LineHandle : PointsGraphicsPlacement
    {
        private readonly object _line;

        public LineHandle(ICSharpCode.WpfDesign.DesignItem designItem) : base(designItem)
        {
            _line = GetItemView(designItem);
        }

        /// <summary>
        /// Example: a delta of (5, 3) on a horizontal line becomes (5, 0) and on a vertical line
        /// (0, 3). The horizontal test runs first, so it wins if both tests are true.
        /// </summary>
        override protected void ApplyMove(Vector delta)
        {
            Vector constrained = delta;
            if (CheckHorizontal(_line))
            {
                constrained = new Vector(delta.X, 0);
            }
            else if (CheckVertical(_line))
            {
                constrained = new Vector(0, delta.Y);
            }
            base.ApplyMove(constrained);
        }

        internal static object GetItemView(object designItem)
        {
            return ((ICSharpCode.WpfDesign.DesignItem)designItem).View;
        }

        internal static bool CheckHorizontal(object line)
        {
            // The cast throws InvalidCastException if the view is not a Line.
            return ((Line)line).IsLineHorizontal();
        }

        internal static bool CheckVertical(object line)
        {
            return ((Line)line).IsLineVertical();
        }
    }
}

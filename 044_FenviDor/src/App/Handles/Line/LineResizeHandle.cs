/*
 * Locks a drag to one axis: a horizontal line moves only along X and a vertical line only along Y.
 * Any other line gets the vector unchanged before the base behavior applies it.
 */
using System.Windows;
using PointsEditing;

namespace App.Handles.Line
{
    /// <summary>
    /// 设定水平或垂直<see cref="FenviDor.GraphicsDesigner.Presentation.Shapes.Line"/>形状的Thumb。
    /// </summary>
    internal class LineResizeHandle : PointsDragBehavior
    {
        private readonly FenviDor.GraphicsDesigner.Presentation.Shapes.Line _line;

        protected override void ApplyDrag(Vector vector)
        {
            Vector v = vector;
            if (_line.IsLineHorizontal())
            {
                v = new Vector(vector.X, 0);
            }
            else if (_line.IsLineVertical())
            {
                v = new Vector(0, vector.Y);
            }
            base.ApplyDrag(v);
        }
    }
}

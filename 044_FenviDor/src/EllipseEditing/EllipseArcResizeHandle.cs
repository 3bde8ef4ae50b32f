/*
 * Ties the arc handle logic to an ellipse shape. Its bounds come from the shape's SrcRect, and
 * both angles are read from and written to the shape's StartAngle and EndAngle properties.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using App.Handles.Arc;

namespace EllipseEditing
{
    /// <summary>
    /// 可改变<see cref="EllipseGraphicsBase"/>形状的<see cref="ArcResizeHandleBase"/>。
    /// </summary>
    internal class EllipseArcResizeHandle : ArcResizeHandleBase
    {
        private readonly EllipseGraphicsBase _arc;

        protected override Rect GetBounds()
        {
            return _arc.SrcRect;
        }

        protected override double StartAngle
        {
            get { return _arc.StartAngle; }
            set
            {
                // SetCurrentValue changes the effective value without replacing a binding or style
                // setter on the dependency property.
                _arc.SetCurrentValue(EllipseGraphicsBase.StartAngleProperty, value);
            }
        }

        protected override double EndAngle
        {
            get { return _arc.EndAngle; }
            set
            {
                _arc.SetCurrentValue(EllipseGraphicsBase.EndAngleProperty, value);
            }
        }
    }
}

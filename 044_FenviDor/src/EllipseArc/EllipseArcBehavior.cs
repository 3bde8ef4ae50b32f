/*
 * Connects ArcResizeBehavior to an ellipse shape view, reading and writing the view's StartAngle
 * and EndAngle dependency properties and using its SrcRect as the bounds the handles are placed
 * in.
 */
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ArcResize;

namespace EllipseArc
{
    internal class EllipseArcBehavior : ArcResizeBehavior
    {
        private readonly EllipseGraphicsBase _view;
        public EllipseArcBehavior( DesignItem item) : base(item)
        {
            // The item's view must be an EllipseGraphicsBase, otherwise this cast throws.
            _view = (EllipseGraphicsBase)item.View;
        }
        protected override double StartAngle
        {
            get
            {
                return _view.StartAngle;
            }
            set
            {
                // SetCurrentValue changes the effective value without replacing any binding set on
                // the property.
                _view.SetCurrentValue(EllipseGraphicsBase.StartAngleProperty, value);
            }
        }

        protected override double EndAngle
        {
            get
            {
                return _view.EndAngle;
            }
            set
            {
                _view.SetCurrentValue(EllipseGraphicsBase.EndAngleProperty, value);
            }
        }

        protected override Rect GetSourceBounds()
        {
            return ((GraphicsBase)_view).SrcRect;
        }
    }
}

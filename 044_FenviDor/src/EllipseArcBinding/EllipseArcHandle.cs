/*
 * Connects the arc-handle drag to an ellipse shape: the design item's View is captured once, its
 * SrcRect gives the bounds for placing handles, and the arc angles are read from the
 * EllipseGraphicsBase properties. New angles are written with SetCurrentValue, which changes the
 * effective value without replacing bindings already set on those properties.
 */
using System.Windows;
using ArcHandleCore;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace EllipseArcBinding
{
    internal class EllipseArcHandle : ArcHandleBase
    {
        private readonly object _ellipse;

        public EllipseArcHandle(ICSharpCode.WpfDesign.DesignItem designItem) : base(designItem)
        {
            // The view is read only here, so later changes to the design item's View are not
            // followed.
            _ellipse = GetItemView(designItem);
        }

        override protected Rect GetBounds()
        {
            return GetSourceRect(_ellipse);
        }

        override protected double StartAngle
        {
            get { return GetStartAngle4(_ellipse); }
            // SetCurrentValue leaves any binding on StartAngleProperty in place while the drag
            // updates it.
            set { SetDependencyValue(_ellipse, EllipseGraphicsBase.StartAngleProperty, value); }
        }

        override protected double EndAngle
        {
            get { return GetEndAngle4(_ellipse); }
            set { SetDependencyValue(_ellipse, EllipseGraphicsBase.EndAngleProperty, value); }
        }

        internal static object GetItemView(object designItem)
        {
            return ((ICSharpCode.WpfDesign.DesignItem)designItem).View;
        }

        internal static Rect GetSourceRect(object graphics)
        {
            return ((GraphicsBase)graphics).SrcRect;
        }

        internal static double GetStartAngle4(object ellipse)
        {
            return ((EllipseGraphicsBase)ellipse).StartAngle;
        }

        /// <summary>
        /// Casts the target and property; a view that is not a DependencyObject throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetDependencyValue(object target, object property, object value)
        {
            ((DependencyObject)target).SetCurrentValue((DependencyProperty)property, value);
        }

        internal static double GetEndAngle4(object ellipse)
        {
            return ((EllipseGraphicsBase)ellipse).EndAngle;
        }
    }
}

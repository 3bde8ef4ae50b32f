/*
 * Adapts a Scale view to the arc-handle base by reporting its local bounds and its parameter's
 * start and end angles. Reads come from ScaleParameter, and writes use SetCurrentValue, which
 * changes the effective value without replacing any binding on the property.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using ArcHandleCore;

namespace EllipseScaleDesign
{
    /// <summary>
    /// Arc handle that edits the start and end angle of a scale.
    /// </summary>
    internal class EllipseScaler : ArcHandleBase
    {
        private readonly Scale scale;

        public EllipseScaler(ICSharpCode.WpfDesign.DesignItem designItem) : base(designItem)
        {
            // The cast throws if the design item's view is not a Scale, so this handle only fits
            // Scale items.
            this.scale = (Scale)designItem.View;
        }

        protected override Rect GetBounds()
        {
            // Bounds start at the origin, in the scale's own coordinates.
            return new Rect(0d, 0d, this.scale.ActualWidth, this.scale.ActualHeight);
        }

        protected override double StartAngle
        {
            get
            {
                return this.scale.ScaleParameter.StartAngle;
            }
            set
            {
                this.scale.ScaleParameter.SetCurrentValue(EllipseGraphicsBase.StartAngleProperty, value);
            }
        }

        protected override double EndAngle
        {
            get
            {
                return this.scale.ScaleParameter.EndAngle;
            }
            set
            {
                this.scale.ScaleParameter.SetCurrentValue(EllipseGraphicsBase.EndAngleProperty, value);
            }
        }
    }
}

/*
 * Adapts the Bar view behind a designer item to the arc adorner base. Bounds come from the view's
 * rendered size, while the start angle, end angle and scale are read from and written back to the
 * view's dependency properties.
 */
namespace BarShapes
{
    using System;

    using ArcDesign;

    using Presentation = FenviDor.GraphicsDesigner.Presentation;

    internal class BarShapeGeometry : ArcAdornerBase
    {
        private readonly Presentation.Shapes.Bar view;

        public BarShapeGeometry(ICSharpCode.WpfDesign.DesignItem designItem) : base(designItem)
        {
            // The cast throws if the item's view is not a Bar, so a wrong item fails here rather
            // than at first use.
            this.view = (Presentation.Shapes.Bar)designItem.View;
        }

        /// <summary>
        /// Gets the Rect of shape.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override System.Windows.Rect ComputeBounds()
        {
            // A Rect built from a Size sits at (0,0), so a 120 by 40 render size gives
            // (0,0,120,40) in the view's own coordinates.
            return new System.Windows.Rect(this.view.RenderSize);
        }

        /// <summary>
        /// 开始角度。
        /// </summary>
        protected override double StartAngle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.view.StartAngle;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // SetCurrentValue changes the effective value without replacing the value source,
                // so a binding on StartAngle stays in place.
                this.view.SetCurrentValue(
                    Presentation.Shapes.Bar.StartAngleProperty,
                    value);
            }
        }

        /// <summary>
        /// 结束角度。
        /// </summary>
        protected override double EndAngle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.view.EndAngle;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // As with the start angle, a binding on EndAngle survives this write.
                this.view.SetCurrentValue(
                    Presentation.Shapes.Bar.EndAngleProperty,
                    value);
            }
        }

        /// <summary>
        /// 进度条刻度。
        /// </summary>
        protected override int Scale
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Convert.ToInt32 rounds to nearest with ties to even, so 2.5 reads as 2 and 3.5
                // as 4.
                return Convert.ToInt32(this.view.Scale);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Reading and then writing the scale drops its fraction, so 2.7 comes back as 3.0.
                this.view.SetCurrentValue(
                    Presentation.Shapes.Bar.ScaleProperty,
                    Convert.ToDouble(value));
            }
        }
    }
}

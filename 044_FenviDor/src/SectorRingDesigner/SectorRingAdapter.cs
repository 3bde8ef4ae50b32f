/*
 * Connects a shape being edited in the WPF designer to the arc adorner base class: the adorner
 * reads the shape's bounds, start and end angles and scale through these overrides, and writes
 * angle and scale changes back onto the shape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace SectorRingDesigner
{
    class SectorRingAdapter : ArcDesign.ArcAdornerBase
    {
        readonly object designItem;

        public SectorRingAdapter(ICSharpCode.WpfDesign.DesignItem designItem) : base(designItem)
        {
            // Keeps the item's view, not the item itself, because the overrides cast it to the
            // shape types: SectorRing for Scale and its shape base types for the rest.
            this.designItem = designItem.View;
        }
        protected override Rect ComputeBounds()
        {
            return ((GraphicsBase)this.designItem).SrcRect;
        }
        #region 公共属性

        #region StartAngle
        /// <summary>
        /// 起始角度
        /// </summary>
        protected override double StartAngle
        {
            get { return ((EllipseGraphicsBase)this.designItem).StartAngle; }
            // SetCurrentValue changes the value without replacing a binding or style that sets it,
            // so adorner edits leave those in place.
            set { ((DependencyObject)this.designItem).SetCurrentValue(EllipseGraphicsBase.StartAngleProperty, value); }
        }
        #endregion

        #region EndAngle
        /// <summary>
        /// 结束时角度
        /// </summary>
        protected override double EndAngle
        {
            get { return ((EllipseGraphicsBase)this.designItem).EndAngle; }
            set { ((DependencyObject)this.designItem).SetCurrentValue(EllipseGraphicsBase.EndAngleProperty, value); }
        }
        #endregion

        #region Scale
        /// <summary>
        /// 绝对宽度与高度的比例
        /// </summary>
        protected override int Scale
        {
            get { return ((SectorRing)this.designItem).Scale; }
            set { ((DependencyObject)this.designItem).SetCurrentValue(SectorRing.ScaleProperty, value); }
        }
        #endregion

        #endregion
    }
}

/*
 * Adapts a SectorRing shape to the sector adorner base. Bounds come from the shape's SrcRect, and
 * the angle and Scale properties read the shape's values and write them back through
 * SetCurrentValue on the matching dependency properties.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Windows;

namespace SectorRingAdorners
{
    class SectorRingAdorner : SectorAdornerBase
    {
        private readonly SectorRing m_oFGraphics;

        /// <summary>
        /// 图形的区域
        /// </summary>
        /// <returns></returns>
        protected override Rect GetBounds()
        {
            return m_oFGraphics.SrcRect;
        }

        #region ====[Protected Properties]====

        /// <summary>
        /// 起始角度
        /// </summary>
        protected override double StartAngle
        {
            get { return m_oFGraphics.StartAngle; }

            set
            {
                // SetCurrentValue changes the effective value while keeping the property's value
                // source, so an existing binding is not replaced by a drag.
                m_oFGraphics.SetCurrentValue(EllipseGraphicsBase.StartAngleProperty, value);
            }
        } 

        /// <summary>
        /// 结束角度
        /// </summary>
        protected override double EndAngle
        {
            get { return m_oFGraphics.EndAngle; }

            set
            {
                m_oFGraphics.SetCurrentValue(EllipseGraphicsBase.EndAngleProperty, value);
            }
        }

        /// <summary>
        /// 扇环环宽与半径的倍数
        /// </summary>
        protected override int Scale
        {
            get
            {
                return m_oFGraphics.Scale;
            }
            set
            {
                // Scale is an int, so only whole multiples can be written back to the ring.
                m_oFGraphics.SetCurrentValue(SectorRing.ScaleProperty, value);
            }
        } 
        #endregion
    }
}

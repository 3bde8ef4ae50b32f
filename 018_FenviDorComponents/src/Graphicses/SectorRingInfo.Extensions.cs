/*
 * Computes the sector ring's bounds relative to its parent, excluding the border, by passing the
 * position bounds and a draw parameter built from the rotation to a native routine. It also
 * exposes the lamp, dynamic-graph and display-setting children as the model interfaces that
 * ISectorRingModel expects.
 */
namespace FenviDor.Components.Graphicses
{
    using System.Windows;

    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Components.Graphicses.SectorRing;
    using FenviDor.Hmi.Components.Graphicses.DisplaySetting;

    /// <summary>
    /// 扇环
    /// </summary>
    public partial class SectorRingInfo
    {
        /// <summary>
        /// 计算的边界（相对父对象，不包括轮廓大小）
        /// </summary>
        public override Rect GetBoundsRelativeToParentExcludeBorder()
        {
            #region 坐标转换
            //里面设置了旋转角度
            return NativeMethods.FGLGetDstRect(this.Position.GetBounds(), ComponentUtils.GetDrawPrm(this.NormalInfo.Rotate));
            #endregion
        }


        #region ISectorRingModel
        public ILampForClosedGraphModel Lamp
        {
            get
            {
                // Returns the child property as it stands, so it is null for a graph-library
                // component, where the create path never assigns it.
                return LampInfo;
            }
        }

        public IDynamicGraphModel DynamicGraph
        {
            get
            {
                return DynamicGraphInfo;
            }
        }

        public IDisplaySettingModel DisplaySetting
        {
            get
            {
                return DisplayInfo;
            }
        }
        #endregion
    }
}

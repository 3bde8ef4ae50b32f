using Csla;
using FenviDor.Hmi.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using FenviDor.GraphicsDesign;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Controls;
using FenviDor.Hmi.Components;
using FenviDor.Hmi;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Components;
using Torvoto.Obdetor.Commons.Windows;


namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 椭圆（提供静态和动态椭圆）
    /// </summary>
    partial class EllipseInfo
    {
        #region Property

        #region NormalInfo

        /// <summary>
        /// 正常部分信息
        /// </summary>
        public static readonly PropertyInfo<EllipseNormalInfo> NormalInfoProperty = RegisterProperty<EllipseNormalInfo>(c => c.NormalInfo, relationship: RelationshipTypes.LazyLoad);

        #endregion

        #region DisplaySetting

        /// <summary>
        /// 显示设置
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplaySetting, relationship: RelationshipTypes.LazyLoad);

        #endregion

        #region DynamicGraph

        /// <summary>
        /// 动态椭圆
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraph, relationship: RelationshipTypes.LazyLoad);

        #endregion

        #region LampInfo

        /// <summary>
        /// 指灯信息
        /// </summary>
        public static readonly PropertyInfo<LampForClosedGraphInfo> LampInfoProperty = RegisterProperty<LampForClosedGraphInfo>(c => c.LampInfo, relationship: RelationshipTypes.LazyLoad);

        #endregion

        #endregion
    }
}

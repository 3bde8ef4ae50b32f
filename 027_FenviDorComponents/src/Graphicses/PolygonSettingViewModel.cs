/*
 * Conductor view model for the polygon property dialog, built on a PolygonInfo model and tagged
 * with the ImmutableKey attribute. The tab layout follows the line and polyline editors, but the
 * lamp tab is LampForClosedGraphViewModel instead of the unclosed variant. CreateView supplies a
 * ConductorBaseView constructed with false. LocateItem maps PolygonLocationTable frames onto the
 * tab positions fixed by the constructor.
 */
using Torvoto;
using System.ComponentModel.Composition;
using FenviDor.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Polygon控件的ViewModel
    /// </summary>
    [ImmutableKey("PolygonSettingView")]
    public class PolygonSettingViewModel : ComponentConductorBase<PolygonInfo>
    {
        #region Constructors

        /// <summary>
        /// Polygon控件ViewModel构造函数。
        /// </summary>
        /// <param name="item">对应模型。</param>
        public PolygonSettingViewModel(PolygonInfo item)
            : base(item)
        {
            // The general tab always comes first, with this conductor passed along. Graph library
            // polygons stop here with a single tab.
            this.Items.Add(new PolygonSettingNormalViewModel(this.Model.NormalInfo, this));
            if (!item.IsGraphLibraryComponent)
            {
                this.Items.Add(new DynamicGraphViewModel(this.Model.DynamicGraphInfo, true));
                // Closed shapes such as this polygon and the rectangle use the closed-graph lamp
                // editor. Line and polyline use LampForUnClosedGraphViewModel.
                this.Items.Add(new LampForClosedGraphViewModel(this.Model.LampInfo));
                this.Items.Add(new DisplaySettingViewModel(this.Model.DisplayInfo));
            }
        }
        #endregion
        /// <summary>
        /// 获取标题名。
        /// </summary>
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.PolygonSetting.TITLE_NAME}");
        }

        /// <summary>
        /// 创建界面。
        /// </summary>
        protected override object CreateView()
        {
            // A new view object is built on each call. The false argument is the same one the
            // rectangle editor passes.
            return new ConductorBaseView(false);
        }

        /// <summary>
        /// 定位选项卡。
        /// </summary>
        /// <param name="locationFrame">选项卡定位帧。</param>
        /// <returns>选项卡。</returns>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PolygonLocationTable.NormalInfo)
            {
                return this.Items[0];
            }
            // For a graph library component only one tab exists, so frames 1 to 3 fall back to the
            // base lookup.
            if (locationFrame == PolygonLocationTable.DynamicGraph && this.Items.Count > 1)
            {
                return this.Items[1];
            }
            // Index 2 holds the closed-graph lamp tab only when all four tabs were added. A
            // library polygon has Count 1, so this test fails and base.LocateItem handles the Lamp
            // frame.
            if (locationFrame == PolygonLocationTable.Lamp && this.Items.Count > 2)
            {
                return this.Items[2];
            }
            if (locationFrame == PolygonLocationTable.DisplayInfo && this.Items.Count > 3)
            {
                return this.Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}

/*
 * Conductor view model for the rectangle property dialog. It holds a RectangleInfo model and is
 * tagged with the ImmutableKey attribute. Non-library rectangles get four tabs, with the
 * closed-graph lamp editor in third place; library rectangles get the general tab only. CreateView
 * returns a ConductorBaseView built with false. LocateItem compares incoming frames against
 * LineLocationTable entries, not a rectangle-specific table, and maps them to the constructor's
 * tab positions.
 */
using Torvoto;
using System.ComponentModel.Composition;
using FenviDor.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Rectangle控件的ViewModel
    /// </summary>
    [ImmutableKey("RectangleSettingView")]
    public class RectangleSettingViewModel : ComponentConductorBase<RectangleInfo>
    {
        #region Constructors

        /// <summary>
        /// Rectangle控件ViewModel构造函数。
        /// </summary>
        /// <param name="item">对应模型。</param>
        public RectangleSettingViewModel(RectangleInfo item)
            : base(item)
        {
            
            // The general tab, given this conductor and NormalInfo, is always at index 0. The
            // three later tabs are added only when IsGraphLibraryComponent is false.
            this.Items.Add(new RectangleSettingNormalViewModel(this.Model.NormalInfo, this));
            if (!item.IsGraphLibraryComponent)
            {
                this.Items.Add(new DynamicGraphViewModel(this.Model.DynamicGraphInfo, true));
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
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.RectangleSetting.TITLE_NAME}");
        }

        /// <summary>
        /// 创建界面。
        /// </summary>
        protected override object CreateView()
        {
            // Like the polygon editor, this returns a fresh ConductorBaseView with false on each
            // call rather than the base class's view.
            return new ConductorBaseView(false);
        }

        /// <summary>
        /// 定位选项卡。
        /// </summary>
        /// <param name="locationFrame">选项卡定位帧。</param>
        /// <returns>选项卡。</returns>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == LineLocationTable.NormalInfo)
            {
                return this.Items[0];
            }
            // For a graph library component only one tab exists, so frames 1 to 3 fall back to the
            // base lookup.
            if (locationFrame == LineLocationTable.DynamicGraph && this.Items.Count > 1)
            {
                return this.Items[1];
            }
            // The frames tested here are the LineLocationTable values the line editor also uses,
            // mapped to the same indices 0 to 3. A non-library rectangle has Count 4, so the Lamp
            // frame yields Items[2], the closed-graph lamp tab.
            if (locationFrame == LineLocationTable.Lamp && this.Items.Count > 2)
            {
                return this.Items[2];
            }
            if (locationFrame == LineLocationTable.DisplayInfo && this.Items.Count > 3)
            {
                return this.Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}

/*
 * Conductor view model for the polyline property dialog, built on a PolyLineInfo model. It matches
 * the line editor tab for tab: general settings always, and for non-library components also
 * dynamic graph, unclosed-shape lamp and display tabs. LocateItem converts PolyLineLocationTable
 * frames to those tab positions. Reordering the Items.Add calls without updating LocateItem would
 * open the wrong tab.
 */
using System.ComponentModel.Composition;
using FenviDor.Components;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// PolyLine控件的ViewModel
    /// </summary>
    public class PolyLineSettingViewModel : ComponentConductorBase<PolyLineInfo>
    {
        #region Constructors

        /// <summary>
        /// PolyLine控件ViewModel构造函数。
        /// </summary>
        /// <param name="item">对应模型。</param>
        public PolyLineSettingViewModel(PolyLineInfo item)
            : base(item)
        {
            
            // General settings always sit at index 0 and get this conductor passed in. Only the
            // remaining three tabs depend on IsGraphLibraryComponent.
            this.Items.Add(new PolyLineSettingNormalViewModel(this.Model.NormalInfo, this));
            if (!item.IsGraphLibraryComponent)
            {
                this.Items.Add(new DynamicGraphViewModel(this.Model.DynamicGraphInfo, true));
                this.Items.Add(new LampForUnClosedGraphViewModel(this.Model.LampInfo));
                this.Items.Add(new DisplaySettingViewModel(this.Model.DisplayInfo));
            }
        }
        #endregion
        /// <summary>
        /// 获取标题名。
        /// </summary>
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.PolyLineSetting.TITLE_NAME}");
        }

        /// <summary>
        /// 定位选项卡。
        /// </summary>
        /// <param name="locationFrame">选项卡定位帧。</param>
        /// <returns>选项卡。</returns>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PolyLineLocationTable.NormalInfo)
            {
                return this.Items[0];
            }
            // For a graph library component only one tab exists, so frames 1 to 3 fall back to the
            // base lookup.
            if (locationFrame == PolyLineLocationTable.DynamicGraph && this.Items.Count > 1)
            {
                return this.Items[1];
            }
            // The frame-to-index pairs mirror the constructor order: 1 dynamic graph, 2 lamp, 3
            // display. For a non-library polyline, Count is 4, so the Lamp frame passes 4 > 2 and
            // returns Items[2]. A library polyline has Count 1 and falls through.
            if (locationFrame == PolyLineLocationTable.Lamp && this.Items.Count > 2)
            {
                return this.Items[2];
            }
            if (locationFrame == PolyLineLocationTable.DisplayInfo && this.Items.Count > 3)
            {
                return this.Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}

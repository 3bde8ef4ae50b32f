/*
 * Conductor view model for the canvas component's property editor. The constructor creates three
 * tabs for general settings, dynamic graphics and display settings, and binds each one to the
 * matching part of the CanvasComponentInfo model. LocateItem turns a tab location frame into the
 * tab that should be shown. The title text comes from a resource string.
 */
using System;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using FenviDor.Locating;
using Caliburn.Micro;
using FenviDor.View;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// CanvasComponent画布控件
    /// </summary>
    [ImmutableKey("CanvasComponentView")]
    public class CanvasComponentViewModel : ComponentConductorBase<CanvasComponentInfo>
    {
        /// <summary>
        ///   构造
        /// </summary>
        /// <param name="model"> CanvasComponentInfo </param>
        public CanvasComponentViewModel([NotNull] CanvasComponentInfo model) :
            base(model)
        {
            if (model == null) throw new ArgumentNullException("model");
            #region 基础属性
            AutoComputeSize = false;
            // Tabs appear in the order they are added. LocateItem finds them by type, not by
            // index, so reordering these lines does not change locating.
            Items.Add(new CanvasComponentNormalViewModel(Model.NormalInfo));
            #endregion

            #region 动态图形属性
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            #endregion

            #region 显示
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
            #endregion
        }

        /// <summary>
        ///   获取标题名称
        /// </summary>
        /// <returns> 探视图名称 </returns>
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:XML.MainMenu.StudioComponent.CreateCanvas}");
        }

        /// <summary>
        ///   重载定位
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == CanvasComponentLocationTable.NormalInfo)
            {
                // First throws if no item of that type exists; the constructor adds one tab of
                // each type.
                return Items.First(t => t is CanvasComponentNormalViewModel);
            }
            if (locationFrame == CanvasComponentLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            if (locationFrame == CanvasComponentLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }

            // Frames that match none of the three tabs fall through to the base class.
            return base.LocateItem(locationFrame);
        }
    }
}

/*
 * Builds the display parameter block for a switch's indicator lamp from three property models: the
 * indicator, the tag and the graph. Each model is passed as object and cast inside.
 * CreateIndicatorDisplaySWOfIndicator fills a DspPrm by calling GetFlag, GetLoopTm,
 * GetStateItmOffsOfIndicator and GetErrVarOfIndicator, and adds a graph id and scroll info from
 * helpers. The state table is built in one of two ways. With the indicator on and refreshed by
 * bit, each state is bound to a bit, word or multi-combine address. Otherwise, states carry only
 * text, a graph flag and a shadow. Services are reached through the BuildContext held in loadInfo.
 */
using System;
using System.Linq;
using BuildContexts;
using ComponentLogic;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using SwitchShadowBuilding;
using TagTextCache;
using VariableFactories;

namespace IndicatorStateBuilding
{
    /// <summary>
    ///     创建指示灯绘图句柄
    /// </summary>
    internal static class IndicatorDspBuilder
    {
        /// <summary>
        /// </summary>
        /// <param name="indicator">指示灯模型</param>
        /// <param name="tag">Tag模型</param>
        /// <param name="graph">图形模型</param>
        /// <param name="layout"></param>
        /// <param name="loadInfo"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public static DspPrm CreateIndicatorDisplaySWOfIndicator(this object indicator, object tag, object graph, System.Windows.Size layout, object loadInfo, AddressModel address = default(AddressModel))
        {
            // Null is returned only when the indicator is off, the tag text is same-as-switch and
            // the graph is unused; any one of them being active produces a DspPrm. All arguments
            // are cast directly, so passing the wrong model type throws InvalidCastException.
            return
                !((IndicatorPropertyModel)indicator).UseIndicator &&
                    ((TagPropertyModel)tag).TagTextSourceUsingType == TagTextSourceUsingType.SAME_AS_SWITCH &&
                    !((GraphPropertyModel)graph).UseGraph ?
                null :
                new DspPrm
                {
                    _flag = indicator.GetFlag(tag),
                    _loopTm = indicator.GetLoopTm(),
                    _gId = SwitchShadowExtensions.ResolveBuildId(graph, layout, ((StudioServiceContainer)((BuildContext)loadInfo).Services).GetHmiSettingsService()),
                    _state = indicator.GetStateItmOffsOfIndicator(tag, graph, loadInfo, address),
                    _error = indicator.GetErrVarOfIndicator(loadInfo),
                    _scroll = (ScrollInf)TagTextHelper.GetScrollInfo(tag),
                };
        }

        /// <summary>
        /// 指示灯的显示标志位
        /// </summary>
        /// <param name="indicator">指示灯模型</param>
        /// <param name="tag">Tag模型</param>
        /// <returns>  Bit 0    按位刷新
        ///            Bit 1    定时刷新
        ///            Bit 8    非法输入处理方式为取消输入
        ///            Bit 9    非法输入处理方式为强制输出
        ///            Bit 11   通知非法输入
        ///            Bit 12   使用图形动画</returns>
        public static uint GetFlag(this object indicator, object tag)
        {
            // Bits are ORed together. For example, take a bit-updated, word-controlled indicator
            // that cancels invalid input and notifies, with a new tag using animation. It gives
            // 0x1 | 0x100 | 0x800 | 0x1000 = 0x1901.
            var flag = 0U;
            var model = (IndicatorPropertyModel)indicator;
            if (model.UseIndicator)
            {
                // When the indicator is on, exactly one refresh bit is set; any other display type
                // throws rather than leaving both bits clear.
                if (model.DisplayType == IndicatorDisplayType.UpdatedByBit) { flag |= 0x1u; }
                else if (model.DisplayType == IndicatorDisplayType.UpdatedByRate) { flag |= 0x2u; }
                else { throw new InvalidOperationException("指示灯显示模式异常:" + model.DisplayType); }

                // Invalid-input bits are set only for bit-updated indicators whose register
                // control is Word or MultiCombine rather than Bit.
                if (model.DisplayType == IndicatorDisplayType.UpdatedByBit && model.RegisterControlType != RegisterControlType.Bit)
                {
                    if (model.InvalidInputAction == InvalidInputActions.CancelInput) { flag |= 0x100u; }
                    else if (model.InvalidInputAction == InvalidInputActions.ForceOutput) { flag |= 0x200u; }
                    else { throw new InvalidOperationException("指示灯非法输入类型异常:" + model.InvalidInputAction); }

                    if (model.NotifyInvalidInput) { flag |= 0x800u; }
                }
            }

            // The animation bit does not depend on UseIndicator, so it can be set even when the
            // indicator part is off.
            var tagModel = (TagPropertyModel)tag;
            if ((tagModel.TagTextSourceUsingType == TagTextSourceUsingType.NEW || tagModel.TagTextSourceUsingType == TagTextSourceUsingType.MODIFY)
                && tagModel.GraphicsAnimation.IsUsedAnimation) { flag |= 0x1000u; }
            return flag;
        }

        /// <summary>
        /// 获得指示灯的定时刷新时间
        /// </summary>
        /// <param name="indicator"></param>
        /// <returns></returns>
        public static uint GetLoopTm(this object indicator)
        {
            // The loop time is nonzero only for an enabled indicator refreshed by rate; bit
            // refresh and disabled indicators yield 0.
            if (
                ((IndicatorPropertyModel)indicator).UseIndicator &&
                    ((IndicatorPropertyModel)indicator).DisplayType == IndicatorDisplayType.UpdatedByRate)
            {
                // Convert.ToUInt32 throws if the rate does not fit in an unsigned 32-bit value.
                return Convert.ToUInt32(((IndicatorPropertyModel)indicator).AutoLoopRate);
            }
            return 0u;
        }

        /// <summary>
        /// </summary>
        /// <param name="indicator">指示灯模型</param>
        /// <param name="loadInfo"></param>
        /// <returns></returns>
        public static Var GetErrVarOfIndicator(this object indicator, object loadInfo)
        {
            IndicatorPropertyModel model = (IndicatorPropertyModel)indicator;
            Var var = null;
            // This is the same test that sets bit 0x800 in GetFlag, except that UseIndicator is
            // not checked here. When it fails, null is returned.
            if (model.DisplayType == IndicatorDisplayType.UpdatedByBit
                    && model.RegisterControlType != RegisterControlType.Bit && model.NotifyInvalidInput)
            {
                StudioServiceContainer services = (StudioServiceContainer)((BuildContext)loadInfo).Services;
                // The notification address is resolved into a communication variable using the
                // temp store, project builder, address label, device and tag library services from
                // the build context.
                var = (Var)RegisterAddressBuilder.GetCommVariable(
                    model.InvalidInputNotificationAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater());
            }
            return var;
        }

        /// <summary>
        ///创建状态项列表
        /// </summary>
        /// <param name="indicator"></param>
        /// <param name="tag"></param>
        /// <param name="graph"></param>
        /// <param name="loadInfo"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public static StateItmOffsTab GetStateItmOffsOfIndicator(this object indicator, object tag, object graph, object loadInfo, AddressModel address = null)
        {
            // UseIndicator picks the address-bound table; when it is false, only text, graph flags
            // and shadows are built.
            return ((IndicatorPropertyModel)indicator).UseIndicator ? ConstructStateOfIndicatorOn(indicator, tag, graph, loadInfo, address) : GetStateOfIndicatorOff(indicator, tag, graph, loadInfo);
        }

        /// <summary>
        /// 创建开指示时状态项列表
        /// </summary>
        /// <param name="indicator"></param>
        /// <param name="tag"></param>
        /// <param name="graph"></param>
        /// <param name="loadInfo"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private static StateItmOffsTab ConstructStateOfIndicatorOn(
            object indicator, object tag, object graph, object loadInfo, AddressModel address)
        {
            var model = (IndicatorPropertyModel)indicator;
            var states = new StateItmOffsTab();
            // The loop runs StateCount times, so the bit, word or multi state collection in use
            // must hold at least StateCount entries or indexing throws.
            for (var i = 0; i < model.StateCount; i++)
            {
                // The graph state is matched by its Index property, not by list position; an
                // unused graph or a missing index gives null.
                GraphStateModel graphState = ((GraphPropertyModel)graph).UseGraph
                    ? ((GraphPropertyModel)graph).GraphStateInfos.FirstOrDefault((GraphStateModel t) => t.Index == i)
                    : null;

                if (model.DisplayType == IndicatorDisplayType.UpdatedByBit)
                {
                    switch (model.RegisterControlType)
                    {
                        case RegisterControlType.Bit:
                            // IsSameAsSwitchAddress chooses the address passed in from the switch
                            // over the indicator's own. That parameter defaults to null, which is
                            // then passed on as is.
                            states.References.Add((StateItm)SwitchStateBuilder.BuildStateItem(model.BitStateCollection[i], model.IsSameAsSwitchAddress ? (object)address : model.BitAddress, graphState, loadInfo));
                            break;
                        case RegisterControlType.Word:
                            states.References.Add((StateItm)SwitchStateBuilder.BuildStateItem(model.WordStateCollection[i], model.IsSameAsSwitchAddress ? (object)address : model.WordAddress, graphState, loadInfo));
                            // Word and multi-combine tables get one extra trailing item with no
                            // address, carrying the tag text at index StateCount. For example,
                            // StateCount 3 gives four items, the last with text index 3.
                            if (i + 1 == model.StateCount)
                            {
                                states.References.Add(new StateItm
                                {
                                    _txt = TagTextHelper.GetText(tag, i + 1, loadInfo, null)
                                });
                            }
                            break;
                        case RegisterControlType.MultiCombine:
                            states.References.Add((StateItm)SwitchStateBuilder.BuildStateItem(model.MultiStateCollection[i], model.IsSameAsSwitchAddress ? (object)address : model.MultiCombineAddress, graphState, loadInfo));
                            if (i + 1 == model.StateCount)
                            {
                                states.References.Add(new StateItm
                                {
                                    _txt = TagTextHelper.GetText(tag, i + 1, loadInfo, null)
                                });
                            }
                            break;
                    }
                }
                else if (model.DisplayType == IndicatorDisplayType.UpdatedByRate)
                {
                    // Rate-refreshed indicators leave on the first iteration and build the same
                    // table as the off path, so nothing from this method's table is kept.
                    return GetStateOfIndicatorOff(indicator, tag, graph, loadInfo);
                }
                else
                {
                    // Any other display type skips both the item and the text assignment for every
                    // index, so an empty table is returned.
                    continue;
                }

                // References[i] is the item appended in this iteration. This holds because the
                // extra trailing item is added only on the last iteration, after this state's own
                // item.
                states.References[i]._txt = TagTextHelper.GetText(tag, i, loadInfo, null);
            }
            return states;
        }

        /// <summary>
        /// 创建关指示时状态项列表
        /// </summary>
        /// <param name="indicator"></param>
        /// <param name="tag"></param>
        /// <param name="graph"></param>
        /// <param name="loadInfo"></param>
        /// <returns></returns>
        private static StateItmOffsTab GetStateOfIndicatorOff(object indicator, object tag, object graph, object loadInfo)
        {
            var states = new StateItmOffsTab();
            for (var i = 0; i < ((IndicatorPropertyModel)indicator).StateCount; i++)
            {
                var state = new StateItm();
                // Flag bit 4 marks a state for which the graph has an entry with this index.
                if (SwitchShadowExtensions.HasStateWithIndex(graph, i)) { state._flag |= 4u; }
                // Text is set only for indices the tag defines; later states keep the default
                // _txt.
                if (i < ((TagPropertyModel)tag).TagStateInfos.Count)
                {
                    state._txt = TagTextHelper.GetText(tag, i, loadInfo, null);
                }
                // A shadow is built from the graph for every index, whether or not text or a graph
                // state exists.
                state._shd = (TShadow)SwitchShadowExtensions.BuildShadow(graph, i, loadInfo);
                states.References.Add(state);
            }
            return states;
        }
    }
}

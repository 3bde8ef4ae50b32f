/*
 * Compiles a switch part's indicator, tag and graph settings into a TripleRecordWriter record, or
 * into nothing when none of the three features is in use. BuildSwitchPart is the entry point. It
 * fills the header from a bit mask, an auto-loop rate and a length that a helper reports through a
 * callback. It then attaches three children: the per-state list, an optional invalid-input
 * notification register and a tag-derived result. The state list comes from the indicator's
 * register states, or from tag and graph states alone when the indicator is off or in Auto mode.
 * Every method works only on its arguments and keeps no state between calls.
 */
using System;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using dJ99Wyus9EXtxOpPqKO;
using Serialization.Triple;
using tcrgkgHVL74TIcXi5h1;
using PartLayoutModels;
using QPF0RLHKcIu0G1eEnow;
using Addressing;
using MFTmYxXsNehSev9rGxP;
using DSJy3PTZS2vs5WsxRep;
using System.Linq;
using System.Windows;
using BuildContextModels;

namespace SwitchPartRendering
{
    internal static class SwitchPartBuilder
    {
        public static TripleRecordWriter BuildSwitchPart(this IndicatorPropertyModel indicator, TagPropertyModel tag, GraphPropertyModel graph, Size size, BuildContext context, AddressModel switchAddress = null)
        {
            // A null record is returned only when all three are unused: the indicator is off, the
            // tag text is fixed and the graph is off.
            if (!indicator.UseIndicator
                && tag.TagTextSourceUsingType == TagTextSourceUsingType.ByFixedText
                && !graph.UseGraph)
            {
                return null;
            }

            TripleRecordWriter result = new TripleRecordWriter();
            result.HeaderVersion = indicator.ResolveIndicatorFlags(tag);
            result.HeaderFlags = indicator.ComputeAutoLoopMask();
            // HeaderLength is set only if the helper invokes the callback; otherwise it keeps the
            // writer's default.
            SharedHelpers.updYrA2HGB(graph, size, context.Services.VlJ1V3ghWK, p =>
            {
                result.HeaderLength = p;
            });
            result.FirstChild = indicator.BuildStateList(tag, graph, context, switchAddress);
            result.SecondChild = indicator.BuildTagSource(context);
            result.ThirdChild = TagRuntime.FypnseGW9d(tag);

            return result;
        }

        /// <summary>
        /// 指示灯设备编译结果
        /// </summary>
        public static uint ResolveIndicatorFlags(this IndicatorPropertyModel indicator, TagPropertyModel tag)
        {
            #region 设备通用控制属性
            // Bits are ORed in independently: 0x1 ByRegister, 0x2 Auto, 0x100 Freeze, 0x200 Show,
            // 0x800 notify, 0x1000 animation. For example, ByRegister with word control, Show,
            // notification on, and a calculated tag with animation gives 0x1 | 0x200 | 0x800 |
            // 0x1000 = 0x1A01.
            uint deviceControlAttribute = 0x00000000;
            if (indicator.UseIndicator)
            {
                IndicatorDisplayType displayType = indicator.DisplayType;
                if (displayType == IndicatorDisplayType.ByRegister)
                {
                    deviceControlAttribute |= 0x00000001;
                }
                else if (displayType == IndicatorDisplayType.Auto)
                {
                    deviceControlAttribute |= 0x00000002;
                }
                else
                {
                    // Any display type other than ByRegister or Auto throws, so a new enum value
                    // needs a branch here before it can be compiled.
                    throw new InvalidOperationException("指示灯显示模式异常:" + indicator.DisplayType.ToString());
                }

                // Invalid-input bits apply only to register display with word or float control.
                // Bit control and Auto mode never set 0x100, 0x200 or 0x800.
                if (indicator.DisplayType == IndicatorDisplayType.ByRegister
                    && indicator.RegisterControlType != RegisterControlType.BitControl)
                {
                    InvalidInputActions invalidInputAction = indicator.InvalidInputAction;
                    if (invalidInputAction == InvalidInputActions.Freeze)
                    {
                        deviceControlAttribute |= 0x00000100;
                    }
                    else if (invalidInputAction == InvalidInputActions.Show)
                    {
                        deviceControlAttribute |= 0x00000200;
                    }
                    else
                    {
                        throw new InvalidOperationException("指示灯非法输入类型异常:" + indicator.InvalidInputAction.ToString());
                    }

                    if (indicator.NotifyInvalidInput == true)
                    {
                        deviceControlAttribute |= 0x00000800;
                    }
                }
            }
            #endregion

            #region 设备属性控制描述
            // The animation bit does not depend on UseIndicator; it depends only on the tag text
            // source being calculated or register-bound.
            if (tag.TagTextSourceUsingType == TagTextSourceUsingType.ByCalculate
                || tag.TagTextSourceUsingType == TagTextSourceUsingType.ByRegisterAddress)
            {
                if (tag.GraphicsAnimation.IsUsedAnimation == true)
                {
                    deviceControlAttribute |= 0x00001000;
                }
            }
            #endregion

            return deviceControlAttribute;
        }

        public static uint ComputeAutoLoopMask(this IndicatorPropertyModel indicator)
        {
            // Zero is returned when the indicator is off or not in Auto mode, so HeaderFlags is
            // non-zero only for an enabled auto-looping indicator.
            uint autoLoopRate = 0;
            if (indicator.UseIndicator && indicator.DisplayType == IndicatorDisplayType.Auto)
            {
                autoLoopRate = Convert.ToUInt32(indicator.AutoLoopRate);
            }

            return autoLoopRate;
        }

        public static BitfieldRegister BuildTagSource(this IndicatorPropertyModel indicator, BuildContext context)
        {
            // The register is built only for register display with non-bit control and
            // notification enabled, the same settings that produce bit 0x800 in
            // ResolveIndicatorFlags. UseIndicator is not checked here. In every other case the
            // second child is null.
            if (indicator.DisplayType == IndicatorDisplayType.ByRegister
                && indicator.RegisterControlType != RegisterControlType.BitControl
                && indicator.NotifyInvalidInput)
            {
                return (BitfieldRegister)AddressBindingFactory.EydeORtg1x(indicator.InvalidInputNotificationAddress,
                    context.Services.O5N1rFN8Pw,
                    context.Services.Rgf1MADah6,
                    context.Services.Y6i1DgRi6H,
                    context.Services.MR01u5XruZ);
            }

            return null;
        }

        /// <summary>
        /// 状态指示灯编译结果
        /// </summary>
        public static IndicatorStateSet BuildStateList(this IndicatorPropertyModel indicator, TagPropertyModel tag, GraphPropertyModel graph, BuildContext context, AddressModel switchAddress = null)
        {
            // When the indicator is disabled, states come only from tag and graph settings;
            // otherwise the register-based builder decides.
            if (indicator.UseIndicator)
            {
                return BuildIndicatorStates(indicator, tag, graph, context, switchAddress);
            }
            else
            {
                return BuildTagStates(indicator, tag, graph, context);
            }
        }

        private static IndicatorStateSet BuildTagStates(IndicatorPropertyModel indicator, TagPropertyModel tag, GraphPropertyModel graph, BuildContext context)
        {
            IndicatorStateSet result = new IndicatorStateSet();

            // One entry is produced per StateCount even if the tag has fewer states. Entries past
            // tag.TagStateInfos.Count keep a default tag field. Flag 4 is set when the graph
            // helper reports a true result for that index.
            for (int i = 0; i < indicator.StateCount; i++)
            {
                StateEntry entry = new StateEntry();
                if (SharedHelpers.FtsYDZc7dd(graph, i))
                {
                    entry.v1EWOtvLt8 |= 4;
                }

                if (i < tag.TagStateInfos.Count)
                {
                    entry.dG3W3i14PW = TagRuntime.dePnoi7xpR(tag, i, context);
                }

                entry.s6JWrq9ECh = SharedHelpers.IZ1YpJ5dT3(graph, i, context);
                result.G55MD1llEB().Add(entry);
            }

            return result;
        }

        private static IndicatorStateSet BuildIndicatorStates(IndicatorPropertyModel indicator, TagPropertyModel tag, GraphPropertyModel graph, BuildContext context, AddressModel switchAddress)
        {
            IndicatorStateSet result = new IndicatorStateSet();

            for (int i = 0; i < indicator.StateCount; i++)
            {
                // graphState is null when the graph is disabled or no graph state has a matching
                // Index; it is passed to the factory as is.
                GraphStateModel graphState = graph.UseGraph
                    ? graph.GraphStateInfos.FirstOrDefault(p => p.Index == i)
                    : null;
                IndicatorDisplayType displayType = indicator.DisplayType;

                // The display type is the same on every pass, so Auto mode returns the tag-based
                // list on the first pass, before anything is added.
                if (displayType == IndicatorDisplayType.Auto)
                {
                    return BuildTagStates(indicator, tag, graph, context);
                }

                // Any other non-register type adds nothing on any pass, which leaves the returned
                // set empty.
                if (displayType != IndicatorDisplayType.ByRegister)
                {
                    continue;
                }

                // The address is switchAddress whenever IsSameAsSwitchAddress is set. This is the
                // optional parameter and may be null.
                switch (indicator.RegisterControlType)
                {
                    case RegisterControlType.BitControl:
                        result.G55MD1llEB().Add((StateEntry)StateItemFactory.BosEz45hCw(indicator.BitStateCollection[i],
                            indicator.IsSameAsSwitchAddress
                                ? switchAddress
                                : indicator.BitAddress,
                            graphState, context));
                        break;
                    case RegisterControlType.WordControl:
                        result.G55MD1llEB().Add((StateEntry)StateItemFactory.BosEz45hCw(indicator.WordStateCollection[i],
                            indicator.IsSameAsSwitchAddress
                                ? switchAddress
                                : indicator.WordAddress,
                            graphState, context));
                        // Word control appends one extra trailing entry after the last state,
                        // carrying tag data for index StateCount. With StateCount 3 the set holds
                        // 4 entries, and the last one holds tag state 3.
                        if (i + 1 == indicator.StateCount)
                        {
                            result.G55MD1llEB().Add(new StateEntry { dG3W3i14PW = TagRuntime.dePnoi7xpR(tag, i + 1, context) });
                        }
                        break;
                    case RegisterControlType.FloatControl:
                        result.G55MD1llEB().Add((StateEntry)StateItemFactory.BosEz45hCw(indicator.MultiStateCollection[i],
                            indicator.IsSameAsSwitchAddress
                                ? switchAddress
                                : indicator.MultiCombineAddress,
                            graphState, context));
                        // Float control adds the same trailing entry as word control, holding tag
                        // data for index StateCount.
                        if (i + 1 == indicator.StateCount)
                        {
                            result.G55MD1llEB().Add(new StateEntry { dG3W3i14PW = TagRuntime.dePnoi7xpR(tag, i + 1, context) });
                        }
                        break;
                }

                // Indexing by i relies on exactly one entry having been appended in each earlier
                // pass. The extra trailing entry is added only on the last pass, after this
                // position, so it does not shift the index.
                result.G55MD1llEB()[i].dG3W3i14PW = TagRuntime.dePnoi7xpR(tag, i, context);
            }

            return result;
        }
    }
}

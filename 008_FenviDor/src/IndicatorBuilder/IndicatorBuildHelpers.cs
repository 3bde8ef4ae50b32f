/*
 * Turns an indicator part's settings, together with its tag text and graph settings, into a DspPrm
 * record. The record holds flag bits, a loop time, a graph id, a table of per-state items, an
 * optional invalid-input variable and scroll info. Both public builders follow the same path. The
 * cached one, while IsBuildPending is set, reuses graph ids per graphics id through the static
 * GroupIds dictionary. Both builders store a supplied address in the static GIdAddress, which the
 * status-item builders then use in place of a status list's own address when it is marked
 * same-as-switch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Size = System.Windows.Size;
using AddressCompiler;
using BuildContexts;
using ConditionApplying;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using ICSharpCode.SharpDevelop;
using ShadowBuildHelpers;
using SwitchGraphShadow;
using TagTextCache;

namespace IndicatorBuilder
{
    internal static class IndicatorBuildHelpers
    {
        /// <summary>
        /// Maps a graphics id string to the graph id already resolved for it. Only
        /// BuildDisplayParamsCached fills it, and only while IsBuildPending is true. It is shared
        /// static state, and nothing here clears it, so entries survive across indicators and
        /// builds.
        /// </summary>
        public static Dictionary<string, uint> GroupIds = new Dictionary<string, uint>();

        /// <summary>
        /// Controls whether BuildDisplayParamsCached reads and fills GroupIds. When it is false,
        /// every call resolves the graph id afresh.
        /// </summary>
        public static bool IsBuildPending = false;

        /// <summary>
        /// Set only by the two builders, and only when they receive a non-null address. Because it
        /// is static, a value set for one indicator stays in force for later builds until replaced.
        /// The as cast stores null for an address that is not AddressData, and the status builders
        /// then fall back to the status list's own address.
        /// </summary>
        private static AddressData GIdAddress;

        #region 指示灯

        /// <summary>
        /// Casts its object arguments to the indicator, tag, graph and context types, so wrong
        /// types throw InvalidCastException. The graph id is resolved on every call, and the state
        /// table gets no graphics id.
        /// </summary>
        public static DspPrm BuildDisplayParams(this object indicator, object tagInfo, object graphInfo, Size parentSize, object context, INewAddress newCacheAddress = null)
        {
            var indicatorData = (IndicatorData)indicator;
            var tagProperty = (ITagPropertyModel)tagInfo;
            var graphProperty = (GraphPropertyModel)graphInfo;
            var buildContext = (IBuildContext)context;

            // When the indicator, tag text and graph are all off, no record is built and the
            // caller receives null. If any one of them is on, a full record is produced.
            if (HasNothingToShow(indicatorData, tagProperty, graphProperty)) return null;

            // A null address leaves the previous GIdAddress untouched. This assignment has to
            // happen before _state is built, because the status builders read the field while that
            // table is being filled.
            if (newCacheAddress != null)
            {
                GIdAddress = newCacheAddress as AddressData;
            }

            return new DspPrm
            {
                _flag = ComputeIndication(indicatorData, tagProperty),
                _loopTm = GetLoopTime(indicator),
                _gId = GetIndicatorGId(graphProperty, parentSize, buildContext),
                _state = CreateStateItmOffsTab(indicatorData, tagProperty, graphProperty, buildContext, null),
                _error = CreateInvalidVar(indicatorData, buildContext),
                _scroll = TagTextResolver.GetScrollInfo(tagProperty)
            };
        }

        /// <summary>
        /// Same record as BuildDisplayParams, with two differences. The graph id may come from
        /// GroupIds, and readOnlyGraphicsID is passed on to the state table builder for text
        /// lookups.
        /// </summary>
        public static DspPrm BuildDisplayParamsCached(this object indicator, object tagInfo, object graphInfo, Size parentSize, object context, object readOnlyGraphicsID, INewAddress newCacheAddress = null)
        {
            var indicatorData = (IndicatorData)indicator;
            var tagProperty = (ITagPropertyModel)tagInfo;
            var graphProperty = (GraphPropertyModel)graphInfo;
            var buildContext = (IBuildContext)context;

            if (HasNothingToShow(indicatorData, tagProperty, graphProperty)) return null;

            if (newCacheAddress != null)
            {
                GIdAddress = newCacheAddress as AddressData;
            }

            var dspPrm = new DspPrm
            {
                _flag = ComputeIndication(indicatorData, tagProperty),
                _loopTm = GetLoopTime(indicator)
            };

            // Example: the first call for graphics id "A" resolves the id and stores it. A later
            // call for "A" returns the stored id even if its graph or parent size differs. A null
            // graphics id makes the Dictionary lookup throw ArgumentNullException.
            if (IsBuildPending)
            {
                var graphicsId = (string)readOnlyGraphicsID;
                if (!GroupIds.ContainsKey(graphicsId))
                {
                    var gId = GetIndicatorGId(graphProperty, parentSize, buildContext);
                    dspPrm._gId = gId;
                    GroupIds.Add(graphicsId, gId);
                }
                else
                {
                    dspPrm._gId = GroupIds[graphicsId];
                }
            }
            else
            {
                dspPrm._gId = GetIndicatorGId(graphProperty, parentSize, buildContext);
            }

            // The graphics id reaches only StateOffsBuilder4HardCode's text lookups. The
            // register-mode status builders always pass null to TagTextResolver.GetText.
            dspPrm._state = CreateStateItmOffsTab(indicatorData, tagProperty, graphProperty, buildContext, (string)readOnlyGraphicsID);
            dspPrm._error = CreateInvalidVar(indicatorData, buildContext);
            dspPrm._scroll = TagTextResolver.GetScrollInfo(tagProperty);
            return dspPrm;
        }

        /// <summary>
        /// True only when all three sources are off.
        /// </summary>
        private static bool HasNothingToShow(IndicatorData indicator, ITagPropertyModel tagInfo, GraphPropertyModel graphInfo)
        {
            return !indicator.UseIndicator && tagInfo.TagTextSourceUsingType == TagTextSourceUsingType.None && !graphInfo.UseGraph;
        }

        /// <summary>
        /// The id comes from GraphShadowExtensions.ResolveBuildId, using the macro manager taken
        /// from the context's services.
        /// </summary>
        private static uint GetIndicatorGId(GraphPropertyModel graphInfo, Size parentSize, IBuildContext context)
        {
            var services = context.Services;
            return GraphShadowExtensions.ResolveBuildId(graphInfo, parentSize, services.MacroManager());
        }

        /// <summary>
        /// Builds the flag bits from the indicator mode, the invalid-input settings and the tag
        /// animation. Example: a word register with ShowErrorState and Notify gives 1 | 512 | 2048 = 2561. A
        /// hard-coded indicator with tag text animation gives 2 | 4096 = 4098.
        /// </summary>
        private static uint ComputeIndication(IndicatorData indicator, ITagPropertyModel tagInfo)
        {
            uint ret = 0u;
            if (indicator.UseIndicator)
            {
                var usage = indicator.Usage;
                switch (usage.DisplayType)
                {
                    // Register mode sets bit 1 and then adds invalid-input bits from the selected
                    // sub-control. A plain bit register adds nothing more.
                    case IndicatorDisplayType.RegisterMode:
                        ret |= 1u;
                        var ctrl = usage.RegisterControl;
                        switch (ctrl.ControlType)
                        {
                            case RegisterControlType.BitRegister:
                                break;
                            case RegisterControlType.WordRegister:
                                var word = ctrl.Word;
                                NotifyStateFlag(word.InvalidInput, ref ret);
                                break;
                            case RegisterControlType.MultiBitCombine:
                                var combined = ctrl.Combined;
                                NotifyStateFlag(combined.InvalidInput, ref ret);
                                break;
                            case RegisterControlType.RecipeIndex:
                                var recipe = ctrl.RecipeSelectionInfo;
                                // The Bit type is built as bit states in StateBuilder, so
                                // its invalid-input bits are skipped here as well.
                                if (recipe.DataType != DataType.Bit)
                                {
                                    NotifyStateFlag(recipe.InvalidInput, ref ret);
                                }

                                break;
                            default:
                                // A control type outside the four handled values throws, which
                                // aborts the whole build.
                                throw new InvalidEnumArgumentException();
                        }

                        break;
                    case IndicatorDisplayType.AutoLoopMode:
                        // Auto-loop mode sets bit 2 only. Its timing travels separately in _loopTm
                        // through GetLoopTime.
                        ret |= 2u;
                        break;
                    default:
                        // A display type other than register or auto-loop throws here.
                        // StateBuilder would let the same value through without an exception.
                        throw new InvalidEnumArgumentException();
                }
            }

            var textSource = tagInfo.TagTextSourceUsingType;
            // The animation bit is added whether or not the indicator itself is used, but only for
            // the Tag and TextLib sources.
            if (textSource == TagTextSourceUsingType.Tag || textSource == TagTextSourceUsingType.TextLib)
            {
                if (tagInfo.GraphicsAnimation.IsUsedAnimation)
                {
                    ret |= 4096u;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds exactly one action bit: 256 for KeepCurrentState or 512 for ShowErrorState. Any
        /// other action throws. Bit 2048 is added when Notify is set, so KeepCurrentState without
        /// notification adds just 256. Works on the caller's flag through ref.
        /// </summary>
        private static void NotifyStateFlag(InvalidInputData notify, ref uint flag)
        {
            switch (notify.Actions)
            {
                case InvalidInputActions.KeepCurrentState:
                    flag |= 256u;
                    break;
                case InvalidInputActions.ShowErrorState:
                    flag |= 512u;
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            if (notify.Notify)
            {
                flag |= 2048u;
            }
        }

        /// <summary>
        /// Returns the auto-loop frequency only for an indicator that is in use and in auto-loop
        /// mode, and 0 in every other case. Convert.ToUInt32 throws OverflowException for a
        /// negative frequency.
        /// </summary>
        public static uint GetLoopTime(this object indicator)
        {
            uint loopTm = 0u;
            var indicatorData = (IndicatorData)indicator;
            if (indicatorData.UseIndicator)
            {
                var usage = indicatorData.Usage;
                if (usage.DisplayType == IndicatorDisplayType.AutoLoopMode)
                {
                    loopTm = Convert.ToUInt32(usage.AutoLoop.Frequency);
                }
            }

            return loopTm;
        }

        /// <summary>
        /// 指示灯显示用
        /// </summary>
        private static Var CreateInvalidVar(IndicatorData indicator, IBuildContext context)
        {
            // Yields a compiled notification-address variable only for a used, register-mode,
            // non-bit control whose invalid-input Notify is on. That is the same condition under
            // which NotifyStateFlag sets bit 2048 for word and combined controls. Otherwise it
            // returns null.
            if (!indicator.UseIndicator) return null;

            var usage = indicator.Usage;
            if (usage.DisplayType != IndicatorDisplayType.RegisterMode) return null;

            var ctrl = usage.RegisterControl;
            switch (ctrl.ControlType)
            {
                case RegisterControlType.BitRegister:
                    return null;
                case RegisterControlType.WordRegister:
                {
                    var w = ctrl.Word.InvalidInput;
                    return w.Notify ? CreateVar(w.NotificationAddress, context) : null;
                }
                case RegisterControlType.MultiBitCombine:
                {
                    var c = ctrl.Combined.InvalidInput;
                    return c.Notify ? CreateVar(c.NotificationAddress, context) : null;
                }
                case RegisterControlType.RecipeIndex:
                {
                    var r = ctrl.RecipeSelectionInfo.InvalidInput;
                    return r.Notify ? CreateVar(r.NotificationAddress, context) : null;
                }
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Compiles an address into a Var using the context's register table, project, address
        /// label, tag library and session cache services. Every plain address in this class goes
        /// through here; combined addresses use CompileCombinedVar instead.
        /// </summary>
        private static Var CreateVar(object address, IBuildContext context)
        {
            var services = context.Services;
            return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
        }

        /// <summary>
        /// Writes the compiled word condition into the given CondLogic using the same set of
        /// services. It changes the object passed in rather than returning a new one.
        /// </summary>
        private static void ApplyCondition(object condition, CondLogic condLogic, DataType dataType, IBuildContext context)
        {
            var services = context.Services;
            WordConditionCompiler.ApplyWordConditionData(condition, condLogic, dataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }

        /// <summary>
        /// A used indicator gets one item per configured status. An unused one gets exactly two
        /// hard-coded items, built from the tag and graph settings alone.
        /// </summary>
        private static StateItmOffsTab CreateStateItmOffsTab(IndicatorData indicator, ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, IBuildContext context, string readOnlyGraphicsID = null)
        {
            if (indicator.UseIndicator)
            {
                return StateBuilder(indicator, tagInfo, graphInfo, context, readOnlyGraphicsID);
            }

            return StateOffsBuilder4HardCode(tagInfo, graphInfo, context, 2, readOnlyGraphicsID);
        }

        /// <summary>
        /// Builds length items indexed from 0 and never sets _logic or _flshTm. Flag bit 4 marks a
        /// graph state matching the index. Text is looked up only for indices below the tag state
        /// count. Example: length 2 with one tag state gives item 0 its text, while item 1 keeps
        /// the default _txt.
        /// </summary>
        private static StateItmOffsTab StateOffsBuilder4HardCode(ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, IBuildContext context, int length, string readOnlyGraphicsID = null)
        {
            StateItmOffsTab stateItmOffsTab = new StateItmOffsTab();
            // Counted once, so the loop does not re-enumerate TagStateInfos for each index.
            int stateCount = tagInfo.TagStateInfos.Count();
            for (int i = 0; i < length; i++)
            {
                StateItm stateItm = new StateItm();

                if (GraphShadowExtensions.HasMatchingState(graphInfo, i))
                    stateItm._flag |= 4u;

                if (i < stateCount)
                    stateItm._txt = TagTextResolver.GetText(tagInfo, i, context, readOnlyGraphicsID);

                stateItm._shd = GraphShadowExtensions.ComputeShadow(graphInfo, i, context);

                stateItmOffsTab.References.Add(stateItm);
            }

            return stateItmOffsTab;
        }

        /// <summary>
        /// Display types other than RegisterMode and AutoLoopMode fall through and return an empty
        /// table without throwing.
        /// </summary>
        private static StateItmOffsTab StateBuilder(IndicatorData indicator, ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, IBuildContext context, string readOnlyGraphicsID)
        {
            var stateItmOffsTab = new StateItmOffsTab();
            var usage = indicator.Usage;
            switch (usage.DisplayType)
            {
                case IndicatorDisplayType.RegisterMode:
                    var ctrl = usage.RegisterControl;
                    switch (ctrl.ControlType)
                    {
                        case RegisterControlType.BitRegister:
                            // Each builder returns a lazy sequence, and AddRange enumerates it at
                            // once, so GIdAddress is read during this call.
                            stateItmOffsTab.References.AddRange(ctrl.Bit.CreateBitStateItms(graphInfo, tagInfo, context));
                            break;
                        case RegisterControlType.WordRegister:
                            stateItmOffsTab.References.AddRange(ctrl.Word.CreateWordStateItms(graphInfo, tagInfo, context));
                            break;
                        case RegisterControlType.MultiBitCombine:
                            stateItmOffsTab.References.AddRange(ctrl.Combined.CreateCombinedStateItms(graphInfo, tagInfo, context));
                            break;
                        case RegisterControlType.RecipeIndex:
                            var recipe = ctrl.RecipeSelectionInfo;
                            // The recipe is cloned and saved to a DTO, and new bit or word data
                            // objects are then built from it. This lets the existing bit and word
                            // item builders run unchanged.
                            var recipeDto = recipe.Clone().SaveTo();
                            // A Bit recipe is treated as a bit control using the bit
                            // status list. Every other data type becomes a word control with
                            // invalid-input handling.
                            if (recipe.DataType == DataType.Bit)
                            {
                                var bitDto = new IndicatorBitDto
                                {
                                    Address = recipeDto.Address,
                                    IsSameAsSwitchAddress = recipeDto.IsSameAsSwitchAddress,
                                    Statuses = recipeDto.BitStatusList,
                                    IsNegativeLogic = recipeDto.IsNegativeLogic
                                };
                                stateItmOffsTab.References.AddRange(new IndicatorBitData(bitDto).CreateBitStateItms(graphInfo, tagInfo, context));
                            }
                            else
                            {
                                var wordDto = new IndicatorWordDto
                                {
                                    Address = recipeDto.Address,
                                    IsSameAsSwitchAddress = recipeDto.IsSameAsSwitchAddress,
                                    Statuses = recipeDto.WordStatusList,
                                    InvalidInput = recipeDto.InvalidInput
                                };
                                stateItmOffsTab.References.AddRange(new IndicatorWordData(wordDto).CreateWordStateItms(graphInfo, tagInfo, context));
                            }

                            break;
                        default:
                            throw new InvalidEnumArgumentException();
                    }

                    break;
                case IndicatorDisplayType.AutoLoopMode:
                    // Auto-loop uses the hard-coded builder with StatusCount items, and unlike the
                    // register-mode branches it passes the graphics id on.
                    return StateOffsBuilder4HardCode(tagInfo, graphInfo, context, usage.AutoLoop.StatusCount, readOnlyGraphicsID);
            }

            return stateItmOffsTab;
        }

        /// <summary>
        /// Text maps to 1 and Picture to 2 in the low bits of the state flag. Any other value throws.
        /// </summary>
        private static uint GetBlinkFlag(BlinkType blinkType)
        {
            // The two nonzero values occupy the low bits of StateItm._flag, which shadow bit 4
            // does not overlap.
            switch (blinkType)
            {
                case BlinkType.None:
                    return 0u;
                case BlinkType.Text:
                    return 1u;
                case BlinkType.Picture:
                    return 2u;
                default:
                    throw new InvalidOperationException("闪烁类型异常:" + blinkType.ToString());
            }
        }

        /// <summary>
        /// Lazily yields one item per bit status, with no trailing item, unlike the word and
        /// combined builders. The background is the first graph state whose Index equals the status
        /// index. It is null when the graph is off or no index matches.
        /// </summary>
        private static IEnumerable<StateItm> CreateBitStateItms(this IndicatorBitData bit, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, IBuildContext context)
        {
            var count = bit.Statuses.Count;
            for (var i = 0; i < count; i++)
            {
                var background = graphInfo.UseGraph ? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i) : null;
                yield return CreateBitStateItm(
                    bit.Statuses[i],
                    bit.IsSameAsSwitchAddress && GIdAddress != null ? GIdAddress : bit.Address,
                    background,
                    tagInfo,
                    context,
                    i);
            }
        }

        /// <summary>
        /// The flag combines the blink bits with 4 for shadow effects, so Picture blink with
        /// shadows gives 2 | 4 = 6. Text uses the status index, and the blink rate goes through
        /// Convert.ToUInt32, which throws for a negative rate.
        /// </summary>
        private static StateItm CreateBitStateItm(BitStatusData bitStatus, INewAddress bitAddress, GraphStateModel background, ITagPropertyModel tagInfo, IBuildContext context, int index)
        {
            var stateItm = new StateItm();
            stateItm._flag |= GetBlinkFlag(bitStatus.BlinkType);
            if (background != null && background.UseShadowEffects)
            {
                stateItm._flag |= 4u;
            }

            stateItm._txt = TagTextResolver.GetText(tagInfo, index, context, null);
            stateItm._logic = CreateBitCondLogic(bitStatus, bitAddress, context);
            stateItm._flshTm = Convert.ToUInt32(bitStatus.BlinkRate);
            stateItm._shd = ShadowBuildHelpers2.BuildShadow(background, context);
            return stateItm;
        }

        /// <summary>
        /// 1280 equals 5 &lt;&lt; 8, which places this code in the same byte that
        /// CreateWordCondLogic uses for its bit-condition codes. _a holds 1 for negative logic and
        /// 0 otherwise, as a short.
        /// </summary>
        private static CondLogic CreateBitCondLogic(BitStatusData bitStatus, INewAddress bitAddress, IBuildContext context)
        {
            var condLogic = new CondLogic();
            condLogic._flag |= 1280u;
            condLogic._x = CreateVar(bitAddress, context);
            condLogic._a = VarFactory.ShortToVar(Convert.ToInt16(bitStatus.IsNegativeLogic ? 1 : 0));
            return condLogic;
        }

        /// <summary>
        /// Yields one item per word status, then one extra item that carries only text at index
        /// count. Three statuses therefore give four items, the last using tag text index 3.
        /// </summary>
        private static IEnumerable<StateItm> CreateWordStateItms(this IndicatorWordData word, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, IBuildContext context)
        {
            var count = word.Statuses.Count;
            for (var i = 0; i < count; i++)
            {
                var background = graphInfo.UseGraph ? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i) : null;
                yield return CreateWordStateItm(
                    word.Statuses[i],
                    word.IsSameAsSwitchAddress && GIdAddress != null ? GIdAddress : word.Address,
                    background,
                    tagInfo,
                    context,
                    i);
            }

            // The trailing item has no logic, flag, blink time or shadow.
            yield return new StateItm { _txt = TagTextResolver.GetText(tagInfo, count, context, null) };
        }

        /// <summary>
        /// Built the same way as a bit item, except that its condition comes from
        /// CreateWordCondLogic.
        /// </summary>
        private static StateItm CreateWordStateItm(WordStatusData wordStatus, INewAddress wordAddress, GraphStateModel background, ITagPropertyModel tagInfo, IBuildContext context, int index)
        {
            var stateItm = new StateItm();
            stateItm._flag |= GetBlinkFlag(wordStatus.BlinkType);
            if (background != null && background.UseShadowEffects)
            {
                stateItm._flag |= 4u;
            }

            stateItm._txt = TagTextResolver.GetText(tagInfo, index, context, null);
            stateItm._logic = CreateWordCondLogic(wordStatus, wordAddress, context);
            stateItm._flshTm = Convert.ToUInt32(wordStatus.BlinkRate);
            stateItm._shd = ShadowBuildHelpers2.BuildShadow(background, context);
            return stateItm;
        }

        /// <summary>
        /// _x is compiled from the word address in both branches. Both branches cast the address to
        /// AddressData, so any other INewAddress throws InvalidCastException.
        /// </summary>
        private static CondLogic CreateWordCondLogic(WordStatusData wordStatus, INewAddress wordAddress, IBuildContext context)
        {
            var condLogic = new CondLogic { _x = CreateVar(wordAddress, context) };
            switch (wordStatus.ConditionType)
            {
                case StateConditionType.Range:
                    // A range condition is compiled against the address's own data type.
                    ApplyCondition(wordStatus.WordCondition, condLogic, ((AddressData)wordAddress).DataType.Value, context);
                    break;
                case StateConditionType.Bit:
                    var bitCondition = wordStatus.BitCondition;
                    // A bit condition puts 7, or 8 for negative logic, into bits 8 and up: 7 << 8
                    // = 1792 and 8 << 8 = 2048. _a then holds the bit offset converted to the
                    // address's data type.
                    condLogic._flag |= (uint)((bitCondition.IsNegativeLogic ? 8 : 7) << 8);
                    condLogic._a = VarFactory.ObjectToVar(((AddressData)wordAddress).DataType.Value, bitCondition.BitOffset);
                    break;
                default:
                    // A condition type other than Range or Bit throws with its name in the
                    // message.
                    throw new InvalidOperationException("条件类型异常:" + wordStatus.ConditionType.ToString());
            }

            return condLogic;
        }

        /// <summary>
        /// Yields the same shape as the word builder, including the trailing text-only item. The
        /// combine data type and bit count are passed with every status so that each condition
        /// compiles against the combined value.
        /// </summary>
        private static IEnumerable<StateItm> CreateCombinedStateItms(this IndicatorCombinedData combined, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, IBuildContext context)
        {
            var count = combined.Statuses.Count;
            for (var i = 0; i < count; i++)
            {
                var background = graphInfo.UseGraph ? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i) : null;
                yield return CreateCombinedStateItm(
                    combined.Statuses[i],
                    combined.DataType,
                    combined.BitCount,
                    combined.IsSameAsSwitchAddress && GIdAddress != null ? GIdAddress : combined.Address,
                    background,
                    tagInfo,
                    context,
                    i);
            }

            yield return new StateItm { _txt = TagTextResolver.GetText(tagInfo, count, context, null) };
        }

        /// <summary>
        /// Built the same way as a word item, except that its condition comes from
        /// CreateCombinedCondLogic with the combine type and bit count.
        /// </summary>
        private static StateItm CreateCombinedStateItm(CombinedStatusData combinedStatus, MultiBitCombineDataType dataType, int bitCount, INewAddress address, GraphStateModel background, ITagPropertyModel tagInfo, IBuildContext context, int index)
        {
            var stateItm = new StateItm();
            stateItm._flag |= GetBlinkFlag(combinedStatus.BlinkType);
            if (background != null && background.UseShadowEffects)
            {
                stateItm._flag |= 4u;
            }

            stateItm._txt = TagTextResolver.GetText(tagInfo, index, context, null);
            stateItm._logic = CreateCombinedCondLogic(combinedStatus, address, dataType, bitCount, context);
            stateItm._flshTm = Convert.ToUInt32(combinedStatus.BlinkRate);
            stateItm._shd = ShadowBuildHelpers2.BuildShadow(background, context);
            return stateItm;
        }

        /// <summary>
        /// Unlike the other condition builders, _x comes from RegisterCompiler.CompileCombinedVar,
        /// which also takes the combine data type and bit count.
        /// </summary>
        private static CondLogic CreateCombinedCondLogic(CombinedStatusData combinedStatus, INewAddress address, MultiBitCombineDataType dataType, int bitCount, IBuildContext context)
        {
            var services = context.Services;
            var condLogic = new CondLogic
            {
                _x = RegisterCompiler.CompileCombinedVar(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), dataType, bitCount)
            };
            // Only the UnsignedNum combine type compares as Word. Every other combine type compares as
            // DWord.
            ApplyCondition(combinedStatus.Condition, condLogic, dataType == MultiBitCombineDataType.UnsignedNum ? DataType.Word : DataType.DWord, context);
            return condLogic;
        }

        #endregion
    }
}

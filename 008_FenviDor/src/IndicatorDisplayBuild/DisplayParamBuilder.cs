/*
 * Turns an indicator component's settings, its tag text and its graph settings into one DspPrm
 * record of display parameters for the HMI build. CreateDisplayParams and
 * CreateDisplayParamsCached each compute a flag word, a loop time, a graph id, a table of
 * per-state items and an optional notification variable. The state table comes from the
 * indicator's register-control mode (bit, word, combined or recipe) or from plain tag states.
 * Three public static fields are shared by all calls: an address set by one call is kept for later
 * calls that pass none, and graph ids are cached by key while UseCache is on.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using Csla;
using ICSharpCode.SharpDevelop;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using BuildContexts;
using VarConversion;
using DeviceHosting;
using ShadowBuildHelpers;
using SwitchShadowBuilding;
using TagTextCache;
using VariableFactories;
using WordConditionMapping;

#endregion using

namespace IndicatorDisplayBuild
{
	/// <summary>
	/// 指示灯显示参数
	/// </summary>
	internal static class DisplayParamBuilder
	{
		/// <summary>
		/// Graph ids keyed by the caller's key string. CreateDisplayParamsCached fills and reads it
		/// only while UseCache is true; entries stay until someone clears the dictionary.
		/// </summary>
		public static Dictionary<string, uint> RegisterOffsets = new Dictionary<string, uint>();
		/// <summary>
		/// When true, CreateDisplayParamsCached reuses a stored graph id per key instead of
		/// resolving it again.
		/// </summary>
		public static bool UseCache = false;
		/// <summary>
		/// Address used for any state marked IsSameAsSwitchAddress. It is overwritten only when a
		/// call passes a non-null addrData, so otherwise it keeps the value from an earlier call;
		/// an addrData that is not an AddressData sets it to null.
		/// </summary>
		private static object SwitchAddress;

		/// <summary>
		/// 基元共同
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="tag">标记</param>
		/// <param name="grp">画图</param>
		/// <param name="size">大小</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="addrData">地址</param>
		/// <returns></returns>
		public static DspPrm CreateDisplayParams(this object comp, object tag, object grp, Size size, object buildCtx, INewAddress addrData = null)
		{
			// A component with the indicator off, static tag text and no graph needs no
			// parameters, so null is returned. Callers must handle that.
			if (((IndicatorData)comp).UseIndicator == false && ((ITagPropertyModel)tag).TagTextSourceUsingType == TagTextSourceUsingType.Static && ((GraphPropertyModel)grp).UseGraph == false)
				return null;
			// A null addrData leaves the earlier switch address in place rather than clearing it.
			if (addrData != null)
				SwitchAddress = addrData as AddressData;
			// The initializer runs in order, so CalcFlag runs first and throws on an unknown
			// display or control type before any state items are built.
			return new DspPrm {
			_flag = CalcFlag(comp, tag), _loopTm = comp.ComputeLoopTime(),
			_gId = SwitchShadowExtensions.ResolveBuildId(grp, size, GetServices(buildCtx).GetHmiSettingsService()),
			_state = ToState(comp, tag, grp, buildCtx, null),
			_error = CommonToValue(comp, buildCtx),
			_scroll = (ScrollInf)TagTextHelper.GetScrollInfo(tag) };
		}
		/// <summary>
		/// 基元共同(图形编号缓存)
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="tag">标记</param>
		/// <param name="grp">画图</param>
		/// <param name="size">大小</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="key">键</param>
		/// <param name="addrData">地址</param>
		/// <returns></returns>
		public static DspPrm CreateDisplayParamsCached(this object comp, object tag, object grp, Size size, object buildCtx, object key, INewAddress addrData = null)
		{
			// Same null rule and switch-address handling as CreateDisplayParams.
			if (((IndicatorData)comp).UseIndicator == false && ((ITagPropertyModel)tag).TagTextSourceUsingType == TagTextSourceUsingType.Static && ((GraphPropertyModel)grp).UseGraph == false)
				return null;
			if (addrData != null)
				SwitchAddress = addrData as AddressData;
			DspPrm r = new DspPrm {
			_flag = CalcFlag(comp, tag), _loopTm = comp.ComputeLoopTime() };
			// With caching on, key must be a non-null string, because Dictionary.ContainsKey
			// throws on null. A hit returns the stored id even if grp or size differ from the
			// first call for that key.
			if (UseCache) {
				if (RegisterOffsets.ContainsKey((string)key)) {
					r._gId = RegisterOffsets[(string)key];
				} else {
					var id = SwitchShadowExtensions.ResolveBuildId(grp, size, GetServices(buildCtx).GetHmiSettingsService());
					r._gId = id;
					// The first resolution for a key is stored, so later calls with that key skip
					// ResolveBuildId.
					RegisterOffsets.Add((string)key, id);
				}
			} else {
				r._gId = SwitchShadowExtensions.ResolveBuildId(grp, size, GetServices(buildCtx).GetHmiSettingsService());
			}
			// The key is also passed as the static key for tag text lookups in the tag-state path.
			r._state = ToState(comp, tag, grp, buildCtx, (string)key);
			r._error = CommonToValue(comp, buildCtx);
			r._scroll = (ScrollInf)TagTextHelper.GetScrollInfo(tag);
			return r;
		}
		/// <summary>
		/// 指标用途
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="tag">标记</param>
		/// <returns></returns>
		static uint CalcFlag(this object comp, object tag)
		{
			// Collects bit flags from the indicator usage and from the tag animation. Example:
			// RegisterControl, Word control, Reject action and Notify on gives 1 | 512 | 2048 =
			// 2561.
			uint flag = 0u;
			var indicator = (IndicatorData)comp;
			if (indicator.UseIndicator) {
				var usage = (IndicatorUsageData)indicator.Usage;
				var rType = usage.DisplayType;
				// Exactly one of bits 1 and 2 is set when the indicator is on; any other display
				// type throws.
				if (rType == IndicatorDisplayType.RegisterControl)
					flag |= 1u;
				else if (rType == IndicatorDisplayType.AutoLoop)
					flag |= 2u;
				else
					throw new InvalidEnumArgumentException();
				if (usage.DisplayType == IndicatorDisplayType.RegisterControl) {
					var ctrlData = (IndicatorRegisterControlData)usage.RegisterControl;
					switch (ctrlData.ControlType) {
					// Bit control has no invalid-input settings, so it adds no further flags.
					case RegisterControlType.Bit:
						break;
					case RegisterControlType.Word:
						AddInvalidInputFlags(((IndicatorWordData)ctrlData.Word).InvalidInput, ref flag);
						break;
					case RegisterControlType.Combined:
						AddInvalidInputFlags(((IndicatorCombinedData)ctrlData.Combined).InvalidInput, ref flag);
						break;
					case RegisterControlType.RecipeSelection: {
						var recCtrl = (RecipeIndicatorData)ctrlData.RecipeSelectionInfo;
						// A recipe selection of bit type adds nothing, just like Bit control;
						// other recipe data types use their invalid-input settings.
						if (recCtrl.DataType != DataType.Bit)
							AddInvalidInputFlags(recCtrl.InvalidInput, ref flag);
						break;
					}
					default:
						throw new InvalidEnumArgumentException();
					}
				}
			}
			var tagInfo = (ITagPropertyModel)tag;
			// Bit 4096 is set only when the tag text comes from the library or is dynamic and its
			// graphics animation is in use. This runs even when the indicator is off.
			if ((tagInfo.TagTextSourceUsingType == TagTextSourceUsingType.Library || tagInfo.TagTextSourceUsingType == TagTextSourceUsingType.Dynamic) && ((IReadonlyGraphicsAnimation)tagInfo.GraphicsAnimation).IsUsedAnimation)
				flag |= 4096u;
			return flag;
		}
		/// <summary>
		/// 非法输入
		/// </summary>
		/// <param name="invalidInput">非法输入</param>
		/// <param name="flag">标志</param>
		static void AddInvalidInputFlags(object invalidInput, ref uint flag)
		{
			var input = (InvalidInputData)invalidInput;
			// Exactly one of 256 (None) or 512 (Reject) is set; any other action throws.
			switch (input.Actions) {
			case InvalidInputActions.None:
				flag |= 256u;
				break;
			case InvalidInputActions.Reject:
				flag |= 512u;
				break;
			default:
				throw new InvalidEnumArgumentException();
			}
			// Bit 2048 marks that notification is requested. CommonToValue builds the matching
			// notification variable from the same setting.
			if (input.Notify)
				flag |= 2048u;
		}
		/// <summary>
		/// 计算循环时间
		/// </summary>
		/// <param name="comp">组件</param>
		/// <returns></returns>
		public static uint ComputeLoopTime(this object comp)
		{
			// Returns 0 unless the indicator is on and in AutoLoop mode. In that mode the AutoLoop
			// frequency is converted with Convert.ToUInt32, which throws OverflowException for
			// values out of the uint range.
			uint loopTm = 0u;
			var indicator = (IndicatorData)comp;
			if (indicator.UseIndicator && ((IndicatorUsageData)indicator.Usage).DisplayType == IndicatorDisplayType.AutoLoop)
				loopTm = Convert.ToUInt32(((AutoLoopData)((IndicatorUsageData)indicator.Usage).AutoLoop).Frequency);
			return loopTm;
		}
		/// <summary>
		/// 非法输入通知地址
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="buildCtx">ctx</param>
		/// <returns></returns>
		static Var CommonToValue(this object comp, object buildCtx)
		{
			var indicator = (IndicatorData)comp;
			// Returns null, meaning no notification variable, whenever the indicator is off, not
			// in RegisterControl mode, uses Bit control, or has Notify off.
			if (indicator.UseIndicator == false)
				return null;
			var usage = (IndicatorUsageData)indicator.Usage;
			if (usage.DisplayType != IndicatorDisplayType.RegisterControl)
				return null;
			var ctrlData = (IndicatorRegisterControlData)usage.RegisterControl;
			InvalidInputData input;
			switch (ctrlData.ControlType) {
			case RegisterControlType.Bit:
				return null;
			case RegisterControlType.Word:
				input = (InvalidInputData)((IndicatorWordData)ctrlData.Word).InvalidInput;
				break;
			case RegisterControlType.Combined:
				input = (InvalidInputData)((IndicatorCombinedData)ctrlData.Combined).InvalidInput;
				break;
			// For recipe selection the recipe's own invalid-input data is used, whatever its data
			// type.
			case RegisterControlType.RecipeSelection:
				input = (InvalidInputData)((RecipeIndicatorData)ctrlData.RecipeSelectionInfo).InvalidInput;
				break;
			default:
				throw new InvalidEnumArgumentException();
			}
			if (input.Notify == false)
				return null;
			var services = GetServices(buildCtx);
			// The notification address becomes a build variable through the shared address
			// builder, using the same services and the same false argument as the bit and word
			// logic.
			return RegisterAddressBuilder.BuildVar(input.NotificationAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater(), false);
		}
		/// <summary>
		/// 状态
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="tag">标记</param>
		/// <param name="grp">画图</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="staticKey">键</param>
		/// <returns></returns>
		static StateItmOffsTab ToState(this object comp, object tag, object grp, object buildCtx, string staticKey = null)
		{
			// An active indicator takes its states from the indicator settings. Otherwise two
			// tag-text states are built.
			if (((IndicatorData)comp).UseIndicator)
				return IndicatorStates(comp, tag, grp, buildCtx, staticKey);
			return TagStates(tag, grp, buildCtx, 2, staticKey);
		}
		/// <summary>
		/// 标记文本状态
		/// </summary>
		/// <param name="tag">标记</param>
		/// <param name="grp">画图</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="cnt">计数</param>
		/// <param name="staticKey">键</param>
		/// <returns></returns>
		static StateItmOffsTab TagStates(object tag, object grp, object buildCtx, int cnt, string staticKey = null)
		{
			// Builds exactly cnt items, even if the tag has fewer or more states. Example: cnt 2
			// with one tag state gives item 0 with text and item 1 with no text; both still get a
			// shadow.
			StateItmOffsTab offsTab = new StateItmOffsTab();
			int stateCount = ((ITagPropertyModel)tag).TagStateInfos.ToArray<ITagStateModel>().Length;
			for (int i = 0; i < cnt; ++ i) {
				StateItm s = new StateItm();
				// Bit 4 is set when the graph has a state with this index.
				if (SwitchShadowExtensions.HasStateWithIndex(grp, i))
					s._flag |= 4u;
				if (i < stateCount)
					s._txt = TagTextHelper.GetText(tag, i, buildCtx, staticKey);
				s._shd = (TShadow)SwitchShadowExtensions.BuildShadow(grp, i, buildCtx);
				offsTab.References.Add(s);
			}
			return offsTab;
		}
		/// <summary>
		/// 指示灯状态
		/// </summary>
		/// <param name="comp">组件</param>
		/// <param name="tag">标记</param>
		/// <param name="grp">画图</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="staticKey">键</param>
		/// <returns></returns>
		static StateItmOffsTab IndicatorStates(object comp, object tag, object grp, object buildCtx, string staticKey)
		{
			StateItmOffsTab offsTab = new StateItmOffsTab();
			// Bit, Word and Combined controls read their data directly. Recipe selection is first
			// turned into an equivalent bit or word indicator so the same state builders can be
			// reused.
			var usage = (IndicatorUsageData)((IndicatorData)comp).Usage;
			var rType = usage.DisplayType;
			if (rType == IndicatorDisplayType.RegisterControl) {
				var ctrlData = (IndicatorRegisterControlData)usage.RegisterControl;
				switch (ctrlData.ControlType) {
				case RegisterControlType.Bit:
					offsTab.References.AddRange(BitStates((IndicatorBitData)ctrlData.Bit, (GraphPropertyModel)grp, (ITagPropertyModel)tag, (BuildContext)buildCtx));
					break;
				case RegisterControlType.Word:
					offsTab.References.AddRange(WordStates((IndicatorWordData)ctrlData.Word, (GraphPropertyModel)grp, (ITagPropertyModel)tag, (BuildContext)buildCtx));
					break;
				case RegisterControlType.Combined:
					offsTab.References.AddRange(CombinedStates((IndicatorCombinedData)ctrlData.Combined, (GraphPropertyModel)grp, (ITagPropertyModel)tag, (BuildContext)buildCtx));
					break;
				case RegisterControlType.RecipeSelection: {
					// The recipe data is cloned and saved to a DTO. Its fields are then copied
					// into a new bit or word DTO.
					var recipeDto = (RecipeIndicatorDto)((BusinessBase<RecipeIndicatorData>)ctrlData.RecipeSelectionInfo).Clone().SaveTo();
					if (((RecipeIndicatorData)ctrlData.RecipeSelectionInfo).DataType == DataType.Bit) {
						var bitDto = new IndicatorBitDto();
						bitDto.Address = (AddressDto)recipeDto.Address;
						bitDto.IsSameAsSwitchAddress = recipeDto.IsSameAsSwitchAddress;
						bitDto.Statuses = recipeDto.BitStatusList;
						bitDto.IsNegativeLogic = recipeDto.IsNegativeLogic;
						// The temporary bit indicator carries the recipe's address, same-as-switch
						// setting, bit status list and negative-logic setting.
						var bit = new IndicatorBitData(bitDto);
						offsTab.References.AddRange(BitStates(bit, (GraphPropertyModel)grp, (ITagPropertyModel)tag, (BuildContext)buildCtx));
					} else {
						var wordDto = new IndicatorWordDto();
						wordDto.Address = (AddressDto)recipeDto.Address;
						wordDto.IsSameAsSwitchAddress = recipeDto.IsSameAsSwitchAddress;
						wordDto.Statuses = recipeDto.WordStatusList;
						wordDto.InvalidInput = (InvalidInputDto)recipeDto.InvalidInput;
						// The temporary word indicator also carries the recipe's invalid-input
						// settings, so it behaves like a configured Word control.
						var word = new IndicatorWordData(wordDto);
						offsTab.References.AddRange(WordStates(word, (GraphPropertyModel)grp, (ITagPropertyModel)tag, (BuildContext)buildCtx));
					}
					break;
				}
				default:
					throw new InvalidEnumArgumentException();
				}
			} else if (rType == IndicatorDisplayType.AutoLoop) {
				// AutoLoop uses plain tag states, one per configured status count.
				return TagStates(tag, grp, buildCtx, ((AutoLoopData)usage.AutoLoop).StatusCount, staticKey);
			}
			// Reaching here with a display type other than RegisterControl or AutoLoop returns an
			// empty table.
			return offsTab;
		}
		/// <summary>
		/// 位状态项目
		/// </summary>
		/// <param name="bit">位</param>
		/// <param name="graphInfo">画图</param>
		/// <param name="tagInfo">标记</param>
		/// <param name="buildContext">ctx</param>
		/// <returns></returns>
		static IEnumerable<StateItm> BitStates(IndicatorBitData bit, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			// Lazy iterator that yields one item per bit status and no trailing item. It is
			// consumed by AddRange inside the same build call.
			int count = bit.Statuses.Count;
			for (int i = 0; i < count; i++) {
				GraphStateModel g = null;
				if (graphInfo.UseGraph)
					g = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i);
				// The shared switch address replaces the bit's own address only when the bit is
				// marked same-as-switch and an address has been recorded.
				yield return BitStateItem(bit.Statuses[i], bit.IsSameAsSwitchAddress && SwitchAddress != null ? SwitchAddress : bit.Address, g, tagInfo, buildContext, i);
			}
		}
		/// <summary>
		/// 位状态
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="address">地址</param>
		/// <param name="graph">画图</param>
		/// <param name="tag">标记</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="index">索引</param>
		/// <returns></returns>
		static StateItm BitStateItem(object status, object address, GraphStateModel graph, object tag, object buildCtx, int index)
		{
			var s = new StateItm();
			var bitStatus = (BitStatusData)status;
			// Blink type becomes bit 1 for Flash or bit 2 for Hide; None adds nothing, and any
			// other value throws.
			switch (bitStatus.BlinkType) {
			case BlinkType.None:
				break;
			case BlinkType.Flash:
				s._flag |= 1u;
				break;
			case BlinkType.Hide:
				s._flag |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + bitStatus.BlinkType.ToString());
			}
			if (graph != null && graph.UseShadowEffects)
				s._flag |= 4u;
			// Text is looked up by status index with no static key, unlike the tag-state path.
			s._txt = TagTextHelper.GetText(tag, index, buildCtx, null);
			s._logic = BitLogic(status, address, buildCtx);
			s._flshTm = Convert.ToUInt32(bitStatus.BlinkRate);
			s._shd = (TShadow)ShadowOffsetBuilder.CreateShadow(graph, buildCtx);
			return s;
		}
		/// <summary>
		/// 条件位状态逻辑
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="address">地址</param>
		/// <param name="buildCtx">ctx</param>
		/// <returns></returns>
		static CondLogic BitLogic(object status, object address, object buildCtx)
		{
			var logic = new CondLogic();
			// 1280 is 5 shifted left by 8. This places a value in the same byte that WordLogic
			// uses for bit conditions.
			logic._flag |= 1280u;
			var services = GetServices(buildCtx);
			logic._x = RegisterAddressBuilder.BuildVar(address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater(), false);
			// The compare value is 1 for negative logic and 0 otherwise, stored as a 16-bit
			// variable.
			logic._a = (Var)ValueConverter2.ToVarFromInt16(Convert.ToInt16(((BitStatusData)status).IsNegativeLogic ? 1 : 0));
			return logic;
		}
		/// <summary>
		/// 字状态项目
		/// </summary>
		/// <param name="word">字</param>
		/// <param name="graphInfo">画图</param>
		/// <param name="tagInfo">标记</param>
		/// <param name="buildContext">ctx</param>
		/// <returns></returns>
		static IEnumerable<StateItm> WordStates(IndicatorWordData word, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			int count = word.Statuses.Count;
			for (int i = 0; i < count; i++) {
				GraphStateModel g = null;
				if (graphInfo.UseGraph)
					g = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i);
				// Same address choice as for bit states.
				yield return WordStateItem(word.Statuses[i], word.IsSameAsSwitchAddress && SwitchAddress != null ? SwitchAddress : word.Address, g, tagInfo, buildContext, i);
			}
			// After the statuses, one more item is added with only the tag text at index count and
			// no logic. Example: 3 word statuses give 4 items.
			yield return new StateItm { _txt = TagTextHelper.GetText(tagInfo, count, buildContext, null) };
		}
		/// <summary>
		/// 字状态
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="address">地址</param>
		/// <param name="graph">画图</param>
		/// <param name="tag">标记</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="index">索引</param>
		/// <returns></returns>
		static StateItm WordStateItem(object status, object address, GraphStateModel graph, object tag, object buildCtx, int index)
		{
			var s = new StateItm();
			var wordStatus = (WordStatusData)status;
			switch (wordStatus.BlinkType) {
			case BlinkType.None:
				break;
			case BlinkType.Flash:
				s._flag |= 1u;
				break;
			case BlinkType.Hide:
				s._flag |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + wordStatus.BlinkType.ToString());
			}
			if (graph != null && graph.UseShadowEffects)
				s._flag |= 4u;
			s._txt = TagTextHelper.GetText(tag, index, buildCtx, null);
			s._logic = WordLogic(status, address, buildCtx);
			s._flshTm = Convert.ToUInt32(wordStatus.BlinkRate);
			s._shd = (TShadow)ShadowOffsetBuilder.CreateShadow(graph, buildCtx);
			return s;
		}
		/// <summary>
		/// 条件字状态逻辑
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="addr">地址</param>
		/// <param name="buildCtx">ctx</param>
		/// <returns></returns>
		static CondLogic WordLogic(object status, object addr, object buildCtx)
		{
			var wordStatus = (WordStatusData)status;
			var services = GetServices(buildCtx);
			// The watched variable is built first, so the condition mapper below can fill the rest
			// of the same logic object.
			var logic = new CondLogic {
			_x = RegisterAddressBuilder.BuildVar(addr, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater(), false) };
			var conditionType = wordStatus.ConditionType;
			if (conditionType == StateConditionType.BinaryCondition) {
				// A binary condition is mapped using the address's data type. The address must be
				// an AddressData whose DataType has a value, or the cast or .Value throws.
				WordConditionMapper.MapCondition(wordStatus.WordCondition, logic, ((AddressData)addr).DataType.Value, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater());
			} else if (conditionType == StateConditionType.BitCondition) {
				var bitCondition = (BitConditionData)wordStatus.BitCondition;
				// A bit condition puts 8 (negative) or 7 into bits 8 to 15. That gives 2048 or
				// 1792, and the bit offset becomes the operand.
				logic._flag |= (uint)((bitCondition.IsNegativeLogic ? 8 : 7) << 8);
				logic._a = (Var)ValueConverter2.ConvertToVar(((AddressData)addr).DataType.Value, bitCondition.BitOffset);
			} else {
				throw new InvalidOperationException("条件类型异常:" + wordStatus.ConditionType.ToString());
			}
			return logic;
		}
		/// <summary>
		/// 多位组合状态项目
		/// </summary>
		/// <param name="combined">组合</param>
		/// <param name="graphInfo">画图</param>
		/// <param name="tagInfo">标记</param>
		/// <param name="buildContext">ctx</param>
		/// <returns></returns>
		static IEnumerable<StateItm> CombinedStates(IndicatorCombinedData combined, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			int count = combined.Statuses.Count;
			for (int i = 0; i < count; i++) {
				GraphStateModel g = null;
				if (graphInfo.UseGraph)
					g = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i);
				// Each item also receives the combined data type and bit count, which shape the
				// multi-bit variable.
				yield return CombinedStateItem(combined.Statuses[i], combined.DataType, combined.BitCount, combined.IsSameAsSwitchAddress && SwitchAddress != null ? SwitchAddress : combined.Address, g, tagInfo, buildContext, i);
			}
			// As with word states, a trailing text-only item follows the statuses.
			yield return new StateItm { _txt = TagTextHelper.GetText(tagInfo, count, buildContext, null) };
		}
		/// <summary>
		/// 多位组合状态
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="dataType">数据类型</param>
		/// <param name="bitCount">位数</param>
		/// <param name="address">地址</param>
		/// <param name="graph">画图</param>
		/// <param name="tag">标记</param>
		/// <param name="buildCtx">ctx</param>
		/// <param name="index">索引</param>
		/// <returns></returns>
		static StateItm CombinedStateItem(object status, MultiBitCombineDataType dataType, int bitCount, object address, GraphStateModel graph, object tag, object buildCtx, int index)
		{
			var s = new StateItm();
			var combinedStatus = (CombinedStatusData)status;
			// Same blink-to-flag mapping as the bit and word items.
			switch (combinedStatus.BlinkType) {
			case BlinkType.None:
				break;
			case BlinkType.Flash:
				s._flag |= 1u;
				break;
			case BlinkType.Hide:
				s._flag |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + combinedStatus.BlinkType.ToString());
			}
			if (graph != null && graph.UseShadowEffects)
				s._flag |= 4u;
			s._txt = TagTextHelper.GetText(tag, index, buildCtx, null);
			s._logic = CombinedLogic(status, address, dataType, bitCount, buildCtx);
			s._flshTm = Convert.ToUInt32(combinedStatus.BlinkRate);
			s._shd = (TShadow)ShadowOffsetBuilder.CreateShadow(graph, buildCtx);
			return s;
		}
		/// <summary>
		/// 组合任务条件位状态逻辑
		/// </summary>
		/// <param name="status">状态</param>
		/// <param name="addressData">地址</param>
		/// <param name="dType">数据类型</param>
		/// <param name="bitCount">位数</param>
		/// <param name="buildCtx">ctx</param>
		/// <returns></returns>
		static CondLogic CombinedLogic(object status, object addressData, MultiBitCombineDataType dType, int bitCount, object buildCtx)
		{
			var services = GetServices(buildCtx);
			// The watched value is a multi-bit variable built from the address, data type and bit
			// count.
			var logic = new CondLogic {
			_x = (Var)RegisterAddressBuilder.BuildMultiBitVar(addressData, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater(), dType, bitCount) };
			// The condition is compared as Dword when the combined type is Dword; every other
			// combined type is compared as Long.
			WordConditionMapper.MapCondition(((CombinedStatusData)status).Condition, logic, dType == MultiBitCombineDataType.Dword ? DataType.Dword : DataType.Long, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetTagLengthService(), services.GetTagLibraryUpdater());
			return logic;
		}
		/// <summary>
		/// 编译服务
		/// </summary>
		/// <param name="buildCtx">ctx</param>
		/// <returns></returns>
		static StudioServiceContainer GetServices(object buildCtx)
		{
			// buildCtx must be a BuildContext whose Services is a StudioServiceContainer;
			// otherwise the cast throws InvalidCastException.
			return (StudioServiceContainer)((BuildContext)buildCtx).Services;
		}
	}
}

/*
 * Turns an indicator's settings, its tag text settings and its graph settings into an
 * IndicatorPartModel for a switch part. CreateIndicatorModel is the entry point: it stores the
 * optional writable switch address in a static field, packs option bits into a flags word, and
 * then builds one StatusModel per display state. The state list comes from one of three
 * register-control builders (bit, word, combined) or from the tag-state builder used for auto-loop
 * and no-indicator cases. Those builders are lazy iterators that read the static field, so they
 * must be enumerated after CreateIndicatorModel has set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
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
using GChwGrcUY8vmor8lCb;
using gLRqeSsWVvpZMrh8CvO;
using ICSharpCode.SharpDevelop;
using J0CAXcscsX3qafJ6VOB;
using lgRWMteko6f9avEwPvS;
using R8RJy7WtF5LFK13fZRC;
using Records.AddressValues;
using RegisterAddressing;
using SwitchGraphShadows;
using T4wd1bZXtIyQaQ2bGLv;
using UbhXpXWcEvDfUCcph3o;
using YED5XZ7xeotkxJIEdY;

namespace IndicatorBindings
{
	/// <summary>
	/// Every public method takes its inputs as object and casts them to the expected model types,
	/// so passing the wrong type throws InvalidCastException at the cast.
	/// </summary>
	internal static class IndicatorDataBuilder
	{
		/// <summary>
		/// Set on each CreateIndicatorModel call that gets past the early return, and read by the
		/// bit, word and combined builders when a register control is marked as using the same
		/// address as the switch. It is null when no writable address was given.
		/// </summary>
		private static AddressData switchAddress;

		/// <summary>
		/// Returns null when the indicator, the tag text and the graph are all unused. Otherwise
		/// returns a model whose flags, auto-loop value, graph id, state list, notification record
		/// and tag address are filled in that order.
		/// </summary>
		public static IndicatorPartModel CreateIndicatorModel(this object indicatorData, object tagInfo, object graphInfo, Size size, object buildContext, IWritableAddress writableAddress = null)
		{
			IndicatorData indicator = (IndicatorData)indicatorData;
			ITagPropertyModel tagProperty = (ITagPropertyModel)tagInfo;
			GraphPropertyModel graphProperty = (GraphPropertyModel)graphInfo;
			BuildContext context = (BuildContext)buildContext;

			// Returning here skips the assignment below, so switchAddress keeps its previous
			// value; it is not read again until a later call has reassigned it.
			if (!indicator.UseIndicator && tagProperty.TagTextSourceUsingType == TagTextSourceUsingType.None && !graphProperty.UseGraph)
			{
				return null;
			}

			// The field must hold this call's address before BuildIndicatorModel runs, because the
			// status iterators read it while AddRange enumerates them.
			switchAddress = writableAddress != null
				? new AddressData(AddressToNewAddressDto.AddressInfoToAddressDto((IAddress)writableAddress))
				: null;

			// GetIndicatorFlags runs in this initializer, before any state is built. An
			// unsupported display type therefore throws here, ahead of the state builders.
			IndicatorPartModel model = new IndicatorPartModel
			{
				myXHuvalm0 = GetIndicatorFlags(indicator, tagProperty),
				C4PHN7XMlD = GetAutoLoopFlags(indicator)
			};
			// The id is delivered through a callback that writes it onto the model, so OlQHLq0pFH
			// keeps its default when ApplyGraphBuildId never invokes it.
			SwitchGraphHelpers.ApplyGraphBuildId(graphProperty, size, context.Services.DJXRFA40mL, id => model.OlQHLq0pFH = id);
			model.dqmH1MKLlq = BuildIndicatorModel(indicator, tagProperty, graphProperty, context);
			model.YmkHOcooRl = BuildIndicatorDisplay(indicator, context);
			model.vqCHkq9iM6 = hE9V1feeqMuyAuq8Zka.AddressFactory.C1NqOaxBA0(tagProperty);
			return model;
		}

		/// <summary>
		/// Combines bits into one word with OR. Example: RegisterControl (1) with a word control
		/// whose invalid input is Hide (512) and Notify (2048), plus a tag with animation in use
		/// (4096), gives 6657.
		/// </summary>
		private static uint GetIndicatorFlags(IndicatorData indicator, ITagPropertyModel tagInfo)
		{
			uint flags = 0u;
			if (indicator.UseIndicator)
			{
				IndicatorUsageData usage = indicator.Usage;
				IndicatorDisplayType displayType = usage.DisplayType;
				// Only RegisterControl and AutoLoop are accepted while the indicator is in use;
				// any other display type throws.
				if (displayType == IndicatorDisplayType.RegisterControl)
				{
					flags |= 1u;
				}
				else if (displayType == IndicatorDisplayType.AutoLoop)
				{
					flags |= 2u;
				}
				else
				{
					throw new InvalidEnumArgumentException();
				}

				// Only word and combined controls carry invalid-input settings; a bit control adds
				// no bits here.
				if (usage.DisplayType == IndicatorDisplayType.RegisterControl)
				{
					IndicatorRegisterControlData registerControl = usage.RegisterControl;
					switch (registerControl.ControlType)
					{
					case RegisterControlType.Bit:
						break;
					case RegisterControlType.Word:
						ApplyInvalidInputFlags(registerControl.Word.InvalidInput, ref flags);
						break;
					case RegisterControlType.Combined:
						ApplyInvalidInputFlags(registerControl.Combined.InvalidInput, ref flags);
						break;
					default:
						throw new InvalidEnumArgumentException();
					}
				}
			}

			// The animation bit is considered only for the Tag and Comment text sources; None and
			// any other source leave it unset.
			if (tagInfo.TagTextSourceUsingType == TagTextSourceUsingType.Tag || tagInfo.TagTextSourceUsingType == TagTextSourceUsingType.Comment)
			{
				if (((IReadonlyGraphicsAnimation)tagInfo.GraphicsAnimation).IsUsedAnimation)
				{
					flags |= 4096u;
				}
			}
			return flags;
		}

		/// <summary>
		/// Exactly one action bit is added, 256 or 512, and an action outside those two throws. The
		/// notify bit 2048 is added separately.
		/// </summary>
		private static void ApplyInvalidInputFlags(InvalidInputData invalidInput, ref uint flags)
		{
			switch (invalidInput.Actions)
			{
			case InvalidInputActions.TransformColorByPartFillBlinkColor:
				flags |= 256u;
				break;
			case InvalidInputActions.Hide:
				flags |= 512u;
				break;
			default:
				throw new InvalidEnumArgumentException();
			}
			if (invalidInput.Notify)
			{
				flags |= 2048u;
			}
		}

		/// <summary>
		/// Returns 0 unless the indicator is used in AutoLoop mode. Convert.ToUInt32 throws
		/// OverflowException for a negative frequency.
		/// </summary>
		public static uint GetAutoLoopFlags(this object indicatorData)
		{
			IndicatorData indicator = (IndicatorData)indicatorData;
			if (!indicator.UseIndicator || indicator.Usage.DisplayType != IndicatorDisplayType.AutoLoop)
			{
				return 0u;
			}
			return Convert.ToUInt32(indicator.Usage.AutoLoop.Frequency);
		}

		/// <summary>
		/// Produces a record only for a word or combined register control whose invalid-input
		/// Notify is set; every other case, including a bit control, returns null.
		/// </summary>
		private static AddressValueRecord BuildIndicatorDisplay(IndicatorData indicator, BuildContext buildContext)
		{
			if (!indicator.UseIndicator)
			{
				return null;
			}
			IndicatorUsageData usage = indicator.Usage;
			if (usage.DisplayType != IndicatorDisplayType.RegisterControl)
			{
				return null;
			}
			IndicatorRegisterControlData registerControl = usage.RegisterControl;
			InvalidInputData invalidInput;
			switch (registerControl.ControlType)
			{
			case RegisterControlType.Bit:
				return null;
			case RegisterControlType.Word:
				invalidInput = registerControl.Word.InvalidInput;
				break;
			case RegisterControlType.Combined:
				invalidInput = registerControl.Combined.InvalidInput;
				break;
			default:
				throw new InvalidEnumArgumentException();
			}
			// Notify is checked only after the control type has been resolved, so an unknown
			// control type still throws even when notification would be off.
			if (!invalidInput.Notify)
			{
				return null;
			}
			ServiceContainer services = buildContext.Services;
			return (AddressValueRecord)RegisterMapper.AcjLLWXhp7(invalidInput.NotificationAddress, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD);
		}

		/// <summary>
		/// With the indicator off, exactly two states are built from the tag and graph settings
		/// alone.
		/// </summary>
		private static StatusListHolder BuildIndicatorModel(IndicatorData indicator, ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, BuildContext buildContext)
		{
			if (indicator.UseIndicator)
			{
				return BuildIndicatorStatusList(indicator, tagInfo, graphInfo, buildContext);
			}
			return BuildTagStatusList(tagInfo, graphInfo, buildContext, 2);
		}

		/// <summary>
		/// Builds statusCount states. Tag addresses are attached only to indexes that have a tag
		/// state. Example: statusCount 2 with one tag state gives index 0 a tag address and leaves
		/// index 1 without one.
		/// </summary>
		private static StatusListHolder BuildTagStatusList(ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, BuildContext buildContext, int statusCount)
		{
			StatusListHolder statusList = new StatusListHolder();
			// ToArray materialises the tag states once so the count is taken before the loop.
			int tagStateCount = tagInfo.TagStateInfos.ToArray().Length;
			for (int index = 0; index < statusCount; index++)
			{
				StatusModel status = new StatusModel();
				// Bit 4 marks a state whose graph has a shadow at the same index, matching the
				// shadow bit set by the register-control builders.
				if (SwitchGraphHelpers.HasShadowAtIndex(graphInfo, index))
				{
					status.w1DhFl1g7K |= 4u;
				}
				if (index < tagStateCount)
				{
					status.u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, index, buildContext);
				}
				status.Or3h5kDRQO = SwitchGraphHelpers.BuildShadowBrushInfo(graphInfo, index, buildContext);
				statusList.Cr5EBPehFq().Add(status);
			}
			return statusList;
		}

		/// <summary>
		/// AutoLoop takes its state count from the auto-loop settings rather than from the
		/// register-control status lists.
		/// </summary>
		private static StatusListHolder BuildIndicatorStatusList(IndicatorData indicator, ITagPropertyModel tagInfo, GraphPropertyModel graphInfo, BuildContext buildContext)
		{
			StatusListHolder statusList = new StatusListHolder();
			IndicatorUsageData usage = indicator.Usage;
			IndicatorDisplayType displayType = usage.DisplayType;
			if (displayType == IndicatorDisplayType.RegisterControl)
			{
				IndicatorRegisterControlData registerControl = usage.RegisterControl;
				switch (registerControl.ControlType)
				{
				case RegisterControlType.Bit:
					statusList.Cr5EBPehFq().AddRange(BuildBitStatuses(registerControl.Bit, graphInfo, tagInfo, buildContext));
					break;
				case RegisterControlType.Word:
					statusList.Cr5EBPehFq().AddRange(BuildWordStatuses(registerControl.Word, graphInfo, tagInfo, buildContext));
					break;
				case RegisterControlType.Combined:
					statusList.Cr5EBPehFq().AddRange(BuildCombinedStatuses(registerControl.Combined, graphInfo, tagInfo, buildContext));
					break;
				default:
					throw new InvalidEnumArgumentException();
				}
				return statusList;
			}
			if (displayType == IndicatorDisplayType.AutoLoop)
			{
				return BuildTagStatusList(tagInfo, graphInfo, buildContext, usage.AutoLoop.StatusCount);
			}
			return statusList;
		}

		/// <summary>
		/// Yields exactly one state per bit status, with no extra trailing state, unlike the word
		/// and combined builders.
		/// </summary>
		private static IEnumerable<StatusModel> BuildBitStatuses(IndicatorBitData bit, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			int count = bit.Statuses.Count;
			for (int index = 0; index < count; index++)
			{
				GraphStateModel graphState = null;
				if (graphInfo.UseGraph)
				{
					// Graph states are matched by their Index property, not by position in the
					// list, so a missing index yields null and that state gets no shadow bit.
					graphState = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == index);
				}
				// When the control reuses the switch address but none was supplied, the control's
				// own address is used instead.
				AddressData address = bit.IsSameAsSwitchAddress && switchAddress != null ? switchAddress : bit.Address;
				yield return CreateBitStatus(bit.Statuses[index], address, graphState, tagInfo, buildContext, index);
			}
		}

		/// <summary>
		/// Blink bits 1 and 2 are exclusive; an unknown blink type throws. Bit 4 is added
		/// independently for shadow effects.
		/// </summary>
		private static StatusModel CreateBitStatus(BitStatusData status, AddressData address, GraphStateModel graphState, ITagPropertyModel tagInfo, BuildContext buildContext, int index)
		{
			StatusModel result = new StatusModel();
			BlinkType blinkType = status.BlinkType;
			switch (blinkType)
			{
			case BlinkType.None:
				break;
			case BlinkType.OnOff:
				result.w1DhFl1g7K |= 1u;
				break;
			case BlinkType.OnOffByPartFillBlinkColor:
				result.w1DhFl1g7K |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + blinkType);
			}
			if (graphState != null && graphState.UseShadowEffects)
			{
				result.w1DhFl1g7K |= 4u;
			}
			result.u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, index, buildContext);
			result.rIPhi8cwHF = BuildBitStatusCondition(status, address, buildContext);
			// Convert.ToUInt32 throws OverflowException for a negative blink rate.
			result.iJ9hgQvSTT = Convert.ToUInt32(status.BlinkRate);
			result.Or3h5kDRQO = ValueFormatter.C4dkXxfS9P(graphState, buildContext);
			return result;
		}

		/// <summary>
		/// A bit status always uses the fixed condition bits 1280 (5 &lt;&lt; 8). The comparison
		/// value is 1 for negative logic and 0 otherwise, narrowed to Int16.
		/// </summary>
		private static WordItem BuildBitStatusCondition(BitStatusData status, AddressData address, BuildContext buildContext)
		{
			ServiceContainer services = buildContext.Services;
			WordItem condition = new WordItem();
			condition.YdrghiROdm |= 1280u;
			condition.KNYgp9j3sG = RegisterMapper.AcjLLWXhp7(address, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD);
			condition.IbhgnEq4tO = eELiZ6oHYryGmXrlQg.AddressFactory.WkTftlVIVJ(Convert.ToInt16(status.IsNegativeLogic ? 1 : 0));
			return condition;
		}

		/// <summary>
		/// Yields one state per word status and then one more state that carries only the tag
		/// address for the index just past the last status. Example: three statuses give four
		/// models, the last using tag index 3.
		/// </summary>
		private static IEnumerable<StatusModel> BuildWordStatuses(IndicatorWordData word, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			int count = word.Statuses.Count;
			for (int index = 0; index < count; index++)
			{
				GraphStateModel graphState = null;
				if (graphInfo.UseGraph)
				{
					graphState = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == index);
				}
				AddressData address = word.IsSameAsSwitchAddress && switchAddress != null ? switchAddress : word.Address;
				yield return CreateWordStatus(word.Statuses[index], address, graphState, tagInfo, buildContext, index);
			}
			// This trailing state has no condition, blink or shadow settings, only the tag
			// address.
			yield return new StatusModel
			{
				u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, count, buildContext)
			};
		}

		/// <summary>
		/// Same blink and shadow handling as CreateBitStatus; only the condition built differs.
		/// </summary>
		private static StatusModel CreateWordStatus(WordStatusData status, AddressData address, GraphStateModel graphState, ITagPropertyModel tagInfo, BuildContext buildContext, int index)
		{
			StatusModel result = new StatusModel();
			BlinkType blinkType = status.BlinkType;
			switch (blinkType)
			{
			case BlinkType.None:
				break;
			case BlinkType.OnOff:
				result.w1DhFl1g7K |= 1u;
				break;
			case BlinkType.OnOffByPartFillBlinkColor:
				result.w1DhFl1g7K |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + blinkType);
			}
			if (graphState != null && graphState.UseShadowEffects)
			{
				result.w1DhFl1g7K |= 4u;
			}
			result.u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, index, buildContext);
			result.rIPhi8cwHF = BuildWordStatusCondition(status, address, buildContext);
			result.iJ9hgQvSTT = Convert.ToUInt32(status.BlinkRate);
			result.Or3h5kDRQO = ValueFormatter.C4dkXxfS9P(graphState, buildContext);
			return result;
		}

		/// <summary>
		/// The address is mapped first; the condition type then decides how the comparison part is
		/// filled.
		/// </summary>
		private static WordItem BuildWordStatusCondition(WordStatusData status, AddressData address, BuildContext buildContext)
		{
			ServiceContainer services = buildContext.Services;
			WordItem condition = new WordItem
			{
				KNYgp9j3sG = RegisterMapper.AcjLLWXhp7(address, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD)
			};
			StateConditionType conditionType = status.ConditionType;
			if (conditionType == StateConditionType.Bit)
			{
				BitConditionData bitCondition = status.BitCondition;
				// Negative logic stores 8 << 8 = 2048, positive logic 7 << 8 = 1792. Both are
				// OR-ed into any bits already present.
				condition.YdrghiROdm |= (uint)((bitCondition.IsNegativeLogic ? 8 : 7) << 8);
				// address.DataType.Value throws InvalidOperationException when the address has no
				// data type, and the same holds for the word branch.
				condition.IbhgnEq4tO = eELiZ6oHYryGmXrlQg.AddressFactory.Fk8KKeBbqK(address.DataType.Value, bitCondition.BitOffset);
			}
			else if (conditionType == StateConditionType.Word)
			{
				// For a word condition the helper writes the comparison into the same condition
				// object, using the address's data type.
				DataWriter.IVtUNilIwC(status.WordCondition, condition, address.DataType.Value, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD);
			}
			else
			{
				throw new InvalidOperationException("条件类型异常:" + conditionType);
			}
			return condition;
		}

		/// <summary>
		/// Mirrors BuildWordStatuses, including the trailing tag-only state, but it passes the
		/// combined data type and bit count down to each state.
		/// </summary>
		private static IEnumerable<StatusModel> BuildCombinedStatuses(IndicatorCombinedData combined, GraphPropertyModel graphInfo, ITagPropertyModel tagInfo, BuildContext buildContext)
		{
			int count = combined.Statuses.Count;
			for (int index = 0; index < count; index++)
			{
				GraphStateModel graphState = null;
				if (graphInfo.UseGraph)
				{
					graphState = graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == index);
				}
				AddressData address = combined.IsSameAsSwitchAddress && switchAddress != null ? switchAddress : combined.Address;
				yield return CreateCombinedStatus(combined.Statuses[index], combined.DataType, combined.BitCount, address, graphState, tagInfo, buildContext, index);
			}
			yield return new StatusModel
			{
				u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, count, buildContext)
			};
		}

		/// <summary>
		/// Same blink and shadow handling as the bit and word builders; the condition is built from
		/// the combined data type and bit count.
		/// </summary>
		private static StatusModel CreateCombinedStatus(CombinedStatusData status, MultiBitCombineDataType dataType, int bitCount, AddressData address, GraphStateModel graphState, ITagPropertyModel tagInfo, BuildContext buildContext, int index)
		{
			StatusModel result = new StatusModel();
			BlinkType blinkType = status.BlinkType;
			switch (blinkType)
			{
			case BlinkType.None:
				break;
			case BlinkType.OnOff:
				result.w1DhFl1g7K |= 1u;
				break;
			case BlinkType.OnOffByPartFillBlinkColor:
				result.w1DhFl1g7K |= 2u;
				break;
			default:
				throw new InvalidOperationException("闪烁类型异常:" + blinkType);
			}
			if (graphState != null && graphState.UseShadowEffects)
			{
				result.w1DhFl1g7K |= 4u;
			}
			result.u3dhET7mBV = hE9V1feeqMuyAuq8Zka.AddressFactory.qCAqk3Hwio(tagInfo, index, buildContext);
			result.rIPhi8cwHF = BuildMultiBitStatus(status, address, dataType, bitCount, buildContext);
			result.iJ9hgQvSTT = Convert.ToUInt32(status.BlinkRate);
			result.Or3h5kDRQO = ValueFormatter.C4dkXxfS9P(graphState, buildContext);
			return result;
		}

		/// <summary>
		/// The address is mapped with the combined data type and bit count, using a different
		/// RegisterMapper call from the bit and word paths.
		/// </summary>
		private static WordItem BuildMultiBitStatus(CombinedStatusData status, AddressData address, MultiBitCombineDataType dataType, int bitCount, BuildContext buildContext)
		{
			ServiceContainer services = buildContext.Services;
			WordItem condition = new WordItem
			{
				KNYgp9j3sG = RegisterMapper.JHgL1liIah(address, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD, dataType, bitCount)
			};
			// The comparison width follows the combine type: Sum compares as DWord, and every
			// other type compares as LDWord.
			DataWriter.IVtUNilIwC(status.Condition, condition, (dataType == MultiBitCombineDataType.Sum) ? DataType.DWord : DataType.LDWord, services.sAURuWs56h, services.eOFRmme7yV, services.N44RLtleJ0, services.opYRp7svnD);
			return condition;
		}
	}
}

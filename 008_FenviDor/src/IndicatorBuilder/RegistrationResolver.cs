/*
 * Turns an indicator's configuration, together with its tag-text and graph settings, into a
 * BindingResult that holds register flags, an auto-loop frequency, per-state status items and an
 * optional notification address item. CreateIndicatorBinding is the entry point: it casts its
 * untyped arguments, stores the optional switch address in a static field, then calls the flag
 * builders and the binding resolvers in turn. The resolvers branch on display type (Register or
 * AutoLoop) and, for Register, on control type (Bit, Word or Combined). Each branch yields one
 * StatusItem per configured status, carrying blink, shadow, tag and graph data and a BitBinding
 * for its source. Address items are built through BindingFactory from four members of the host's
 * BuildServices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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

namespace IndicatorBuilder
{
	internal static class RegistrationResolver
	{
		/// <summary>
		/// Set by each CreateIndicatorBinding call and read by the Bit, Word and Combined status
		/// iterators when their sequences are enumerated, so resolving must happen after the
		/// assignment in the same call. Holds null when the caller passes no address or one that is
		/// not AddressData.
		/// </summary>
		private static AddressData newAddressData;

		/// <summary>
		/// The four object arguments are cast directly, so a wrong runtime type throws
		/// InvalidCastException. Returns null and builds nothing when the indicator, the tag text
		/// source and the graph are all unused.
		/// </summary>
		public static BindingResult CreateIndicatorBinding(
			this object indicator,
			object tagInfo,
			object graphInfo,
			System.Windows.Size size,
			object buildContext,
			INewAddress newAddress = null)
		{
			var indicatorData = (IndicatorData)indicator;
			var tagProperty = (ITagPropertyModel)tagInfo;
			var graphProperty = (GraphPropertyModel)graphInfo;
			var host = (ServiceHost)buildContext;

			if (!indicatorData.UseIndicator
			    && tagProperty.TagTextSourceUsingType == TagTextSourceUsingType.None
			    && !graphProperty.UseGraph)
				return null;

			// Must come before ResolveBinding, because the status iterators choose between this
			// field and their own address.
			newAddressData = newAddress as AddressData;

			BindingResult result = new BindingResult
			{
				MJ4eNUQPOL = indicatorData.GetRegisterFlags(tagProperty),
				LJreXFIoc1 = indicator.BuildAutoLoopFlags()
			};
			// The lambda captures result so that this call can assign NgNecXtths through the
			// callback.
			L6Fx3LnOdbgl3Rt1xtU.xteppXnA52tRIPKe91W.D8PpzafA0O(
				graphProperty,
				size,
				((BuildServices)host.Services).aO1UHQpxft,
				new Action<uint>(u => result.NgNecXtths = u));
			result.sq2eloEN4r = indicatorData.ResolveBinding(tagProperty, graphProperty, host);
			result.H9Dej2tekC = indicatorData.ResolveNotificationBinding(host);
			result.L2ve68Bd0k = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.r1foMPXY9f(tagProperty);
			return result;
		}

		/// <summary>
		/// Builds a bit mask: 1 for Register display and 2 for AutoLoop, plus invalid-input bits
		/// for Word and Combined controls and 4096 for tag animation. Example: Register display
		/// with a Word control whose invalid input is Blink with Notify gives 1 | 512 | 2048 =
		/// 2561. If the tag source is also Text with animation in use, 4096 is added, giving 6657.
		/// </summary>
		private static uint GetRegisterFlags(this IndicatorData indicator, ITagPropertyModel tagProperty)
		{
			uint flags = 0u;
			if (indicator.UseIndicator)
			{
				var usage = (IndicatorUsageData)indicator.Usage;
				var displayType = usage.DisplayType;
				if (displayType == IndicatorDisplayType.Register)
				{
					flags |= 1u;
					var registerControl = (IndicatorRegisterControlData)usage.RegisterControl;
					switch (registerControl.ControlType)
					{
						// A Bit control adds nothing beyond the 1 already set.
						case RegisterControlType.Bit:
							break;
						case RegisterControlType.Word:
							ApplyInvalidInputFlags(
								(InvalidInputData)((IndicatorWordData)registerControl.Word).InvalidInput, ref flags);
							break;
						case RegisterControlType.Combined:
							ApplyInvalidInputFlags(
								(InvalidInputData)((IndicatorCombinedData)registerControl.Combined).InvalidInput, ref flags);
							break;
						// Any other control type throws InvalidEnumArgumentException instead of
						// returning a partial mask, and the same holds for an unknown display type
						// below.
						default:
							throw new InvalidEnumArgumentException();
					}
				}
				else if (displayType == IndicatorDisplayType.AutoLoop)
				{
					flags |= 2u;
				}
				else
				{
					throw new InvalidEnumArgumentException();
				}
			}

			// Checked independently of UseIndicator, so the 4096 bit can appear in a mask that is
			// otherwise zero.
			var sourceUsingType = tagProperty.TagTextSourceUsingType;
			if (sourceUsingType == TagTextSourceUsingType.Tag || sourceUsingType == TagTextSourceUsingType.Text)
			{
				if (((IReadonlyGraphicsAnimation)tagProperty.GraphicsAnimation).IsUsedAnimation)
					flags |= 4096u;
			}

			return flags;
		}

		/// <summary>
		/// Adds exactly one of 256 for Set or 512 for Blink, and adds 2048 when Notify is on. Any
		/// other action throws before Notify is checked. The 2048 bit is set in the same Word and
		/// Combined cases in which ResolveNotificationBinding returns a non-null item.
		/// </summary>
		private static void ApplyInvalidInputFlags(InvalidInputData invalidInput, ref uint flags)
		{
			var actions = invalidInput.Actions;
			if (actions == InvalidInputActions.Set)
				flags |= 256u;
			else if (actions == InvalidInputActions.Blink)
				flags |= 512u;
			else
				throw new InvalidEnumArgumentException();

			if (invalidInput.Notify)
				flags |= 2048u;
		}

		/// <summary>
		/// Returns the AutoLoop frequency converted to uint. Returns 0 when the indicator is unused
		/// or uses Register display.
		/// </summary>
		public static uint BuildAutoLoopFlags(this object indicator)
		{
			uint flags = 0u;
			var indicatorData = (IndicatorData)indicator;
			if (indicatorData.UseIndicator)
			{
				var usage = (IndicatorUsageData)indicatorData.Usage;
				if (usage.DisplayType == IndicatorDisplayType.AutoLoop)
					flags = Convert.ToUInt32(((AutoLoopData)usage.AutoLoop).Frequency);
			}

			return flags;
		}

		/// <summary>
		/// Produces an address item for the invalid-input notification only for a used indicator
		/// with Register display, a Word or Combined control, and Notify on. Every other path
		/// returns null, and an unknown control type throws.
		/// </summary>
		private static AddressValueItem ResolveNotificationBinding(this IndicatorData indicator, ServiceHost host)
		{
			if (!indicator.UseIndicator)
				return null;

			var usage = (IndicatorUsageData)indicator.Usage;
			if (usage.DisplayType != IndicatorDisplayType.Register)
				return null;

			var registerControl = (IndicatorRegisterControlData)usage.RegisterControl;
			InvalidInputData invalidInput;
			switch (registerControl.ControlType)
			{
				case RegisterControlType.Bit:
					return null;
				case RegisterControlType.Word:
					invalidInput = (InvalidInputData)((IndicatorWordData)registerControl.Word).InvalidInput;
					break;
				case RegisterControlType.Combined:
					invalidInput = (InvalidInputData)((IndicatorCombinedData)registerControl.Combined).InvalidInput;
					break;
				default:
					throw new InvalidEnumArgumentException();
			}

			if (!invalidInput.Notify)
				return null;

			var services = (BuildServices)host.Services;
			// Uses the same BindingFactory call and the same four service members as the status
			// sources, applied here to NotificationAddress.
			return (AddressValueItem)BindingFactory.arll2yPlD2(
				invalidInput.NotificationAddress,
				services.YunUSBT4L6,
				services.Aw6UFXn5rc,
				services.d9fUihVc9o,
				services.rGZqbnLGYi);
		}

		/// <summary>
		/// When the indicator is off, the binding still carries two status items built from the tag
		/// and graph settings alone.
		/// </summary>
		private static SourceBinding ResolveBinding(
			this IndicatorData indicator,
			ITagPropertyModel tagProperty,
			GraphPropertyModel graphProperty,
			ServiceHost host)
		{
			if (indicator.UseIndicator)
				return indicator.ResolveIndicatorBinding(tagProperty, graphProperty, host);
			return CreateBitStatuses(tagProperty, graphProperty, host, 2);
		}

		/// <summary>
		/// Creates count items, each with index i. An item gets shadow bit 4 when the graph check
		/// for i passes, and gets a tag entry only while i is below the number of tag states. Every
		/// item gets a graph value. Example: count 2 with one tag state gives item 0 with tag data
		/// and item 1 without.
		/// </summary>
		private static SourceBinding CreateBitStatuses(
			ITagPropertyModel tagProperty,
			GraphPropertyModel graphProperty,
			ServiceHost host,
			int count)
		{
			var binding = new SourceBinding();
			// ToArray materialises TagStateInfos once, so that its length bounds the tag lookups.
			int stateCount = tagProperty.TagStateInfos.ToArray().Length;
			for (int i = 0; i < count; i++)
			{
				var item = new StatusItem();
				if (L6Fx3LnOdbgl3Rt1xtU.xteppXnA52tRIPKe91W.VHlV4Blj9L(graphProperty, i))
					item.LHviFfgJC4 |= 4u;
				if (i < stateCount)
					item.Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagProperty, i, host);
				item.ANFiYEEITK = L6Fx3LnOdbgl3Rt1xtU.xteppXnA52tRIPKe91W.vw0Vb6b9XD(graphProperty, i, host);
				binding.J4L1XutA6v().Add(item);
			}

			return binding;
		}

		/// <summary>
		/// Register display fills the binding from the control's status iterator. AutoLoop returns
		/// a new set of StatusCount default items. Any other display type returns an empty binding
		/// instead of throwing.
		/// </summary>
		private static SourceBinding ResolveIndicatorBinding(
			this IndicatorData indicator,
			ITagPropertyModel tagProperty,
			GraphPropertyModel graphProperty,
			ServiceHost host)
		{
			var binding = new SourceBinding();
			var usage = (IndicatorUsageData)indicator.Usage;
			var displayType = usage.DisplayType;
			if (displayType == IndicatorDisplayType.Register)
			{
				var registerControl = (IndicatorRegisterControlData)usage.RegisterControl;
				switch (registerControl.ControlType)
				{
					case RegisterControlType.Bit:
						// AddRange enumerates the lazy iterator here, while newAddressData still
						// holds this call's value.
						ICSharpCode.SharpDevelop.ExtensionMethods.AddRange(
							(ICollection<StatusItem>)binding.J4L1XutA6v(),
							CreateBitStatusItems((IndicatorBitData)registerControl.Bit, graphProperty, tagProperty, host));
						break;
					case RegisterControlType.Word:
						ICSharpCode.SharpDevelop.ExtensionMethods.AddRange(
							(ICollection<StatusItem>)binding.J4L1XutA6v(),
							CreateWordStatusItems((IndicatorWordData)registerControl.Word, graphProperty, tagProperty, host));
						break;
					case RegisterControlType.Combined:
						ICSharpCode.SharpDevelop.ExtensionMethods.AddRange(
							(ICollection<StatusItem>)binding.J4L1XutA6v(),
							CreateCombinedStatusItems((IndicatorCombinedData)registerControl.Combined, graphProperty, tagProperty, host));
						break;
					default:
						throw new InvalidEnumArgumentException();
				}
			}
			else if (displayType == IndicatorDisplayType.AutoLoop)
			{
				return CreateBitStatuses(tagProperty, graphProperty, host, ((AutoLoopData)usage.AutoLoop).StatusCount);
			}

			return binding;
		}

		/// <summary>
		/// Yields one item per bit status, in status order. The graph state is the one whose Index
		/// equals i, or null if graphs are off or none matches. The switch address replaces
		/// bit.Address only when IsSameAsSwitchAddress is set and newAddressData is non-null.
		/// </summary>
		private static IEnumerable<StatusItem> CreateBitStatusItems(
			IndicatorBitData bit,
			GraphPropertyModel graphInfo,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext)
		{
			int count = bit.Statuses.Count;
			for (int i = 0; i < count; i++)
			{
				GraphStateModel graphState = graphInfo.UseGraph
					? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i)
					: null;
				object address = bit.IsSameAsSwitchAddress && newAddressData != null
					? (object)newAddressData
					: bit.Address;
				yield return CreateBitStatusItem(bit.Statuses[i], address, graphState, tagInfo, buildContext, i);
			}
		}

		/// <summary>
		/// Combines blink flags, shadow bit 4, the tag entry at index, a bit source on the chosen
		/// address, the blink rate and a graph value. A null graphState skips the shadow bit and is
		/// passed on unchanged.
		/// </summary>
		private static StatusItem CreateBitStatusItem(
			BitStatusData status,
			object address,
			GraphStateModel graphState,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext,
			int index)
		{
			var item = new StatusItem();
			ApplyBlinkFlags(item, status.BlinkType);
			if (graphState != null && graphState.UseShadowEffects)
				item.LHviFfgJC4 |= 4u;
			item.Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagInfo, index, buildContext);
			item.thxiuS8uvb = CreateBitSource(status, address, buildContext);
			item.JWfikPn3Rg = Convert.ToUInt32(status.BlinkRate);
			item.ANFiYEEITK = vBE5TdnBsyFePbvaTHP.juWtR3nyxlGBVPW35le.qy5Vn5Oikh(graphState, buildContext);
			return item;
		}

		private static BitBinding CreateBitSource(BitStatusData status, object address, ServiceHost host)
		{
			var services = (BuildServices)host.Services;
			var binding = new BitBinding();
			// Sets 1280, which equals 5 << 8, in DbmFe5diG2; the bits from 8 upward are also what
			// the word bit-condition path fills.
			binding.DbmFe5diG2 |= 1280u;
			binding.C0xFuM8SE4 = BindingFactory.arll2yPlD2(
				address,
				services.YunUSBT4L6,
				services.Aw6UFXn5rc,
				services.d9fUihVc9o,
				services.rGZqbnLGYi);
			// Negative logic is passed as Int16 1, and positive logic as 0.
			binding.DfOFkxNAhK = SubDirectoryResolver.sNYMG3DN53(Convert.ToInt16(status.IsNegativeLogic ? 1 : 0));
			return binding;
		}

		/// <summary>
		/// Works like the bit iterator, but after the N statuses it yields one more item carrying
		/// only the tag entry at index N. So three statuses produce four items.
		/// </summary>
		private static IEnumerable<StatusItem> CreateWordStatusItems(
			IndicatorWordData word,
			GraphPropertyModel graphInfo,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext)
		{
			int count = word.Statuses.Count;
			for (int i = 0; i < count; i++)
			{
				GraphStateModel graphState = graphInfo.UseGraph
					? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i)
					: null;
				object address = word.IsSameAsSwitchAddress && newAddressData != null
					? (object)newAddressData
					: word.Address;
				yield return CreateWordStatusItem(word.Statuses[i], address, graphState, tagInfo, buildContext, i);
			}

			yield return new StatusItem
			{
				Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagInfo, count, buildContext)
			};
		}

		private static StatusItem CreateWordStatusItem(
			WordStatusData status,
			object address,
			GraphStateModel graphState,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext,
			int index)
		{
			var item = new StatusItem();
			ApplyBlinkFlags(item, status.BlinkType);
			if (graphState != null && graphState.UseShadowEffects)
				item.LHviFfgJC4 |= 4u;
			item.Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagInfo, index, buildContext);
			item.thxiuS8uvb = CreateWordConditionSource(status, address, buildContext);
			item.JWfikPn3Rg = Convert.ToUInt32(status.BlinkRate);
			item.ANFiYEEITK = vBE5TdnBsyFePbvaTHP.juWtR3nyxlGBVPW35le.qy5Vn5Oikh(graphState, buildContext);
			return item;
		}

		/// <summary>
		/// Builds the address item, then fills the comparison according to the condition type. A
		/// bit condition ORs 7 &lt;&lt; 8 = 1792 into DbmFe5diG2, or 8 &lt;&lt; 8 = 2048 for
		/// negative logic, and derives DfOFkxNAhK from the address data type and the bit offset. A
		/// word condition is passed to a helper together with the data type and services. The
		/// address is cast to AddressData to read its data type, so any other address object throws
		/// InvalidCastException.
		/// </summary>
		private static BitBinding CreateWordConditionSource(WordStatusData status, object address, ServiceHost host)
		{
			var services = (BuildServices)host.Services;
			var binding = new BitBinding
			{
				C0xFuM8SE4 = BindingFactory.arll2yPlD2(
					address,
					services.YunUSBT4L6,
					services.Aw6UFXn5rc,
					services.d9fUihVc9o,
					services.rGZqbnLGYi)
			};

			var conditionType = status.ConditionType;
			if (conditionType == StateConditionType.Bit)
			{
				var bitCondition = (BitConditionData)status.BitCondition;
				binding.DbmFe5diG2 |= (uint)((bitCondition.IsNegativeLogic ? 8 : 7) << 8);
				binding.DfOFkxNAhK = SubDirectoryResolver.mqYMgijdfk(
					((AddressData)address).DataType.Value,
					bitCondition.BitOffset);
			}
			else if (conditionType == StateConditionType.Word)
			{
				xmYiet8WsuGbewjiAss.PX5H9Z8nlkwvFXiFNV1.tFr0nokttQ(
					status.WordCondition,
					binding,
					((AddressData)address).DataType.Value,
					services.YunUSBT4L6,
					services.Aw6UFXn5rc,
					services.d9fUihVc9o,
					services.rGZqbnLGYi);
			}
			else
			{
				// Any other condition type throws, with a message naming it.
				throw new InvalidOperationException("条件类型异常:" + status.ConditionType.ToString());
			}

			return binding;
		}

		/// <summary>
		/// Follows the same pattern as the word iterator, including the trailing tag-only item, but
		/// each status also receives the combined data type and bit count.
		/// </summary>
		private static IEnumerable<StatusItem> CreateCombinedStatusItems(
			IndicatorCombinedData combined,
			GraphPropertyModel graphInfo,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext)
		{
			int count = combined.Statuses.Count;
			for (int i = 0; i < count; i++)
			{
				GraphStateModel graphState = graphInfo.UseGraph
					? graphInfo.GraphStateInfos.FirstOrDefault(t => t.Index == i)
					: null;
				object address = combined.IsSameAsSwitchAddress && newAddressData != null
					? (object)newAddressData
					: combined.Address;
				yield return CreateCombinedStatusItem(
					combined.Statuses[i],
					combined.DataType,
					combined.BitCount,
					address,
					graphState,
					tagInfo,
					buildContext,
					i);
			}

			yield return new StatusItem
			{
				Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagInfo, count, buildContext)
			};
		}

		private static StatusItem CreateCombinedStatusItem(
			CombinedStatusData status,
			MultiBitCombineDataType dataType,
			int bitCount,
			object address,
			GraphStateModel graphState,
			ITagPropertyModel tagInfo,
			ServiceHost buildContext,
			int index)
		{
			var item = new StatusItem();
			ApplyBlinkFlags(item, status.BlinkType);
			if (graphState != null && graphState.UseShadowEffects)
				item.LHviFfgJC4 |= 4u;
			item.Xuqie474Bo = wH74nOvOkR9xVyj8MKI.NmGAVTvABWr5mwPfIZG.YSsoT7eK19(tagInfo, index, buildContext);
			item.thxiuS8uvb = CreateMultiBitStatus(status, address, dataType, bitCount, buildContext);
			item.JWfikPn3Rg = Convert.ToUInt32(status.BlinkRate);
			item.ANFiYEEITK = vBE5TdnBsyFePbvaTHP.juWtR3nyxlGBVPW35le.qy5Vn5Oikh(graphState, buildContext);
			return item;
		}

		/// <summary>
		/// Uses the factory overload that takes the data type and bit count. It then hands the
		/// condition to the same helper used by CreateWordConditionSource, passing UInt16 for Bit16
		/// and UInt32 for every other data type.
		/// </summary>
		private static BitBinding CreateMultiBitStatus(
			CombinedStatusData status,
			object address,
			MultiBitCombineDataType dataType,
			int bitCount,
			ServiceHost host)
		{
			var services = (BuildServices)host.Services;
			var binding = new BitBinding
			{
				C0xFuM8SE4 = BindingFactory.prkldX36n0(
					address,
					services.YunUSBT4L6,
					services.Aw6UFXn5rc,
					services.d9fUihVc9o,
					services.rGZqbnLGYi,
					dataType,
					bitCount)
			};
			xmYiet8WsuGbewjiAss.PX5H9Z8nlkwvFXiFNV1.tFr0nokttQ(
				status.Condition,
				binding,
				dataType == MultiBitCombineDataType.Bit16 ? DataType.UInt16 : DataType.UInt32,
				services.YunUSBT4L6,
				services.Aw6UFXn5rc,
				services.d9fUihVc9o,
				services.rGZqbnLGYi);
			return binding;
		}

		/// <summary>
		/// Blink sets value 1 and Flash sets value 2 in LHviFfgJC4, leaving the shadow value 4
		/// untouched. None adds nothing, and any other value throws InvalidOperationException.
		/// </summary>
		private static void ApplyBlinkFlags(StatusItem item, BlinkType blinkType)
		{
			switch (blinkType)
			{
				case BlinkType.None:
					break;
				case BlinkType.Blink:
					item.LHviFfgJC4 |= 1u;
					break;
				case BlinkType.Flash:
					item.LHviFfgJC4 |= 2u;
					break;
				default:
					throw new InvalidOperationException("闪烁类型异常:" + blinkType.ToString());
			}
		}
	}
}

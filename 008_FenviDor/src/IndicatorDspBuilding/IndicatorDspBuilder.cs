/*
 * Builds the display parameter block for an indicator part from its indicator, tag-text and graph
 * property models. BuildDspPrm returns null when none of the three features is enabled. Otherwise
 * it fills a flag word, a loop time, a graph build id, a per-state table, an optional
 * invalid-input notification variable and scroll info. The state table is built one of two ways.
 * With UseIndicator set, states come from the register state collections with tag text written
 * over each item; without it, each state is built from its tag text and graph shadow. Each
 * argument arrives as object and is cast to its concrete model, so passing the wrong type throws
 * InvalidCastException.
 */
namespace IndicatorDspBuilding
{
	using System; using System.Linq; using System.Windows; using AddressCompiler; using BuildContexts; using BuildServices; using FenviDor.Build.Common.Structs; using FenviDor.Hmi.Components.Parts.Indicator; using FenviDor.Hmi.Components.Parts.SwitchPart; using FenviDor.Hmi.Models.Components.Parts.SwitchPart; using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty; using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty; using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty; using SwitchGraphShadow; using SwitchStateBuilding; using TagTextCache; using AddressModel = FenviDor.Hmi.Models.Address.AddressModel;
	using Size = System.Windows.Size;
	internal static class IndicatorDspBuilder
	{
		/// <summary>
		/// The context must be an IBuildContext. viewTriggerAddressModel is only passed on to the
		/// switch-driven state path, where it replaces the indicator's own address when
		/// IsSameAsSwitchAddress is set. For example, with UseIndicator false,
		/// TagTextSourceUsingType None and UseGraph false, the method returns null before any
		/// service is touched.
		/// </summary>
		public static DspPrm BuildDspPrm(this object self, object tagProperty, object graphProperty, Size size, object context, AddressModel viewTriggerAddressModel = null)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)self;
			TagPropertyModel tag = (TagPropertyModel)tagProperty;
			GraphPropertyModel graph = (GraphPropertyModel)graphProperty;
			if (!indicator.UseIndicator && tag.TagTextSourceUsingType == TagTextSourceUsingType.None && !graph.UseGraph)
			{
				return null;
			}
			HmiServiceContainer services = ((IBuildContext)context).Services;
			return new DspPrm
			{
				_flag = ComputeIndicatorFlags(self, tagProperty),
				_loopTm = ComputeLoopTime(self),
				_gId = GraphShadowExtensions.ResolveBuildId(graph, size, services.MacroManager()),
				_state = BuildStateOffsets(self, tagProperty, graphProperty, context, viewTriggerAddressModel),
				_error = BuildErrorVar(self, context),
				_scroll = TagTextResolver.GetScrollInfo(tagProperty)
			};
		}

		public static uint ComputeIndicatorFlags(this object self, object tagProperty)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)self;
			TagPropertyModel tag = (TagPropertyModel)tagProperty;
			// Bit layout: 1 RegisterMode, 2 AutoLoopMode, 256 keep the current state on invalid
			// input, 512 show the error state, 2048 report invalid input, 4096 animated label text.
			// For example, a Word indicator in RegisterMode that keeps the current state and
			// reports it gives 1|256|2048 = 2305.
			uint num = 0u;
			if (indicator.UseIndicator)
			{
				// While UseIndicator is on, any display type other than RegisterMode or
				// AutoLoopMode throws InvalidOperationException, so the flag word is never built
				// for it.
				IndicatorDisplayType indicatorDisplayType = indicator.DisplayType;
				if (indicatorDisplayType == IndicatorDisplayType.RegisterMode)
				{
					num |= 1u;
				}
				else if (indicatorDisplayType == IndicatorDisplayType.AutoLoopMode)
				{
					num |= 2u;
				}
				else
				{
					throw new InvalidOperationException("指示灯显示模式异常:" + indicator.DisplayType.ToString());
				}
				// The invalid-input bits apply only to RegisterMode on a non-Bit register. This is
				// the same condition BuildErrorVar checks before it builds a variable.
				if (indicator.DisplayType == IndicatorDisplayType.RegisterMode && indicator.RegisterControlType != RegisterControlType.BitRegister)
				{
					InvalidInputActions invalidInputActions = indicator.InvalidInputAction;
					if (invalidInputActions == InvalidInputActions.KeepCurrentState)
					{
						num |= 256u;
					}
					else if (invalidInputActions == InvalidInputActions.ShowErrorState)
					{
						num |= 512u;
					}
					else
					{
						throw new InvalidOperationException("指示灯非法输入类型异常:" + indicator.InvalidInputAction.ToString());
					}
					if (indicator.NotifyInvalidInput)
					{
						num |= 2048u;
					}
				}
			}
			// The animated-text bit depends only on the tag model and is set even when
			// UseIndicator is false.
			TagTextSourceUsingType tagTextSourceUsingType = tag.TagTextSourceUsingType;
			if ((tagTextSourceUsingType == TagTextSourceUsingType.Tag || tagTextSourceUsingType == TagTextSourceUsingType.TextLib) && tag.GraphicsAnimation.IsUsedAnimation)
			{
				num |= 4096u;
			}
			return num;
		}

		public static uint ComputeLoopTime(this object self)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)self;
			// A disabled indicator returns 0 here even if its DisplayType is still AutoLoopMode.
			if (indicator.UseIndicator && indicator.DisplayType == IndicatorDisplayType.AutoLoopMode)
			{
				// The loop time is taken from AutoLoopRate only in AutoLoopMode.
				// Convert.ToUInt32 throws on negative or too-large values.
				return Convert.ToUInt32(indicator.AutoLoopRate);
			}
			return 0u;
		}

		public static Var BuildErrorVar(this object self, object context)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)self;
			// Unlike the flags, this does not check UseIndicator. A disabled indicator that still
			// holds RegisterMode settings with notification turned on gets a variable.
			if (indicator.DisplayType != IndicatorDisplayType.RegisterMode || indicator.RegisterControlType == RegisterControlType.BitRegister || !indicator.NotifyInvalidInput)
			{
				return null;
			}
			HmiServiceContainer services = ((IBuildContext)context).Services;
			// The variable is compiled from InvalidInputNotificationAddress using the register,
			// project, label, tag-library and cache services taken from the build context.
			return RegisterCompiler.BuildAddressValue(indicator.InvalidInputNotificationAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
		}

		public static StateItmOffsTab BuildStateOffsets(this object self, object tagProperty, object graphProperty, object context, AddressModel viewTriggerAddressModel = null)
		{
			// This choice follows UseIndicator alone, while BuildDspPrm also proceeds when only
			// tag text or the graph is in use, so those cases take the tag-driven path.
			if (((IndicatorPropertyModel)self).UseIndicator)
			{
				return CalcStateCollectionUsingSwitch(self, tagProperty, graphProperty, (IBuildContext)context, viewTriggerAddressModel);
			}
			return CalcStateCollectionUsingTag(self, tagProperty, graphProperty, context);
		}

		/// <summary>
		/// Adds exactly one item per state, from 0 to StateCount - 1. Flag bit 4 marks a state the
		/// graph has a match for. Text is set only where TagStateInfos has an entry, and the shadow
		/// is always computed. For example, with StateCount 3 and two tag entries, the third item
		/// keeps its default text.
		/// </summary>
		private static StateItmOffsTab CalcStateCollectionUsingTag(object indicatorProperty, object tagProperty, object graphProperty, object context)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)indicatorProperty;
			TagPropertyModel tag = (TagPropertyModel)tagProperty;
			StateItmOffsTab stateItmOffsTab = new StateItmOffsTab();
			for (int i = 0; i < indicator.StateCount; i++)
			{
				StateItm stateItm = new StateItm();
				if (GraphShadowExtensions.HasMatchingState((GraphPropertyModel)graphProperty, i))
				{
					stateItm._flag |= 4u;
				}
				if (i < tag.TagStateInfos.Count)
				{
					stateItm._txt = TagTextResolver.GetText(tagProperty, i, context, null);
				}
				stateItm._shd = GraphShadowExtensions.ComputeShadow((GraphPropertyModel)graphProperty, i, (IBuildContext)context);
				stateItmOffsTab.References.Add(stateItm);
			}
			return stateItmOffsTab;
		}

		private static StateItmOffsTab CalcStateCollectionUsingSwitch(object indicatorProperty, object tagProperty, object graphProperty, IBuildContext context, AddressModel switchAddress)
		{
			IndicatorPropertyModel indicator = (IndicatorPropertyModel)indicatorProperty;
			GraphPropertyModel graph = (GraphPropertyModel)graphProperty;
			StateItmOffsTab stateItmOffsTab = new StateItmOffsTab();
			for (int i = 0; i < indicator.StateCount; i++)
			{
				// The graph state is null when the graph is off or when no entry has Index i. If
				// several entries share an index, FirstOrDefault takes the first one.
				GraphStateModel graphStateModel = graph.UseGraph ? graph.GraphStateInfos.FirstOrDefault(t => t.Index == i) : null;
				IndicatorDisplayType indicatorDisplayType = indicator.DisplayType;
				if (indicatorDisplayType == IndicatorDisplayType.AutoLoopMode)
				{
					// AutoLoopMode discards the switch-driven table and builds the whole table
					// from the tag texts instead. The return sits inside the loop, so it runs on
					// the first pass; with StateCount 0 the loop never runs and an empty table is
					// returned.
					return CalcStateCollectionUsingTag(indicatorProperty, tagProperty, graphProperty, context);
				}
				if (indicatorDisplayType != IndicatorDisplayType.RegisterMode)
				{
					// A display type that is neither RegisterMode nor AutoLoopMode adds nothing for this
					// state.
					continue;
				}
				// Each branch picks its own state collection and address. BitRegister adds one
				// item per state. WordRegister and MultiBitCombine also add one extra text-only
				// item on the last pass, with text from index StateCount. For example, StateCount
				// 2 gives items for states 0 and 1 plus a third item with the text for index 2.
				switch (indicator.RegisterControlType)
				{
				case RegisterControlType.BitRegister:
					stateItmOffsTab.References.Add(SwitchStateBuilder.BuildStateItem(indicator.BitStateCollection[i], indicator.IsSameAsSwitchAddress ? switchAddress : indicator.BitAddress, graphStateModel, context));
					break;
				case RegisterControlType.WordRegister:
					stateItmOffsTab.References.Add(SwitchStateBuilder.BuildStateItem(indicator.WordStateCollection[i], indicator.IsSameAsSwitchAddress ? switchAddress : indicator.WordAddress, graphStateModel, context));
					if (i + 1 == indicator.StateCount)
					{
						stateItmOffsTab.References.Add(new StateItm
						{
							_txt = TagTextResolver.GetText(tagProperty, i + 1, context, null)
						});
					}
					break;
				case RegisterControlType.MultiBitCombine:
					stateItmOffsTab.References.Add(SwitchStateBuilder.BuildStateItem(indicator.MultiStateCollection[i], indicator.IsSameAsSwitchAddress ? switchAddress : indicator.MultiCombineAddress, graphStateModel, context));
					if (i + 1 == indicator.StateCount)
					{
						stateItmOffsTab.References.Add(new StateItm
						{
							_txt = TagTextResolver.GetText(tagProperty, i + 1, context, null)
						});
					}
					break;
				}
				// Each pass adds its state item before this line, so index i refers to the item
				// just built. The extra trailing item sits at i + 1 and is not touched here.
				// Whatever text BuildStateItem set is replaced by the tag text for state i.
				stateItmOffsTab.References[i]._txt = TagTextResolver.GetText(tagProperty, i, context, null);
			}
			return stateItmOffsTab;
		}
	}
}

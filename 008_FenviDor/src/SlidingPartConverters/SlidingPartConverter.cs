/*
 * Converts a sliding-part model and its build context into a SlidingPartData record.
 * ConvertSlidingPart is the public entry. It casts the model to SlidingModel and the context to
 * Options.BuildContext, then packs the direction and option flags into a uint through
 * BuildStateBits and sizes the track and slider from their graph properties. It resolves the
 * addresses, limits, control settings and condition against the four addresses held in the
 * context's BuildServices, and chooses a scale layout by direction. Images are registered through
 * GraphImageRegistry with callbacks on a ConversionState that write the ids they receive into the
 * result, and any failure during conversion is rethrown as a ComponentLocationError.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto;

namespace SlidingPartConverters
{
	internal static class SlidingPartConverter
	{
		/// <summary>
		/// Holds the result under construction so the image-registration callbacks can write into
		/// it. result must be set before either callback runs, and result.ImageIds must be an int[]
		/// with at least two slots.
		/// </summary>
		private sealed class ConversionState
		{
			public SlidingPartData result;

			/// <summary>
			/// Callback for the background graph: stores the id passed in by GraphImageRegistry in
			/// ImageIds slot 0, cast from uint to int.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SetFirstElement(uint u)
			{
				((int[])result.ImageIds)[0] = (int)u;
			}

			/// <summary>
			/// Callback for the slider graph: stores its id in ImageIds slot 1, the same way slot 0
			/// is filled.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SetSecondElement(uint u)
			{
				((int[])result.ImageIds)[1] = (int)u;
			}
		}

		/// <summary>
		/// a must be a SlidingModel, b an Options.BuildContext whose Services is a BuildServices,
		/// and c is the offset applied to the display position. Each field of the returned
		/// SlidingPartData is filled once, and all of the work runs inside one try block.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static SlidingPartData ConvertSlidingPart(this object a, object b, Vector c)
		{
			// Computed once and used twice: stored as SliderSize and given as the size when the
			// slider image is registered.
			GraphSizeStruct f = default(GraphSizeStruct);
			try
			{
				// The state and its result must exist before the RegisterGraph calls below,
				// because their callbacks write into e.result.
				ConversionState e = new ConversionState();
				e.result = new SlidingPartData();

				// GetSliderSize boxes the struct through BoxGraphSize, and this cast unboxes it
				// again; without a slider graph the value is the default, all zero.
				f = (GraphSizeStruct)BoxGraphSize(a);
				e.result.Flags = GetDirectionBits(a);
				// Bounds is the display-settings position shifted by c through
				// ArcPositionService.Offset.
				e.result.Bounds = ApplyVectorOffset(GetConditionPosition(GetDisplaySettings(a)), c);
				e.result.SliderSize = f;
				// TrackLength is 0 without a background graph; otherwise it is the background
				// width for Left/Right or its height for Up/Down.
				e.result.TrackLength = GetDirectionIndexBoxed(a);

				object genera = GetSlidingGenera(a);
				// The services and their four addresses are read once here and passed to every
				// resolver below in the same order.
				object services = GetServices(b);
				object primaryAddress = GetPrimaryAddress(services);
				object secondaryAddress = GetSecondaryAddress(services);
				object tertiaryAddress = GetTertiaryAddress(services);
				object quaternaryAddress = GetQuaternaryAddress(services);

				// Float read addresses send Scale through RoundToInt. Other types truncate toward
				// zero, so a Scale of 2.7 gives 2 and -2.7 gives -2.
				e.result.Scale = GetAddressDataType(GetReadAddress(genera)) == FenviDor.Hmi.DataType.Float ? RoundToInt(GetScale(genera)) : (int)GetScale(genera);
				// Step is 0 whenever UseStep is off. Otherwise it is truncated: 0.5 gives 0 and
				// 3.9 gives 3.
				e.result.Step = (int)(GetUseStep(genera) ? GetStep(genera) : 0d);

				if (GetUseGraph(GetBackgroundGraph(a)))
				{
					// The background image is registered at the size of the display position, not
					// at the graph's own width and height; its id arrives through SetFirstElement.
					GraphImageRegistry.RegisterGraph(GetBackgroundGraph(a), GetGraphicSize(GetConditionPosition(GetDisplaySettings(a))), GetSourceKey(services), new Action<uint>(e.SetFirstElement));
				}
				else
				{
					((int[])e.result.ImageIds)[0] = 0;
				}

				if (GetUseGraph(GetSliderGraph(a)))
				{
					// The slider image is registered at f, whose width and height were already cut
					// to short, so a graph width of 40.9 is registered as 40.
					GraphImageRegistry.RegisterGraph(GetSliderGraph(a), new Size(){Height = f.Height, Width = f.Width}, GetSourceKey(services), new Action<uint>(e.SetSecondElement));
				}
				else
				{
					((int[])e.result.ImageIds)[1] = 0;
				}

				((object[])e.result.GraphItems)[0] = GetUseGraph(GetBackgroundGraph(a)) ? GetIndexedGraphItem(GetBackgroundGraph(a), 0, b) : new ShadowHolder();
				((object[])e.result.GraphItems)[1] = GetUseGraph(GetSliderGraph(a)) ? GetIndexedGraphItem(GetSliderGraph(a), 0, b) : new ShadowHolder();
				// ReadAddress is always resolved from the genera's read address.
				e.result.ReadAddress = CreateSlidingValue(GetReadAddress(genera), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				// Without UseDiffBetweenTwo the write address is resolved from the read address as
				// well, so reads and writes target the same address.
				e.result.WriteAddress = GetUseDiffBetweenTwo(genera) ? CreateSlidingValue(GetWriteAddress(genera), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress) : CreateSlidingValue(GetReadAddress(genera), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				// Minimum and Maximum both take the read address's data type, even when a separate
				// write address is in use.
				e.result.Minimum = CreateAddressValue(GetMinimum(genera), GetAddressDataType(GetReadAddress(genera)), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				e.result.Maximum = CreateAddressValue(GetMaximum(genera), GetAddressDataType(GetReadAddress(genera)), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				// ScaleLayout comes from BuildScaleLayout, which picks the orientation and last
				// argument from the sliding direction.
				e.result.ScaleLayout = GetDirectionalScale(a, b);

				// The four control-settings resolvers fill the enable value, the two
				// ControlSettings slots and the condition; only the condition is resolved against
				// the four addresses.
				e.result.ControlEnable = ResolveFirstSetting(GetControlSettings(a), b);
				((object[])e.result.ControlSettings)[0] = ResolveSecondSetting(GetControlSettings(a), b);
				((object[])e.result.ControlSettings)[1] = ResolveThirdSetting(GetControlSettings(a), b);
				e.result.ControlCondition = ResolveFourthSetting(GetControlSettings(a), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				e.result.ConditionValue = CreateConditionValue(GetConditionSettings(GetDisplaySettings(a)), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);

				// DynamicGraph is assigned only when enabled and otherwise keeps whatever
				// SlidingPartData holds by default; the same condition sets position 31 in Flags.
				if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
				{
					e.result.DynamicGraph = CreateDynamicValue(GetDynamicGraphInfo(a), primaryAddress, secondaryAddress, tertiaryAddress, quaternaryAddress);
				}

				return e.result;
			}
			catch (Exception)
			{
				// Any exception in the try, including a failed cast of a or b, is replaced by a
				// ComponentLocationError; the caught exception itself is not passed on.
				ComponentLocationError xe = new ComponentLocationError();
				// The error carries the component's location frame and the SlidingGenera tab, so
				// the failure can be placed on the part's general settings.
				SetLocationFrame(xe, GetLocationFrame2(a));
				SetTabLocationFrame(xe, FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingLocationTable.SlidingGenera);
				throw xe;
			}
		}

		/// <summary>
		/// Packs the sliding direction, conditional control options, scale display, real-time
		/// change and dynamic graph use into one uint, starting from 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint BuildStateBits(this object a)
		{
			uint b = 0u;
			// Left, Right, Up and Down write 0, 1, 2 and 3 through SetBits with the arguments 4
			// and 3; any other enum value throws with the value in the message.
			switch (GetSlidingDirection(GetSlidingGenera(a)))
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
				BitHelper.SetBits(ref b, 4, 3, 0);
				break;
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
				BitHelper.SetBits(ref b, 4, 3, 1);
				break;
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Up:
				BitHelper.SetBits(ref b, 4, 3, 2);
				break;
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Down:
				BitHelper.SetBits(ref b, 4, 3, 3);
				break;
			default:
				throw new InvalidOperationException("未知的方向类型:" + GetSlidingDirection(GetSlidingGenera(a)).ToString());
			}

			// The hide and dirty-mark options are read only when EnableType is Conditional and are
			// ignored for every other enable type.
			if (GetEnableType(GetControlSettings(a)) == FenviDor.Hmi.Components.Parts.ControlSettingsEnableType.Conditional)
			{
				if (GetIsHideWhenNotMatch(GetControlSettings(a)))
				{
					// Both options call SetBits with the same arguments 8 and 3; hide writes 2 and
					// dirty-mark writes 1, and the dirty-mark call runs second.
					BitHelper.SetBits(ref b, 8, 3, 2);
				}

				if (GetIsShowDirtyMark(GetControlSettings(a)))
				{
					BitHelper.SetBits(ref b, 8, 3, 1);
				}
			}

			// Positions 16, 17 and 31 are each set independently by one SetBitOn call, and only
			// when their option is on.
			if (GetDisplayScale(GetScalePropertyInfo(GetSlidingScale(a))))
			{
				BitHelper.SetBitOn(ref b, 16);
			}

			if (GetChangeInRealTime(GetSlidingGenera(a)))
			{
				BitHelper.SetBitOn(ref b, 17);
			}

			if (GetUseDynamicGraph(GetDynamicGraphInfo(a)))
			{
				BitHelper.SetBitOn(ref b, 31);
			}

			return b;
		}

		/// <summary>
		/// Maps the direction to a scale orientation and flag: Right gives Horizontal with false,
		/// Left gives Horizontal with true, Down gives Vertical with false and Up gives Vertical
		/// with true. Any other value throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static DirectionalLayout BuildScaleLayout(this object a, object b)
		{
			FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection c = GetSlidingDirection(GetSlidingGenera(a));
			switch (c)
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
				return ScaleLayoutBuilder.Build(GetScalePropertyInfo(GetSlidingScale(a)), b, FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal, false);
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
				return ScaleLayoutBuilder.Build(GetScalePropertyInfo(GetSlidingScale(a)), b, FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal, true);
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Down:
				return ScaleLayoutBuilder.Build(GetScalePropertyInfo(GetSlidingScale(a)), b, FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical, false);
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Up:
				return ScaleLayoutBuilder.Build(GetScalePropertyInfo(GetSlidingScale(a)), b, FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical, true);
			default:
				throw new InvalidOperationException("未知的方向类型:" + GetSlidingDirection(GetSlidingGenera(a)).ToString());
			}
		}

		/// <summary>
		/// Uses the background graph's extent along the sliding axis, cast from double to uint with
		/// the fraction dropped, so a width of 200.6 gives 200.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint GetTrackLength(this object a)
		{
			// Returning 0 before the direction switch means an unknown direction does not throw
			// when no background graph is used.
			if (!GetUseGraph(GetBackgroundGraph(a)))
			{
				return 0u;
			}

			switch (GetSlidingDirection(GetSlidingGenera(a)))
			{
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Left:
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Right:
				return (uint)GetGraphWidth(GetBackgroundGraph(a));
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Up:
			case FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection.Down:
				return (uint)GetGraphHeight(GetBackgroundGraph(a));
			default:
				throw new InvalidOperationException("未知的方向类型:" + GetSlidingDirection(GetSlidingGenera(a)).ToString());
			}
		}

		/// <summary>
		/// The slider graph's width and height are each cast from double to short; without a slider
		/// graph the result is the default, with both values zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static GraphSizeStruct GetSliderSize(this object a)
		{
			if (GetUseGraph(GetSliderGraph(a)))
			{
				return new GraphSizeStruct(){Width = (short)GetGraphWidth(GetSliderGraph(a)), Height = (short)GetGraphHeight(GetSliderGraph(a))};
			}

			return new GraphSizeStruct();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BoxGraphSize(object a)
		{
			return GetSliderSize(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetDirectionBits(object a)
		{
			return BuildStateBits(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDisplaySettings(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).DisplaySettings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConditionPosition(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ApplyVectorOffset(object a, Vector b)
		{
			return ArcPositionService.Offset(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetDirectionIndexBoxed(object a)
		{
			return GetTrackLength(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingGenera(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).SlidingGenera;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetReadAddress(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).ReadAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.DataType GetAddressDataType(object a)
		{
			return ((FenviDor.Hmi.Models.Address.AddressModel)a).DataType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetScale(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).Scale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int RoundToInt(double a)
		{
			return DiagnosticsLog.RoundToInt(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetUseStep(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).UseStep;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetStep(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).Step;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBackgroundGraph(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).BackgroundGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetUseGraph(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)a).UseGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Size GetGraphicSize(object a)
		{
			// Converts the position to a Size with GraphicsPositionExtensions.GetSize; the
			// background image is registered at that size.
			return FenviDor.GraphicsDesign.GraphicsPositionExtensions.GetSize((FenviDor.Hmi.Components.IReadonlyGraphicPosition)a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return ((Options.BuildContext)a).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceKey(object a)
		{
			return ((BuildServices)a).SourceKey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSliderGraph(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).SliderGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIndexedGraphItem(object a, int b, object c)
		{
			return GraphImageRegistry.GetGraphItem(a, b, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrimaryAddress(object a)
		{
			return ((BuildServices)a).PrimaryAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSecondaryAddress(object a)
		{
			return ((BuildServices)a).SecondaryAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTertiaryAddress(object a)
		{
			return ((BuildServices)a).TertiaryAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetQuaternaryAddress(object a)
		{
			return ((BuildServices)a).QuaternaryAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateSlidingValue(object a, object b, object c, object e, object f)
		{
			return AddressResolver.Resolve(a, b, c, e, f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetUseDiffBetweenTwo(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).UseDiffBetweenTwo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWriteAddress(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).WriteAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMinimum(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).Minimun;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateAddressValue(object a, FenviDor.Hmi.DataType b, object c, object e, object f, object g)
		{
			return InstructionFactory.CreateValue(a, b, c, e, f, g);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMaximum(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).Maximun;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDirectionalScale(object a, object b)
		{
			return BuildScaleLayout(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlSettings(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).ControlSettings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveFirstSetting(object a, object b)
		{
			return ControlSettingsResolver.ResolveFirstSetting(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveSecondSetting(object a, object b)
		{
			return ControlSettingsResolver.ResolveSecondSetting(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveThirdSetting(object a, object b)
		{
			return ControlSettingsResolver.ResolveThirdSetting(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveFourthSetting(object a, object b, object c, object e, object f)
		{
			return ControlSettingsResolver.ResolveFourthSetting(a, b, c, e, f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConditionSettings(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateConditionValue(object a, object b, object c, object e, object f)
		{
			return ImageResolver.Resolve(a, b, c, e, f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDynamicGraphInfo(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).DynamicGraphInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetUseDynamicGraph(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a).UseDynamicGraph;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDynamicValue(object a, object b, object c, object e, object f)
		{
			return DynamicGraphBuilding.DynamicGraphBuilder.BuildDynamicGraph(a, b, c, e, f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocationFrame2(object a)
		{
			return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLocationFrame(object a, object b)
		{
			((ComponentLocationError)a).SetLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTabLocationFrame(object a, object b)
		{
			((ComponentLocationError)a).SetTabLocationFrame((FenviDor.Locating.TabItemLocationFrame)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Shapes.SlidingSlidingDirection GetSlidingDirection(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).SlidingDirection;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.ControlSettingsEnableType GetEnableType(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)a).EnableType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsHideWhenNotMatch(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)a).IsHideWhenNotMatch;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsShowDirtyMark(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel)a).IsShowDirtyMark;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlidingScale(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel)a).SlidingScale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScalePropertyInfo(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingScaleModel)a).ScalePropertyInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetDisplayScale(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)a).DisplayScale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetChangeInRealTime(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera.SlidingGeneraModel)a).ChangeInRealTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetGraphWidth(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)a).GraphWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetGraphHeight(object a)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)a).GraphHeight;
		}
	}
}

/*
 * Converts a data block component model into a TCmpDatBlk build structure whose screen position is
 * shifted by a vector. CompileDataBlock casts the model and its normal-info section, then fills
 * each field from a helper. BuildChartPart supplies the chart part and GetDataFlags the direction
 * flags. Timing, trigger, clear variable, channel offset tables and the time and data scales come
 * from their own builders. Any exception raised while building is replaced by a
 * LocatedBuildException that points at the component and its normal-info tab.
 */
using Torvoto;
using System;
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Locating;
using BuildContexts;
using BuildErrors;
using ChartScaleBuilding;
using ConditionControlBuild;
using ConversionHelpers;
using DataBlockBindings;
using DeviceHosting;
using OffsetHelpers;
using OutputBuilding;
using RectHelpers;
using Vector = System.Windows.Vector;

namespace DataBlockCompiling
{
	static class DataBlockCompiler
	{
		/// <summary>
		/// 数据块控件存储生成数据块的结构体函数
		/// </summary>
		/// <param name="dataBlock">数据块模型</param>
		/// <param name="context">编译上下文</param>
		/// <param name="vector">位置偏移量</param>
		/// <returns>返回构造好的数据块的数据结构体</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TCmpDatBlk CompileDataBlock(
			this object dataBlock,
			object context,
			Vector vector)
		{
			// The original exception is not attached, so callers receive only the component's
			// location frame and the DataBlockNormalInfo tab frame. A failed cast or a failing
			// helper call surfaces the same way.
			try
			{
				DataBlockModel model = (DataBlockModel)dataBlock;
				DataBlockNormalModel normalInfo = (DataBlockNormalModel)model.DataBlockNormalInfo;

				return new TCmpDatBlk
				{
					_lst = (TCmpChart)BuildChartPart(dataBlock, context, vector),
					_datFlg = GetDataFlags(dataBlock),
					_time = TimeHelper.ConvertTime(normalInfo.ModeBoxInfo),
					_trig = (CondTrig)TimeHelper.GetCondTrigger(normalInfo.ModeBoxInfo, context),
					_clear = (Var)DataBlockBindingExtensions.GetClearControlVar(normalInfo, context),
					_chReg = (ChartChnRegOffsTab)OffsetAccessor.GetChannelRegOffsets(model.DataBlockChannelInfo, context),
					_chInf = (ChartChnPrmOffsTab)OffsetAccessor.GetChannelParamOffsets(model.DataBlockChannelInfo, context),
					_sclTime = (TimeScaleInf)ChartScaleBuilder.BuildTimeScale(model.DataBlockScaleInfo, context, normalInfo.Direction),
					_sclData = (DataScaleInf)ChartScaleBuilder.BuildDataScale(model.DataBlockScaleInfo, context, normalInfo.Direction)
				};
			}
			catch (Exception)
			{
				LocatedBuildException exception = new LocatedBuildException();
				// The location frame is read from the component model, so the error can be traced
				// to the component on screen.
				exception.SetLocationFrame((ComponentLocationFrame)((ComponentBaseModel)dataBlock).GetLocationFrame());
				exception.SetTabItemFrame((TabItemLocationFrame)DataBlockLocationTable.DataBlockNormalInfo);
				throw exception;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static uint GetDataFlags(object dataBlock)
		{
			// The flag starts at zero and only one case runs, so the result is exactly the mapped
			// value: LeftToRight gives 3, RightToLeft 10, TopToBottom 13 and BottomToTop 4.
			uint flag = 0;
			DataBlockNormalModel normalInfo = (DataBlockNormalModel)((DataBlockModel)dataBlock).DataBlockNormalInfo;
			switch (normalInfo.Direction)
			{
				case DataBlockDirectionType.LeftToRight:
					flag |= 3;
					break;
				case DataBlockDirectionType.RightToLeft:
					flag |= 10;
					break;
				case DataBlockDirectionType.TopToBottom:
					flag |= 13;
					break;
				case DataBlockDirectionType.BottomToTop:
					flag |= 4;
					break;
				// An unknown direction throws with its name in the message, and CompileDataBlock
				// turns this into a located build error.
				default:
					throw new InvalidOperationException("方向未定义:" + normalInfo.Direction.ToString());
			}

			return flag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TCmpChart BuildChartPart(this object dataBlock,
			object context,
			Vector vector)
		{
			DataBlockModel model = (DataBlockModel)dataBlock;
			DataBlockNormalModel normalInfo = (DataBlockNormalModel)model.DataBlockNormalInfo;
			DisplaySettingsWithConditionModel displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
			BuildContext buildContext = (BuildContext)context;
			StudioServiceContainer services = (StudioServiceContainer)buildContext.Services;

			TCmpChart result = new TCmpChart();

			// Each enabled option switches on one bit of _flag: scroll bar sets bit 4, delimit
			// screen bit 5 and stop control bit 18.
			if (normalInfo.IsScrollBar)
				BitHelper.SetBitOn(ref result._flag, 4);

			if (normalInfo.IsDelimitScreen)
				BitHelper.SetBitOn(ref result._flag, 5);

			if (normalInfo.IsStopControl)
				BitHelper.SetBitOn(ref result._flag, 18);

			result._rt = (Rect)LayoutExtensions.GetBoundsWithOffset(displaySettings.Position, vector);

			// With a scroll bar, its width is taken off the bottom edge. For example, bounds
			// ending at y 200 with a width of 16 end at 184, so the chart area excludes the bar.
			// Convert.ToInt16 throws if the width does not fit in a short.
			if (normalInfo.IsScrollBar)
				result._rt._y2 -= Convert.ToInt16(normalInfo.ScrollBarWidth);

			// The width is stored even when IsScrollBar is false.
			result._brwsWd = Convert.ToUInt32(normalInfo.ScrollBarWidth);
			result._nDsps = (uint)normalInfo.SamplesCount;
			result._bkgrd = (ChartBkGrdInf)ChartScaleBuilder.BuildChartBackground(model.DataBlockScaleInfo, context);
			result._vernier = (VernierInf)DataBlockBindingExtensions.BuildVernierInfo(normalInfo, context);
			result._zoom = (ZoomCtrl)DataBlockBindingExtensions.BuildZoomControl(normalInfo, context);

			// The display condition is built from the display settings plus five services taken
			// from the build context's service container.
			result._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(
				displaySettings.Settings,
				services.GetTempStore(),
				services.GetHmiProjectBuilder(),
				services.GetAddressLabelService(),
				services.GetTimer(),
				services.GetTagLibraryUpdater());

			result._pause = (Var)DataBlockBindingExtensions.GetStopControlVar(normalInfo, context);

			DisplaySettingsWithoutPositionData settings = (DisplaySettingsWithoutPositionData)displaySettings.Settings;
			// Output is added only when the settings allow output, OutputSettings is non-null and
			// UseOutput is set. In every other case the result returns without bit 30 and without
			// a built output.
			if (!settings.CanOutputSettings)
				return result;

			OutputSettingsData outputSettings = (OutputSettingsData)settings.OutputSettings;
			if (outputSettings == null || !outputSettings.UseOutput)
				return result;

			BitHelper.SetBitOn(ref result._flag, 30);
			result._output = OutputControlBuilder.BuildOutput(outputSettings, buildContext);

			return result;
		}
	}
}

/*
 * Converts an HMI data block model into the chart data block struct. ToChartDataBlock casts the
 * untyped object to the data block model. It fills the struct from CreateChart,
 * ResolveDirectionFlags and helper builders for timing, trigger, clear control, channel offset
 * tables and scales. An exception thrown anywhere in that conversion is replaced by a
 * LocationFrames error that points at the component and its normal-info tab.
 */
using System;
using System.Windows;
using FenviDor.Build.Common;
using App.TimeTriggers;
using BuildContexts;
using ChannelOffsetTables;
using ConditionControls;
using CursorZoomHelpers;
using GraphicsLayout;
using LocationState;
using OutputControlBuilder;
using ScaleRendering;

using Structs							= FenviDor.Build.Common.Structs;
using BitHelper							= Torvoto.BitHelper;
using HmiDataBlock					= FenviDor.Hmi.Models.Components.Parts.DataBlockPart.DataBlockModel;
using DataBlockDirectionType		= FenviDor.Hmi.Components.Parts.DataBlockPart.DataBlockDirectionType;
using DataBlockLocationTable		= FenviDor.Hmi.Models.Components.Parts.DataBlockPart.DataBlockLocationTable;
using ComponentBaseModel			= FenviDor.Hmi.Models.Components.ComponentBaseModel;

namespace DataBlockConversion
{
	internal static class DataBlockChartMapper
	{
		/// <summary>
		/// context must also be an IBuildContext, since the cursor and zoom helpers cast it. offset
		/// is passed through to CreateChart to shift the component bounds.
		/// </summary>
		public static Structs.TCmpDatBlk ToChartDataBlock (this object dataBlock, object context, System.Windows.Vector offset) {
			try {
				var model = (HmiDataBlock)dataBlock;
				var normalInfo = model.DataBlockNormalInfo;

				return new Structs.TCmpDatBlk {
					_lst = dataBlock.CreateChart (context, offset),
					_datFlg = dataBlock.ResolveDirectionFlags (),

					_time		= ModeBoxConverter.ToMilliseconds (normalInfo.ModeBoxInfo),
					_trig		= ModeBoxConverter.BuildCondTrig (normalInfo.ModeBoxInfo, context),
					_clear		= CursorZoomMapper.BuildClearControl (normalInfo, (IBuildContext)context),

					_chReg		= ChannelOffsetBuilder.BuildRegisterOffsetTable (model.DataBlockChannelInfo, context),
					_chInf		= ChannelOffsetBuilder.BuildParameterOffsetTable (model.DataBlockChannelInfo, context),

					_sclTime	= ScaleBuilderExtensions.BuildTimeScale (model.DataBlockScaleInfo, context, normalInfo.Direction),
					_sclData	= ScaleBuilderExtensions.BuildDataScale (model.DataBlockScaleInfo, context, normalInfo.Direction),
				};
			}
			catch (Exception) {
				// The caught exception is not kept. The thrown LocationFrames records only the
				// component's frame and the tab where the failure happened.
				var error = new LocationFrames ();
				error.ComponentLocationFrame = ((ComponentBaseModel)dataBlock).GetLocationFrame ();
				error.TabItemLocationFrame = DataBlockLocationTable.DataBlockNormalInfo;
				throw error;
			}
		}

		/// <summary>
		/// Maps each of the four directions to a fixed value. flag starts at 0, so the |= simply
		/// assigns it: RightToLeft gives 10. Any other direction throws InvalidOperationException,
		/// which ToChartDataBlock turns into the location error.
		/// </summary>
		private static uint ResolveDirectionFlags(this object dataBlock) {
			uint flag = 0;

			var dir = ((HmiDataBlock)dataBlock).DataBlockNormalInfo.Direction;

			if (DataBlockDirectionType.LeftToRight == dir)
				flag |= 3;
			else if (DataBlockDirectionType.RightToLeft == dir)
				flag |= 10;
			else if (DataBlockDirectionType.DownToUp == dir)
				flag |= 13;
			else if (DataBlockDirectionType.UpToDown == dir)
				flag |= 4;
			else
				throw new InvalidOperationException ("方向未定义:" + dir.ToString ());

			return flag;
		}

		private static Structs.TCmpChart CreateChart(this object dataBlock, object context, Vector offset) {
			Structs.TCmpChart r;

			var model = (HmiDataBlock)dataBlock;
			var normalInfo = model.DataBlockNormalInfo;
			var displaySettings = model.DisplaySettings;

			// Bits 4, 5 and 18 of _flag follow the scroll bar, delimit-screen and stop-control
			// options. Bit 30 is set further down only when output is enabled.
			r = new Structs.TCmpChart();
			if (normalInfo.IsScrollBar) {
				BitHelper.SetBitOn (ref r._flag, 4);
			}
			if (normalInfo.IsDelimitScreen) {
				BitHelper.SetBitOn (ref r._flag, 5);
			}
			if (normalInfo.IsStopControl) {
				BitHelper.SetBitOn (ref r._flag, 18);
			}

			r._rt = PositionExtensions.GetBoundsOffset (displaySettings.Position, offset);
			// With a scroll bar, its width is taken off the bottom edge: a y2 of 300 with width 20
			// becomes 280. _brwsWd stores the width either way.
			if (normalInfo.IsScrollBar) {
				r._rt._y2 -= Convert.ToInt16 (normalInfo.ScrollBarWidth);
			}
			r._brwsWd = Convert.ToUInt32 (normalInfo.ScrollBarWidth);
			r._nDsps = (uint)normalInfo.SamplesCount;

			r._bkgrd = ScaleBuilderExtensions.BuildChartBackground (model.DataBlockScaleInfo, context);
			r._vernier = CursorZoomMapper.BuildVernierInfo (normalInfo, (IBuildContext)context);
			r._zoom	= CursorZoomMapper.BuildZoomControl (normalInfo, (IBuildContext)context);

			var services = ((IBuildContext)context).Services;
			// The display condition is built from the display settings using the context's
			// services.
			r._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition (
					displaySettings.Settings,
					services.RegisterTableService (),
					services.HmiProjectService (),
					services.AddressLabelService (),
					services.DeviceTagLibraryService (),
					services.SessionCache ()
				);

			r._pause = CursorZoomMapper.BuildStopControl (normalInfo, (IBuildContext)context);

			var outputSource = displaySettings.Settings;
			// The checks run in order, so OutputSettings is tested for null before UseOutput is
			// read.
			if (outputSource.CanOutputSettings
				&& outputSource.OutputSettings != null
				&& outputSource.OutputSettings.UseOutput) {
				BitHelper.SetBitOn (ref r._flag, 30);
				r._output = OutputControlFactory.BuildOutputControl (
							outputSource.OutputSettings,
							(IBuildContext)context);
			}

			return r;
		}
	}
}

/*
 * Converts a disk curve model into the TCmpDisc record that the build output uses. BuildDiskCurve
 * is the only public entry point. It calls BuildTrend, and BuildTrend calls the chart, scale,
 * time-format and flag helpers, each of which fills one part of the record from the normal, scale,
 * channel, display or history-query sub-models. Register addresses become variables through
 * BuildIntegerVarConst, and colours are converted using the local device's colour depth from
 * GetLocalDevice. Any failure after the null checks reaches the caller as a LocatedBuildException
 * that points to the curve and its normal-info tab.
 */
using System;
using System.Windows;
using BuildContexts;
using BuildErrors;
using BuildIdentifiers;
using ChannelOffsets;
using ConditionControlBuild;
using VarConversion;
using CsvExport;
using DeviceHosting;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Locating;
using FontRecords;
using OutputBuilding;
using RectHelpers;
using TimeFormatting;
using VariableFactories;
using Rect = FenviDor.Build.Common.Structs.Rect;
using TimeFormat = FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat;

namespace DiskCurveBuild
{
	/// <summary>
	/// 磁盘曲线的构建扩展方法。
	/// </summary>
	internal static class DiskCurveBuilder
	{
		#region 磁盘曲线

		/// <summary>
		/// 创建磁盘曲线显示变量(<see cref="TCmpDisc"/>)。
		/// </summary>
		/// <param name="obj">磁盘曲线数据。</param>
		/// <param name="buildContext">指定的生成信息。</param>
		/// <param name="offset">指定的偏移量。</param>
		/// <returns>磁盘曲线显示变量。</returns>
		public static TCmpDisc BuildDiskCurve([NotNull] this DiskCurveModel obj, [NotNull] BuildContext buildContext, Vector offset)
		{
			// The null checks sit outside the try block, so an ArgumentNullException reaches the
			// caller as is and is not wrapped into a located build error.
			if (obj == null) throw new ArgumentNullException("obj");
			if (buildContext == null) throw new ArgumentNullException("buildContext");

			try
			{
				// _timeSpan comes from a register variable when IsTimeVar is set, and from the
				// constant TimeLength otherwise. A TimeLength that does not fit in UInt32, such as
				// a negative value, makes Convert.ToUInt32 throw, and the catch below then reports
				// it.
				var ret = new TCmpDisc()
				{
					_trd = BuildTrend(obj, buildContext, offset),
					_scale = ((DiskCurveNormalModel)obj.NormalInfo).Scale,
					_timeSpan = ((DiskCurveNormalModel)obj.NormalInfo).IsTimeVar
						? BuildIntegerVarConst(((DiskCurveNormalModel)obj.NormalInfo).TimeLengthAddress, buildContext)
						: (Var)ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(((DiskCurveNormalModel)obj.NormalInfo).TimeLength))
				};

				var normalInfo = (DiskCurveNormalModel)obj.NormalInfo;

				// When IsStartPositionVar is false, _startPos keeps its default and the start
				// position comes only from the fixed StartPositionType flags that BuildTrend sets.
				if (normalInfo.IsStartPositionVar)
				{
					ret._startPos = BuildIntegerVarConst(normalInfo.StarPositionAddress, buildContext);
				}

				// Each optional register follows the same rule: one bit in _dscFlg (8 browser, 9
				// previous, 10 next) tells the reader that the matching variable field is filled.
				if (normalInfo.UseBrowserReg)
				{
					BitHelper.SetBitOn(ref ret._dscFlg, 8);
					ret._brws = BuildIntegerVarConst(normalInfo.BrowserAddress, buildContext);
				}

				if (normalInfo.UsePreReg)
				{
					BitHelper.SetBitOn(ref ret._dscFlg, 9);
					ret._forwardCircles = BuildIntegerVarConst(normalInfo.PreAddress, buildContext);
				}

				if (normalInfo.UseNexReg)
				{
					BitHelper.SetBitOn(ref ret._dscFlg, 10);
					ret._backwardCircles = BuildIntegerVarConst(normalInfo.NexAddress, buildContext);
				}

				return ret;
			}
			catch (Exception)
			{
				// Every exception from the build steps, including InvalidOperationException from
				// GetTimeFormatFlags and invalid casts, is replaced by this exception. It carries
				// the curve's location frame and the NormalInfo tab so that the error can be shown
				// on that tab.
				var buildEx = new LocatedBuildException();
				buildEx.ReportLocation(obj.GetLocationFrame());
				buildEx.ReportTabLocation((TabItemLocationFrame)DiskCurveLocationTable.NormalInfo);
				throw buildEx;
			}
		}

		/// <summary>
		/// 构建趋势曲线显示变量。
		/// </summary>
		/// <param name="obj">磁盘曲线数据。</param>
		/// <param name="buildContext">指定的生成信息。</param>
		/// <param name="offset">指定的偏移量。</param>
		/// <returns>趋势曲线显示变量。</returns>
		private static TCmpTrend BuildTrend(object obj, object buildContext, Vector offset)
		{
			// The object parameters are cast back to concrete types, so passing any other model or
			// context throws InvalidCastException, which BuildDiskCurve then reports as a located
			// error.
			var model = (DiskCurveModel)obj;
			var normalInfo = (DiskCurveNormalModel)model.NormalInfo;
			var ret = new TCmpTrend();

			var sampleId = ((SamplingChannelData)model.SamplingChannel).SampleId;
			// Without a sampling id there is no data source to chart, so an empty TCmpTrend comes
			// back with no chart, id, channel offsets or scales.
			if (!sampleId.HasValue)
				return ret;

			var id = sampleId.Value;

			// ApplyStartPositionFlags writes into _trdFlg, and the next statements then assign
			// _trdFlg from BuildDisklineFlag. Bits 5 and 6 below are set on top of that assigned
			// value.
			ApplyStartPositionFlags(ref ret._trdFlg, normalInfo);
			ret._lst = BuildTrendChart(model, buildContext, offset);
			ret._trdFlg = BuildDisklineFlag(normalInfo);

			var services = (StudioServiceContainer)((BuildContext)buildContext).Services;
			// The sampling id from the model is mapped to its build id through the data-sample
			// service, which is cast to BuildIdProvider.
			ret._id = ((BuildIdProvider)services.GetDataSampleService()).GetBuildId(id);
			ret._chInf = ChannelOffsetCollector.CollectChannelOffsets(model.SamplingChannel, buildContext, id, true);

			ret._sclTime = BuildScaleInformationToTime(normalInfo, model.DiskCurveScaleInfo, buildContext);
			ret._sclData = BuildScaleInformationToValue(model.DiskCurveScaleInfo, buildContext, normalInfo.StartPositionType);

			var liveScaleInfo = (DiskCurveScaleModel)model.DiskCurveScaleInfo;
			// A live clock display is added only when IsLive is set. Bit 5 of _trdFlg marks that
			// _nowClock is present.
			if (liveScaleInfo.IsLive)
			{
				BitHelper.SetBitOn(ref ret._trdFlg, 5);
				ret._nowClock = new ClockDisp()
				{
					_ft = (TFont)ReadonlyFontMapper.ToBuildFont(liveScaleInfo.LiveFontInfo, buildContext),
					_time = (TimeFmt)TimeFormatBuilder.BuildTimeFormat(
						liveScaleInfo.LiveShowTime,
						liveScaleInfo.LiveTimeFormat,
						liveScaleInfo.LiveShowDate,
						liveScaleInfo.LiveDateFormat,
						liveScaleInfo.LiveDateSeparator),
					_prm = TxtPrm.DefaultLeftTop()
				};
			}

			// Bit 6 marks that _timeOrigin holds a register variable. Without UseTimeOrigin, the
			// field keeps its default.
			if (normalInfo.UseTimeOrigin)
			{
				BitHelper.SetBitOn(ref ret._trdFlg, 6);
				ret._timeOrigin = BuildIntegerVarConst(normalInfo.TimeOriginAddress, buildContext);
			}

			return ret;
		}

		/// <summary>
		/// 按起始点位置追加趋势标志。
		/// </summary>
		/// <param name="flag">趋势标志</param>
		/// <param name="obj">磁盘曲线的常规属性数据</param>
		private static void ApplyStartPositionFlags(ref uint flag, object obj)
		{
			// A variable start position leaves the flag untouched. Otherwise the case ORs in 0,
			// 12, 4 or 8. An enum value not listed also leaves it unchanged.
			var normalInfo = (DiskCurveNormalModel)obj;
			if (normalInfo.IsStartPositionVar)
			{
				return;
			}

			switch (normalInfo.StartPositionType)
			{
				case DiskCurveStartPositionType.Left:
					flag |= 0u;
					break;
				case DiskCurveStartPositionType.Top:
					flag |= 12u;
					break;
				case DiskCurveStartPositionType.Right:
					flag |= 4u;
					break;
				case DiskCurveStartPositionType.Bottom:
					flag |= 8u;
					break;
			}
		}

		/// <summary>
		/// 按起始点位置构建趋势标志。
		/// </summary>
		/// <param name="obj">磁盘曲线的常规属性数据</param>
		/// <returns>趋势标志</returns>
		private static uint BuildDisklineFlag(object obj)
		{
			// Starts from zero and ORs in the start-position bits. Left gives 0, Top gives 3 | 12
			// = 15, Right gives 1 | 4 = 5, and Bottom gives 2 | 8 = 10. Any other value gives 0,
			// the same as Left.
			uint rst = 0;
			switch (((DiskCurveNormalModel)obj).StartPositionType)
			{
				case DiskCurveStartPositionType.Left:
					rst |= 0u;
					break;
				case DiskCurveStartPositionType.Top:
					rst |= 3u;
					rst |= 12u;
					break;
				case DiskCurveStartPositionType.Right:
					rst |= 1u;
					rst |= 4u;
					break;
				case DiskCurveStartPositionType.Bottom:
					rst |= 2u;
					rst |= 8u;
					break;
			}

			return rst;
		}

		#endregion

		#region 通道

		/// <summary>
		/// 构建磁盘曲线的图表显示信息。
		/// </summary>
		/// <param name="obj">磁盘曲线数据。</param>
		/// <param name="buildContext">指定的生成信息。</param>
		/// <param name="offset">指定的偏移量。</param>
		/// <returns>图表显示信息。</returns>
		private static TCmpChart BuildTrendChart(object obj, object buildContext, Vector offset)
		{
			var model = (DiskCurveModel)obj;
			var displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
			var settings = (DisplaySettingsWithoutPositionData)displaySettings.Settings;
			var channel = (SamplingChannelData)model.SamplingChannel;
			var services = (StudioServiceContainer)((BuildContext)buildContext).Services;

			var setting = new TCmpChart();
			// 262144 is bit 18 and is always set on the chart flag. Bits 19, 20 and 30 are added
			// below only when their features are used.
			setting._flag |= 262144u;

			// The chart rectangle is the display position moved by the caller's offset.
			setting._rt = (Rect)LayoutExtensions.GetBoundsWithOffset(displaySettings.Position, offset);
			setting._bkgrd = BuildChartBkGrd(model.DiskCurveScaleInfo, buildContext);
			setting._vernier = BuildCursorData(model.NormalInfo, buildContext);
			setting._zoom = BuildZoomData(model.NormalInfo, buildContext);

			// 设定显示和不显示条件
			setting._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(
				settings,
				services.GetTempStore(),
				services.GetHmiProjectBuilder(),
				services.GetAddressLabelService(),
				services.GetVariableService(),
				services.GetTagLibraryUpdater());

			// The pause variable is always built from PauseAddress, with no flag controlling it.
			setting._pause = BuildIntegerVarConst(((DiskCurveNormalModel)model.NormalInfo).PauseAddress, buildContext);

			// Bit 20 (1048576) marks that _hideChn holds the hidden-channel register. The final
			// false argument is passed to RegisterAddressBuilder as given.
			if (channel.UseHiddenReg)
			{
				setting._flag |= 1048576u;
				setting._hideChn = RegisterAddressBuilder.BuildHiddenChannelVar(
					channel.ChannelHiddenAddress,
					services.GetTempStore(),
					services.GetHmiProjectBuilder(),
					services.GetAddressLabelService(),
					services.GetVariableService(),
					services.GetTagLibraryUpdater(),
					false);
			}

			var exportCsvInfo = (ExportCSVModel)((HistoryDataQueryModel)model.HistoryDataQueryInfo).ExportCSVInfo;
			// Bit 19 and _loadCsv are set together, only when the history query asks for CSV
			// export.
			if (exportCsvInfo.IsExportCSV)
			{
				BitHelper.SetBitOn(ref setting._flag, 19);
				setting._loadCsv = (Db2Csv)CsvExportMapper.CreateCsvOptions(
					exportCsvInfo,
					services.GetTempStore(),
					services.GetHmiProjectBuilder(),
					services.GetAddressLabelService(),
					services.GetVariableService(),
					services.GetTagLibraryUpdater());
			}

			// The output settings are built only when all three conditions hold: output is
			// allowed, OutputSettings is not null, and UseOutput is set. Bit 30 marks _output as
			// filled.
			if (settings.CanOutputSettings)
			{
				if (settings.OutputSettings != null)
				{
					if (((OutputSettingsData)settings.OutputSettings).UseOutput)
					{
						BitHelper.SetBitOn(ref setting._flag, 30);
						setting._output = OutputControlBuilder.BuildOutputSettings((OutputSettingsData)settings.OutputSettings, (BuildContext)buildContext);
					}
				}
			}

			return setting;
		}

		#endregion

		#region zoom

		/// <summary>
		/// 构建变焦条件。
		/// </summary>
		/// <param name="spec">磁盘曲线的常规属性数据</param>
		/// <param name="buildContext">指定的生成信息</param>
		/// <returns>变焦条件的构建结果</returns>
		private static ZoomCtrl BuildZoomData(object spec, object buildContext)
		{
			var ret = new ZoomCtrl();
			// Bit 0 enables two-touch zoom. Bit 1 means _zoomVal holds a register variable. Both
			// bits can be set at once, which gives a flag of 3.
			if (((DiskCurveNormalModel)spec).IsTwoTouchZoom)
			{
				ret._flag |= 1;
			}

			if (((DiskCurveNormalModel)spec).IsRegisterControlZoom)
			{
				ret._flag |= 2;
				ret._zoomVal = BuildIntegerVarConst(((DiskCurveNormalModel)spec).RegisterControlZoom, buildContext);
			}

			return ret;
		}

		#endregion

		#region bkgrd

		/// <summary>
		/// 创建背景设置。
		/// </summary>
		/// <param name="spec">磁盘曲线的比例刻度表数据。</param>
		/// <param name="buildContext">指定的生成信息。</param>
		/// <returns>背景设置。</returns>
		private static ChartBkGrdInf BuildChartBkGrd(object spec, object buildContext)
		{
			var bkgrdInf = new ChartBkGrdInf();
			// The local device supplies ColorBits, so that each colour string is encoded for the
			// target's colour depth and in BGR order when the current model uses it.
			var device = GetLocalDevice(buildContext);
			if (((DiskCurveScaleModel)spec).IsBackgroundColor)
			{
				bkgrdInf._flag |= 1;
				// The brush uses the same colour for background and pattern. Bit 0 of _flag means
				// a background brush, and bit 1 below means a scale-area brush.
				bkgrdInf._bkgrdBrh = new TBrush
				{
					_flag = 1,
					_bk = ColorHelper.ToColor((string)((DiskCurveScaleModel)spec).BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_pat = ColorHelper.ToColor((string)((DiskCurveScaleModel)spec).BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
				};
			}

			if (((DiskCurveScaleModel)spec).IsScaleAeraColor)
			{
				bkgrdInf._flag |= 2;
				bkgrdInf._scaleBrh = new TBrush
				{
					_flag = 1,
					_bk = ColorHelper.ToColor((string)((DiskCurveScaleModel)spec).ScaleAeraColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_pat = ColorHelper.ToColor((string)((DiskCurveScaleModel)spec).ScaleAeraColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
				};
			}

			return bkgrdInf;
		}

		#endregion

		#region Cursor

		/// <summary>
		/// 磁盘曲线的游标设置
		/// </summary>
		/// <param name="specObj">磁盘曲线的常规属性数据</param>
		/// <param name="buildJson">指定的生成信息</param>
		/// <returns>游标的构建结果</returns>
		private static VernierInf BuildCursorData(object specObj, object buildJson)
		{
			var vernier = new VernierInf();

			var device = GetLocalDevice(buildJson);
			// With the cursor off, an all-default VernierInf is returned. With it on, the
			// visibility and data-area registers and a one-pixel pen in the cursor colour are
			// filled.
			if (((DiskCurveNormalModel)specObj).IsUseCursor)
			{
				vernier._dspCtrl = BuildIntegerVarConst(((DiskCurveNormalModel)specObj).CursorVisibility, buildJson);
				vernier._output = BuildIntegerVarConst(((DiskCurveNormalModel)specObj).CursorDataArea, buildJson);
				vernier._pen = new TPen()
				{
					_c = ColorHelper.ToColor((string)((DiskCurveNormalModel)specObj).CursorColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_flag = 1, _width = 1,
				};
			}

			return vernier;
		}

		#endregion

		#region yUnit

		/// <summary>
		/// 磁盘曲线的比例刻度表基准值的构建信息
		/// </summary>
		/// <param name="specObj">磁盘曲线的比例刻度表数据</param>
		/// <param name="buildJson">指定的生成信息</param>
		/// <param name="com">磁盘曲线的开始位置的类型</param>
		/// <returns>比例刻度表</returns>
		private static DataScaleInf BuildScaleInformationToValue(object specObj, object buildJson, DiskCurveStartPositionType com)
		{
			var scale = new DataScaleInf();
			// With the Y scale off, an empty DataScaleInf is returned, and BuildScaleForYUnit is
			// not called.
			if (((DiskCurveScaleModel)specObj).IsScaleY == false)
			{
				return scale;
			}

			// A text-valued Y scale sets _flag to 2. Numeric scales leave it 0.
			if (((DiskCurveScaleModel)specObj).YScaleValueType == TrendChartYScaleValueType.TextValue)
			{
				scale._flag = 2;
			}

			scale._scl = BuildScaleForYUnit(specObj, buildJson, com);

			return scale;
		}

		/// <summary>
		/// 磁盘曲线的比例刻度表的构建信息
		/// </summary>
		/// <param name="diskScaleInfo">磁盘曲线的比例刻度表数据</param>
		/// <param name="buildJson">指定的生成信息</param>
		/// <param name="diskStartPos">磁盘曲线的开始位置的类型</param>
		/// <returns>磁盘曲线的比例刻度表的构建信息</returns>
		private static ScaleInf BuildScaleForYUnit(object diskScaleInfo, object buildJson, DiskCurveStartPositionType diskStartPos)
		{
			var scale = (DiskCurveScaleModel)diskScaleInfo;
			var ret = new ScaleInf();
			var device = GetLocalDevice(buildJson);

			// Bits 0 and 1 are always set, so the flag starts at 3. The options below OR in more
			// bits. For example, a Top start with sub-scale, markers and grid all on gives 3 | 4 |
			// 8 | 32 | 16384 | 256 = 16687.
			BitHelper.SetBitOn(ref ret._flag, 0);
			BitHelper.SetBitOn(ref ret._flag, 1);

			if (scale.IsUseSubScaleY)
			{
				ret._flag |= 4u;
			}

			if (scale.IsUseFlagY)
			{
				ret._flag |= 8u;
			}

			if (scale.IsYShowGrid)
			{
				ret._flag |= 32u;
				ret._flag |= 16384u;
			}

			switch (diskStartPos)
			{
				case DiskCurveStartPositionType.Top:
				case DiskCurveStartPositionType.Bottom:
					ret._flag |= 256u;		//纵轴基准值刻度值对齐方向=垂直
					break;
				case DiskCurveStartPositionType.Left:
				case DiskCurveStartPositionType.Right:
					// Left and Right starts use 2048 instead of 256. Other enum values add neither
					// bit.
					ret._flag |= 2048u;
					break;
			}

			ret._pen = new TPen() { _flag = 1, _width = 1 };
			ret._nDivs1 = (uint)scale.MainScaleBisectionY;
			// Subdivisions, integer digits, decimal digits and the font are zero or default when
			// their option is off, even if the model still holds values for them.
			ret._nDivs2 = (uint)(scale.IsUseSubScaleY ? scale.SubScaleBitsectionY : 0);
			ret._nInts = (uint)(scale.IsUseFlagY ? scale.Interge : 0);
			ret._nDecs = (uint)(scale.IsUseFlagY ? scale.Decimal : 0);
			ret._ft = scale.IsUseFlagY ? (TFont)ReadonlyFontMapper.ToBuildFont(scale.FontInfoY, buildJson) : new TFont();

			// Both grid pens use the Y grid colour. They differ only in pen flag, 1 for the first
			// and 3 for the second. With the grid off, both are default pens.
			ret._gridPens[0] = scale.IsYShowGrid
				? new TPen()
				{
					_c = ColorHelper.ToColor((string)scale.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_flag = 1,
					_width = 1,
				}
				: new TPen();
			ret._gridPens[1] = scale.IsYShowGrid
				? new TPen()
				{
					_c = ColorHelper.ToColor((string)scale.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_flag = 3,
					_width = 1,
				}
				: new TPen();

			return ret;
		}

		#endregion yUnit

		#region xUnit

		/// <summary>
		/// 磁盘曲线的时间轴信息
		/// </summary>
		/// <param name="normalInfo">磁盘曲线的常规属性数据</param>
		/// <param name="scaleTimeObj">时间轴数据</param>
		/// <param name="buildJson">指定的生成信息</param>
		/// <returns>时间轴信息</returns>
		private static TimeScaleInf BuildScaleInformationToTime(object normalInfo, object scaleTimeObj, object buildJson)
		{
			var tcmm = new TimeScaleInf();
			// Bit 0 marks that a time scale exists. Without UseTimeScale, the scale and time
			// format keep their defaults.
			if (((DiskCurveScaleModel)scaleTimeObj).UseTimeScale)
			{
				tcmm._flag |= 1;
				tcmm._scl = BuildScaleForTime(normalInfo, scaleTimeObj, buildJson);
				tcmm._time = BulidTimeFormat(scaleTimeObj);
			}

			return tcmm;
		}

		/// <summary>
		/// 磁盘曲线的时间轴刻度表的构建信息
		/// </summary>
		/// <param name="apecData">磁盘曲线的常规属性数据</param>
		/// <param name="specObj">时间轴数据</param>
		/// <param name="buildJson">指定的生成信息</param>
		/// <returns>时间轴刻度表</returns>
		private static ScaleInf BuildScaleForTime(object apecData, object specObj, object buildJson)
		{
			var normalInfo = (DiskCurveNormalModel)apecData;
			var scale = (DiskCurveScaleModel)specObj;
			var ret = new ScaleInf();
			var device = GetLocalDevice(buildJson);

			// The fixed bits are 0, 5, 8, 9 (768) and 11 (2048), which make 2849. IsUseFlagX adds
			// bit 3, giving 2857.
			BitHelper.SetBitOn(ref ret._flag, 0);
			if (scale.IsUseFlagX)
			{
				BitHelper.SetBitOn(ref ret._flag, 3);
			}
			BitHelper.SetBitOn(ref ret._flag, 5);

			ret._flag |= 768u;
			ret._flag |= 2048u;
			ret._pen = new TPen();

			// _nDivs1 is set only for a constant time length greater than 24. For a variable time
			// length, or a length of 24 or less, it keeps its default.
			if (!normalInfo.IsTimeVar && normalInfo.TimeLength > 24)
			{
				ret._nDivs1 = (uint)scale.SubScaleBitsectionX;
			}

			ret._len1 = (uint)scale.TimeMainScale;
			ret._nDivs2 = 1u;
			// _nInts receives the display character count from GetTimeFormatFlags, the longer of
			// the time and date widths, and not a digit count from the model.
			ret._nInts = GetTimeFormatFlags(scale);
			ret._ft = (TFont)ReadonlyFontMapper.ToBuildFont(scale.FontInfoTime, buildJson);

			// When reached through BuildScaleInformationToTime, UseTimeScale is already true, so
			// the first grid pen takes ScaleTimeColor. The second pen is always a default pen.
			ret._gridPens[0] = scale.UseTimeScale
				? new TPen()
				{
					_c = ColorHelper.ToColor((string)scale.ScaleTimeColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
					_flag = 1,
					_width = 1,
				}
				: new TPen();
			ret._gridPens[1] = new TPen();

			return ret;
		}

		#endregion

		#region time

		/// <summary>
		/// 磁盘曲线的时间轴时间表示格式
		/// </summary>
		/// <param name="scaleTimeObj">时间轴数据</param>
		/// <returns>时间表示格式</returns>
		private static TimeFmt BulidTimeFormat(object scaleTimeObj)
		{
			var scale = (DiskCurveScaleModel)scaleTimeObj;
			var fmt = new TimeFmt();
			// With UseFormats off, the flag is 0 and the separator stays at its default.
			if (!scale.UseFormats)
			{
				return fmt;
			}

			if (scale.UseTimeFormat)
			{
				// The time format uses bits 4 and 5: 16, 32, or both (48). An unlisted value adds
				// nothing here, while GetTimeFormatFlags throws for it.
				switch (scale.TimeFormat)
				{
					case TimeFormat.YYMMDDHHMMSSLL:
						fmt._flag |= 48;
						break;
					case TimeFormat.YYMMDDHHMM:
						fmt._flag |= 16;
						break;
					case TimeFormat.YYMMDD:
						fmt._flag |= 32;
						break;
				}
			}

			if (scale.UseDateFormat)
			{
				// The date format is stored as a code from 1 to 7 in the low three bits. An
				// unlisted value leaves them 0.
				switch (scale.DateFormatType)
				{
					case DateFormatType.MMDD:
						fmt._flag |= 5;
						break;
					case DateFormatType.DDMM:
						fmt._flag |= 4;
						break;
					case DateFormatType.DD:
						fmt._flag |= 6;
						break;
					case DateFormatType.YYMMDD:
						fmt._flag |= 1;
						break;
					case DateFormatType.MMDDYY:
						fmt._flag |= 2;
						break;
					case DateFormatType.DDMMYY:
						fmt._flag |= 3;
						break;
					case DateFormatType.YYYYMMDD:
						fmt._flag |= 7;
						break;
				}

				// Bits 12 and 13 are set only when both a time and a date format are on. For
				// example, YYMMDDHHMM with YYYYMMDD gives 16 | 7 | 4096 | 8192 = 12311.
				if (scale.UseTimeFormat)
				{
					BitHelper.SetBitOn(ref fmt._flag, 12);
					BitHelper.SetBitOn(ref fmt._flag, 13);
				}

				// A separator that is not slash, minus or dot stays '\0'. The separator is written
				// only when the date format is used.
				var sepChar = '\0';
				switch (scale.DateSeparator)
				{
					case DateSeparatorType.SLASH:
						sepChar = '/';
						break;
					case DateSeparatorType.MINUS:
						sepChar = '-';
						break;
					case DateSeparatorType.DOT:
						sepChar = '.';
						break;
				}
				fmt._sepChar = sepChar;
			}

			return fmt;
		}

		/// <summary>
		/// 时间轴刻度值的显示位数
		/// </summary>
		/// <param name="scaleTimeObj">时间轴数据</param>
		/// <returns>时间与日期中较长的显示位数</returns>
		private static uint GetTimeFormatFlags(object scaleTimeObj)
		{
			var scale = (DiskCurveScaleModel)scaleTimeObj;
			uint timeLength = 0u;
			uint dateLength = 0u;

			// The lengths start at 0, so a disabled part never wins the comparison. With
			// UseFormats off, the result is 0 for every setting.
			if (!scale.UseFormats)
			{
				return 0u;
			}

			if (scale.UseTimeFormat)
			{
				switch (scale.TimeFormat)
				{
					case TimeFormat.YYMMDDHHMMSSLL:
						timeLength = 12u;
						break;
					case TimeFormat.YYMMDDHHMM:
						timeLength = 8u;
						break;
					case TimeFormat.YYMMDD:
						timeLength = 5u;
						break;
					default:
						// Unlike BulidTimeFormat, this method rejects an unlisted enum value.
						// Inside BuildDiskCurve, the exception becomes a located build error.
						throw new InvalidOperationException("未知时间类型" + scale.TimeFormat.ToString());
				}
			}

			if (scale.UseDateFormat)
			{
				switch (scale.DateFormatType)
				{
					case DateFormatType.MMDD:
					case DateFormatType.DDMM:
						dateLength = 5u;
						break;
					case DateFormatType.DD:
						dateLength = 2u;
						break;
					case DateFormatType.YYMMDD:
					case DateFormatType.MMDDYY:
					case DateFormatType.DDMMYY:
						dateLength = 8u;
						break;
					case DateFormatType.YYYYMMDD:
						dateLength = 10u;
						break;
					default:
						throw new InvalidOperationException("未知时间类型" + scale.DateFormatType.ToString());
				}
			}

			// The longer of the two widths wins. For example, YYMMDDHHMM (8) with YYYYMMDD (10)
			// returns 10, and a time format alone with YYMMDDHHMMSSLL returns 12.
			return timeLength > dateLength ? timeLength : dateLength;
		}

		#endregion

		#region 公共

		/// <summary>
		/// 按地址构建整数变量。
		/// </summary>
		/// <param name="address">变量地址</param>
		/// <param name="buildContext">指定的生成信息</param>
		/// <returns>变量</returns>
		private static Var BuildIntegerVarConst(object address, object buildContext)
		{
			// Every register-based field in this builder passes through here. The five services
			// needed to resolve the address into a variable come from the context's
			// StudioServiceContainer.
			var services = (StudioServiceContainer)((BuildContext)buildContext).Services;
			return (Var)RegisterAddressBuilder.BuildIntegerVarConst(
				address,
				services.GetTempStore(),
				services.GetHmiProjectBuilder(),
				services.GetAddressLabelService(),
				services.GetVariableService(),
				services.GetTagLibraryUpdater());
		}

		/// <summary>
		/// 获取本地器件。
		/// </summary>
		/// <param name="buildContext">指定的生成信息</param>
		/// <returns>本地器件</returns>
		private static ILocalDevice GetLocalDevice(object buildContext)
		{
			var services = (StudioServiceContainer)((BuildContext)buildContext).Services;
			// The HMI project builder service is cast to IReadonlyDeviceService to reach the local
			// device. A service of any other type throws InvalidCastException.
			return (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
		}

		#endregion
	}
}

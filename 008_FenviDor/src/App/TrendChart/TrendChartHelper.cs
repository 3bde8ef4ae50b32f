/*
 * Converts a trend chart component model into the runtime chart records the build emits.
 * BuildTrendData first gets the shared chart part from BuildChartData. It then adds the
 * trend-specific parts: a flag word seeded by GetTrendFlags from the chart direction, the sample
 * id and channel table, the time and data scales, the history search control, and the optional
 * time span, live clock, browser register, history file and rollback values. Each optional part is
 * set together with its own flag bit. BuildTimeFormat turns the live clock's show and format
 * choices into a TimeFmt flag word and separator, and every address value is compiled through
 * RegisterCompiler with the same services taken from the build context.
 */
namespace App.TrendChart
{
  using FenviDor.Build.Common.Structs;
  using FenviDor.Hmi.Components.Parts.TrendChartPart;
  using FenviDor.Hmi.Configurations;
  using FenviDor.Hmi.Models.Components;
  using FenviDor.Hmi.Models.Components.Common.OutputSettings;
  using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
  using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
  using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
  using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
  using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
  using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
  using LocationState;
  using System;
  using BuildServices;
  using BuildContexts;
  using HistoryQueryHelpers;
  using TrendChartScaleBuild;
  using FontRecords;
  using Torvoto.Encoding.Conversion;
  using CsvExport;
  using ConditionControls;
  using FenviDor.GraphicsDesigner.Presentation.Shapes;
  using PdfExportSettings;
  using GraphicsLayout;
  using TrendChartCursorUi;
  using ChartChannelMapping;
  using OutputControlBuilder;
  using AddressCompiler;

    internal static class TrendChartHelper
    {
        /// <summary>
        /// Extension on object, so component must be a TrendChartModel and context an
        /// IBuildContext; offset shifts the chart bounds and cursor window. Any exception raised
        /// while building, including a failed cast, is replaced by a LocationFrames that points at
        /// the component and its normal-info tab.
        /// </summary>
        public static TCmpTrend BuildTrendData(this object component, object context, System.Windows.Vector offset)
        {
            try
            {
                TCmpTrend result = new TCmpTrend();
                // Built first from the same component and offset, so the shared rectangle, flags
                // and export settings match the trend fields added below; BuildChartData does its
                // own casts.
                result._lst = BuildChartData(component, context, offset);
                TrendChartModel model = (TrendChartModel)component;
                TrendChartNormalModel normal = model.TrendChartNormalInfo;
                SamplingChannelData samplingChannel = model.SamplingChannel;
                HmiServiceContainer services = ((IBuildContext)context).Services;

                // Must be assigned before the SetBitOn calls below, which only add bits to this
                // value; assigning it later would wipe bits 5, 7, 8 and 10.
                result._trdFlg = GetTrendFlags(normal);
                Guid? sampleId = samplingChannel.SampleId;
                if (sampleId.HasValue)
                {
                    // Without a sample id, _id keeps whatever default the TCmpTrend constructor
                    // leaves it.
                    result._id = services.DataSampleService().GetBuildId(sampleId.Value);
                }
                // A channel with no sample id has no channels to map, so it gets an empty table.
                result._chInf = sampleId.HasValue ? SamplingChannelMapper.BuildChartChannelParams(samplingChannel, context, sampleId.Value, false) : new ChartChnPrmOffsTab();

                TrendChartScaleModel trendChartScaleModel = model.TrendChartScaleInfo;
                // Both scales take the chart direction, so the axis layout follows the same
                // direction that GetTrendFlags encodes into _trdFlg.
                result._sclTime = TrendChartScaleBuilder.MakeTimeScaleInf(trendChartScaleModel, context, normal.Direction);
                result._sclData = TrendChartScaleBuilder.MakeDataScaleInf(trendChartScaleModel, context, normal.Direction);
                result._sch = HistoryQueryBuilder.BuildSearchControl(model.HistoryDataQueryInfo, (BuildContexts.IBuildContext)context);

                // Set only in time-span mode: a constant becomes a fixed value through IntToVar,
                // and otherwise the configured register address is compiled so the span is read at
                // runtime.
                if (normal.IsTimeSpan)
                {
                    if (normal.TimeSpanType == ValuesType.Constant)
                    {
                        result._timeSpan = VarFactory.IntToVar(normal.TimeSpan);
                    }
                    else
                    {
                        result._timeSpan = RegisterCompiler.BuildAddressValue(normal.TimeSpanAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    }
                }

                if (trendChartScaleModel.IsLive)
                {
                    // Live mode turns on bit 5 and adds a clock display whose font and time format
                    // come from the live settings, with text placed by the default left-top
                    // parameters.
                    Torvoto.BitHelper.SetBitOn(ref result._trdFlg, 5);
                    result._nowClock = new ClockDisp()
                    {
                        _ft = FontMapper.BuildTFont(trendChartScaleModel.LiveFontInfo, context),
                        _time = BuildTimeFormat(trendChartScaleModel.LiveShowTime, trendChartScaleModel.LiveTimeFormat, trendChartScaleModel.LiveShowDate, trendChartScaleModel.LiveDateFormat, trendChartScaleModel.LiveDateSeparator),
                        _prm = TxtPrm.DefaultLeftTop(),
                    };
                }

                // The browser register also needs time-span mode, while rollback below needs it
                // off, so one chart never carries both _brws and _rollback.
                if (normal.IsTimeSpan && normal.UseBrowserReg)
                {
                    Torvoto.BitHelper.SetBitOn(ref result._trdFlg, 7);
                    result._brws = RegisterCompiler.BuildAddressValue(normal.BrowserAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                if (normal.DisplayType == TrendChartDisplayType.History)
                {
                    // History display turns on bit 8 and compiles the history file number address
                    // into the history mode record.
                    Torvoto.BitHelper.SetBitOn(ref result._trdFlg, 8);
                    result._historyMode = new HistoryMode()
                    {
                        _fileNo = RegisterCompiler.BuildAddressValue(normal.HistoryFileAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false),
                    };
                }

                // Rollback applies only outside time-span mode; RollBackPoint is stored as a
                // constant, never as an address.
                if (normal.IsRollBack && !normal.IsTimeSpan)
                {
                    Torvoto.BitHelper.SetBitOn(ref result._trdFlg, 10);
                    result._rollback = VarFactory.IntToVar(normal.RollBackPoint);
                }
                return result;
            }
            catch (Exception)
            {
                // The location frame tells the caller which component and which tab to point at;
                // the tab is always the normal-info one, whatever step failed.
                LocationFrames error = new LocationFrames();
                error.ComponentLocationFrame = ((ComponentBaseModel)component).GetLocationFrame();
                error.TabItemLocationFrame = TrendChartLocationTable.NormalInfo;
                throw error;
            }
        }

        /// <summary>
        /// Example: showTime with Hour_Min_Sec, showDate with DDMMYYYY and Slash gives 16 | 3 = 19,
        /// then bit 12 on for both shown, and '/' as the separator. With both flags false the
        /// TimeFmt comes back as constructed.
        /// </summary>
        public static TimeFmt BuildTimeFormat(bool showTime, TrendChartTimeFormat timeFormat, bool showDate, DateFormatType dateFormat, DateSeparatorType separatorType)
        {
            TimeFmt format = new TimeFmt();
            if (showTime)
            {
                // Each time format adds one bit: Hour_Min 32, Hour_Min_Sec 16, Min_Sec 64. An
                // unlisted time format throws, while an unlisted date format below just adds
                // nothing.
                switch (timeFormat)
                {
                    case TrendChartTimeFormat.Hour_Min:
                        format._flag |= 32u;
                        break;
                    case TrendChartTimeFormat.Hour_Min_Sec:
                        format._flag |= 16u;
                        break;
                    case TrendChartTimeFormat.Min_Sec:
                        format._flag |= 64u;
                        break;
                    default:
                        throw new InvalidOperationException("时间格式异常:" + timeFormat.ToString());
                }
            }

            if (showDate)
            {
                char separator = '\0';
                // The date values act as a code in the low three bits rather than as separate bits
                // (DDMMYY 6 is 4 | 2, MMDD 7 is 4 | 2 | 1), and they do not overlap the time bits
                // 16, 32 and 64.
                switch (dateFormat)
                {
                    case DateFormatType.YYYYMMDD:
                    case DateFormatType.Short:
                        format._flag |= 1u;
                        break;
                    case DateFormatType.MMDDYYYY:
                        format._flag |= 2u;
                        break;
                    case DateFormatType.DDMMYY:
                        format._flag |= 6u;
                        break;
                    case DateFormatType.DDMMYYYY:
                        format._flag |= 3u;
                        break;
                    case DateFormatType.MMDD:
                        format._flag |= 7u;
                        break;
                    case DateFormatType.YYMMDD:
                        format._flag |= 4u;
                        break;
                    case DateFormatType.MMDDYY:
                        format._flag |= 5u;
                        break;
                }

                // Set only when date and time are both shown.
                if (showTime)
                {
                    Torvoto.BitHelper.SetBitOn(ref format._flag, 12);
                }

                // Line and SquigglyLine both map to '-', and an unlisted separator leaves '\0'.
                // The separator is written only when the date is shown; otherwise _sepChar keeps
                // TimeFmt's default.
                switch (separatorType)
                {
                    case DateSeparatorType.Dot:
                        separator = '.';
                        break;
                    case DateSeparatorType.Slash:
                        separator = '/';
                        break;
                    case DateSeparatorType.Line:
                    case DateSeparatorType.SquigglyLine:
                        separator = '-';
                        break;
                }
                format._sepChar = separator;
            }
            return format;
        }

        /// <summary>
        /// LeftToRight (Vertical) gives 3 and RightToLeft (Horizontal) gives 1 | 12 = 13. Bit 16 is then always added,
        /// giving 19 or 29. Any other direction throws.
        /// </summary>
        private static uint GetTrendFlags(object normalInfo)
        {
            uint flags = 0u;
            // The cast throws InvalidCastException for anything but a TrendChartNormalModel;
            // BuildTrendData passes model.TrendChartNormalInfo.
            TrendChartDirectionType direction = ((TrendChartNormalModel)normalInfo).Direction;
            // The scale builder and the direction list name the same two members Vertical and Horizontal (TrendChartScaleMapper,
            // a version of the scale builder kept out of the build, has left-to-right where this one has Vertical).
            if (direction == TrendChartDirectionType.LeftToRight || direction == TrendChartDirectionType.Vertical)
            {
                flags |= 3u;
            }
            else if (direction == TrendChartDirectionType.RightToLeft || direction == TrendChartDirectionType.Horizontal)
            {
                flags |= 1u;
                flags |= 12u;
            }
            else
            {
                throw new InvalidOperationException("方向未定义:" + direction.ToString());
            }
            flags |= 16u;
            return flags;
        }

        /// <summary>
        /// Can also be called alone, with offset defaulting to the zero vector. Each optional
        /// section sets one bit of _flag together with its field: scroll bar 16, delimit screen 32,
        /// hidden channel 1048576, CSV 524288, PDF 4194304, refresh 2097152 and output bit 30. The
        /// value 262144 is set in every case.
        /// </summary>
        public static TCmpChart BuildChartData(this object component, object context, System.Windows.Vector offset = default(System.Windows.Vector))
        {
            TrendChartModel model = (TrendChartModel)component;
            TrendChartNormalModel normal = model.TrendChartNormalInfo;
            SamplingChannelData samplingChannel = model.SamplingChannel;
            HistoryDataQueryModel historyQuery = model.HistoryDataQueryInfo;
            DisplaySettingsWithConditionModel displaySettings = model.DisplaySettings;
            HmiServiceContainer services = ((IBuildContext)context).Services;

            TCmpChart result = new TCmpChart();
            if (normal.IsScrollBar)
            {
                result._flag |= 16u;
            }
            if (normal.IsDelimitScreen)
            {
                result._flag |= 32u;
            }
            result._flag |= 262144u;
            result._rt = PositionExtensions.GetBoundsOffset(displaySettings.Position, offset);
            if (normal.IsScrollBar)
            {
                // The plot area gives up the bar's width at the bottom edge: for example a _y2 of
                // 300 with width 20 becomes 280. Convert.ToInt16 throws OverflowException for a
                // width outside the Int16 range.
                result._rt._y2 -= Convert.ToInt16(normal.ScrollBarWidth);
            }
            // Stored even when the scroll bar is off, and not subtracted from _rt in that case.
            result._brwsWd = Convert.ToUInt32(normal.ScrollBarWidth);
            if (!normal.IsTimeSpan)
            {
                // The sample count is stored only outside time-span mode, the same split that
                // BuildTrendData uses for the time span and rollback.
                result._nDsps = (uint)normal.MaxSamples;
            }
            result._bkgrd = TrendChartScaleBuilder.MakeBkGround(model.TrendChartScaleInfo, context);
            // The cursor window receives the unshifted position and the offset separately, rather
            // than the already offset _rt.
            result._vernier = CursorWindowBuilder.BuildVernierWindowInfo(model.TrendChartCursorWindow, context, displaySettings.Position, offset);
            result._zoom = CursorWindowBuilder.BuildZoomInfo(normal, context);
            result._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(displaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            // The pause address is compiled in every case, with no flag bit guarding it.
            result._pause = RegisterCompiler.BuildAddressValue(normal.PauseAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

            if (samplingChannel.UseHiddenReg)
            {
                result._flag |= 1048576u;
                result._hideChn = RegisterCompiler.BuildAddressValue(samplingChannel.ChannelHiddenAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
                // SetBits rewrites part of the compiled address's flag field (arguments 12, 4, 0),
                // so it must run after BuildAddressValue has produced that flag.
                Torvoto.BitHelper.SetBits(ref result._hideChn._flag, 12, 4, 0);
            }

            // CSV and PDF export are checked independently, so either, both or neither section may
            // be present.
            if (historyQuery.ExportCSVInfo.IsExportCSV)
            {
                result._flag |= 524288u;
                result._loadCsv = CsvExportBuilder2.BuildCsvExportConfig(historyQuery.ExportCSVInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }

            if (historyQuery.ExportPDFInfo.IsExportPDF)
            {
                result._flag |= 4194304u;
                result._loadPdf = PdfExportSettingsBuilder.BuildPdfExportSettings(historyQuery.ExportPDFInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            }

            if (normal.IsRefresh)
            {
                result._flag |= 2097152u;
                // AutoRecoverTime is stored as a constant value, not as a register address.
                result._autoRecoverTm = VarFactory.IntToVar(normal.AutoRecoverTime);
            }

            DisplaySettingsWithoutPositionData settings = displaySettings.Settings;
            if (settings.CanOutputSettings)
            {
                object outputSettings = settings.OutputSettings;
                // Output needs three conditions: CanOutputSettings, a non-null OutputSettings and
                // UseOutput. Because OutputSettings is typed object, a value of any other type
                // throws InvalidCastException at the cast.
                if (outputSettings != null && ((OutputSettingsData)outputSettings).UseOutput)
                {
                    Torvoto.BitHelper.SetBitOn(ref result._flag, 30);
                    result._output = OutputControlFactory.BuildOutputControl((OutputSettingsData)outputSettings, (IBuildContext)context);
                }
            }
            return result;
        }
    }
}

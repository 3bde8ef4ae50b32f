/*
 * Converts a disk curve component model into the TCmpDisc build structure, with BuildDiskCurveData
 * as the entry point. That method builds a TCmpTrend through BuildTrend, which in turn builds the
 * chart frame, time scale, data scale and channel parameters. Each of those has its own builder
 * that reads one part of the model (NormalInfo, DiskCurveScaleInfo, SamplingChannel,
 * DisplaySettings or HistoryDataQueryInfo) and packs the chosen options into uint flag fields.
 * Register addresses become Var values through CreateVar, which every caller in this file feeds
 * the same five services, taken in the same order from the build context's service container. Most
 * remaining members are thin wrappers that cast an object argument to a model or service type and
 * return one property or call. After the null checks, any exception thrown while building is
 * replaced by a LocationFrames exception that points at the component.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;

namespace DiskCurveBuilders
{
    /// <summary>
    /// Holds no fields. All state comes from the model and build context passed into each call, so
    /// the builders share nothing between components.
    /// </summary>
    internal static class DiskCurveBuildHelpers
    {
        /// <summary>
        /// Extension entry point. obj and buildContext must be non-null, and a is the offset
        /// BuildChart adds to the chart's position. The trend is built first, then the scale and
        /// time span, then the optional register bindings. Each binding also marks its own bit in
        /// _dscFlg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public static TCmpDisc BuildDiskCurveData([NotNull]this FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel obj, [NotNull]BuildContexts.IBuildContext buildContext, Vector a)
{
// These checks sit outside the try, so null arguments surface as ArgumentNullException rather than
// being turned into LocationFrames.
if ((obj)  ==  null)
{
throw new ArgumentNullException("obj");
}
if (buildContext  ==  null)
{
throw new ArgumentNullException("buildContext");
}
try
{
// _timeSpan is either a register binding read from TimeLengthAddress (when IsTimeVar is true) or a
// constant. For a constant, a TimeLength of 60 passes through ToUnsigned as 60u and BoxUInt wraps
// it as a Var. A negative TimeLength makes Convert.ToUInt32 throw OverflowException, which the
// catch below turns into LocationFrames.
var property = new TCmpDisc() { _trd = (TCmpTrend)BuildTrendAsObject(obj, buildContext, a), _scale = GetScale(GetNormalInfo(obj)), _timeSpan = (Var)(IsTimeVariable(GetNormalInfo(obj)) ? CreateVar(GetTimeLengthAddress(GetNormalInfo(obj)), GetDataSource(GetServices(buildContext)), GetYAxisInfo(GetServices(buildContext)), GetVisibleValue(GetServices(buildContext)), GetOutputValue(GetServices(buildContext)), GetEnableValue(GetServices(buildContext))) : BoxUInt(ToUnsigned(GetTimeLength(GetNormalInfo(obj))))) };
// The start position is bound only when it comes from a register. Unlike the three bindings below,
// it sets no _dscFlg bit.
if (IsStartPositionVar(GetNormalInfo(obj)))
{
property._startPos = (Var)CreateVar(GetStartPositionAddress(GetNormalInfo(obj)), GetDataSource(GetServices(buildContext)), GetYAxisInfo(GetServices(buildContext)), GetVisibleValue(GetServices(buildContext)), GetOutputValue(GetServices(buildContext)), GetEnableValue(GetServices(buildContext)));
}
// The browser, pre and next registers each pair one _dscFlg bit (8, 9, 10) with one Var field. A
// bit is set only in the same branch that fills its field, so the bit and the field always agree.
if (UsesBrowserReg(GetNormalInfo(obj)))
{
BitHelper.SetBitOn(ref property._dscFlg, 8);
property._brws = (Var)CreateVar(GetBrowserAddress(GetNormalInfo(obj)), GetDataSource(GetServices(buildContext)), GetYAxisInfo(GetServices(buildContext)), GetVisibleValue(GetServices(buildContext)), GetOutputValue(GetServices(buildContext)), GetEnableValue(GetServices(buildContext)));
}
if (UsesPreReg(GetNormalInfo(obj)))
{
BitHelper.SetBitOn(ref property._dscFlg, 9);
property._forwardCircles = (Var)CreateVar(GetPreAddress(GetNormalInfo(obj)), GetDataSource(GetServices(buildContext)), GetYAxisInfo(GetServices(buildContext)), GetVisibleValue(GetServices(buildContext)), GetOutputValue(GetServices(buildContext)), GetEnableValue(GetServices(buildContext)));
}
if (UsesNexReg(GetNormalInfo(obj)))
{
BitHelper.SetBitOn(ref property._dscFlg, 10);
property._backwardCircles = (Var)CreateVar(GetNexAddress(GetNormalInfo(obj)), GetDataSource(GetServices(buildContext)), GetYAxisInfo(GetServices(buildContext)), GetVisibleValue(GetServices(buildContext)), GetOutputValue(GetServices(buildContext)), GetEnableValue(GetServices(buildContext)));
}
return property;

}
catch (System.Exception)
{
// Any failure inside the try, including one from the nested builders, is rethrown as a
// LocationFrames. That exception carries the component's own location frame and the NormalInfo tab
// entry.
var e = new LocationState.LocationFrames();
SetLocationFrame(e, GetLocationFrame20(obj));
SetTabItemLocationFrame(e, FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveLocationTable.NormalInfo);
throw e;
}
}
/// <summary>
/// a is the DiskCurveModel, b the build context and c the position offset. The trend is filled in
/// only when the sampling channel has a SampleId.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static TCmpTrend BuildTrend(object a, object b, Vector c)
{
TCmpTrend property = default(TCmpTrend);
property = new TCmpTrend();
// The cast assumes the SamplingChannel is a SamplingChannelData. Its SampleId later keys both the
// build id lookup and the channel mapping.
Guid? sampleId = ((FenviDor.Hmi.Models.Components.Parts.SamplingChannel.SamplingChannelData)GetSamplingChannel(a)).SampleId;
if (!sampleId.HasValue)
{
// With no sample selected, the trend comes back freshly constructed: no chart, scales or channel
// parameters, and zero flags from this method.
return property;
}
Guid id = default(Guid);
id = sampleId.Value;
ApplyStartPositionFlags(ref property._trdFlg, GetNormalInfo(a));
property._lst = (TCmpChart)BuildChartAsObject(a, b, c);
property._trdFlg = GetTrendFlags(GetNormalInfo(a));
// _id is the sample's build id from the data sample service. It is looked up with the same Guid
// that BuildChartChannelParams receives on the next line.
property._id = LookupBuildId(GetBuildSource(GetServices(b)), id);
property._chInf = ChartChannelMapping.SamplingChannelMapper.BuildChartChannelParams(GetSamplingChannel(a), b, id, true);
// The time scale gets NormalInfo as well as the scale model, because BuildScale checks IsTimeVar
// and TimeLength when it sets the X subdivisions.
property._sclTime = (FenviDor.Build.Common.Structs.TimeScaleInf)BuildTimeScaleAsObject(GetNormalInfo(a), GetDiskCurveScaleInfo(a), b);
// The data scale receives the start side so that BuildYScale can choose the Y scale's orientation
// bits from it.
property._sclData = (FenviDor.Build.Common.Structs.DataScaleInf)BuildDataScaleAsObject(GetDiskCurveScaleInfo(a), b, GetStartPositionType(GetNormalInfo(a)));
FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel scale = (FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)GetDiskCurveScaleInfo(a);
// This step runs after _trdFlg has been assigned from GetTrendFlags, so bit 5 (and bit 6 below)
// stay in the final flags. Moving these blocks above that assignment would lose both bits.
if (IsLive(scale))
{
BitHelper.SetBitOn(ref property._trdFlg, 5);
// The live clock uses the scale model's live font and live time and date settings. Its text
// parameters come from TxtPrm.DefaultLeftTop.
property._nowClock = new ClockDisp() { _ft = (TFont)GetFont(GetLiveFontInfo(scale), b), _time = (TimeFmt)CreateTimeFormat(IsLiveShowTime(scale), GetLiveTimeFormat(scale), IsLiveShowDate(scale), GetLiveDateFormat(scale), GetLiveDateSeparator(scale)), _prm = (TxtPrm)GetDefaultTextParams() };
}
if (UsesTimeOrigin(GetNormalInfo(a)))
{
// Bit 6 marks the time origin binding, and it is set only together with _timeOrigin.
BitHelper.SetBitOn(ref property._trdFlg, 6);
property._timeOrigin = (Var)CreateVar(GetTimeOriginAddress(GetNormalInfo(a)), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
}
return property;
}
/// <summary>
/// a is NormalInfo. Unlike ApplyStartPositionFlags, this method ignores IsStartPositionVar, so a
/// fixed side is encoded even when the start position is also bound to a register.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static uint ComputeTrendFlags(object a)
{
uint flags = 0u;
// Each start side maps to a fixed bit pattern. Right sets bits 0 to 3 (3 | 12 = 15), Down sets 1
// | 4 = 5, and Left sets 2 | 8 = 10. Up and any other value match no case and return 0.
switch (GetStartPositionType(a))
{
case DiskCurveStartPositionType.Right:
flags |= 3u;
flags |= 12u;
break;
case DiskCurveStartPositionType.Down:
flags |= 1u;
flags |= 4u;
break;
case DiskCurveStartPositionType.Left:
flags |= 2u;
flags |= 8u;
break;
}
return flags;
}
/// <summary>
/// a is NormalInfo, b the scale model and c the build context. With UseTimeScale off, the result
/// has _flag 0 and neither a scale nor a format.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static TimeScaleInf BuildTimeScale(object a, object b, object c)
{
TimeScaleInf timeScale = new TimeScaleInf();
if (UsesTimeScale(b))
{
timeScale._flag |= 1u;
timeScale._scl = (ScaleInf)BuildScaleAsObject(a, b, c);
timeScale._time = (TimeFmt)BuildTimeFormatAsObject(b);
}
return timeScale;
}
/// <summary>
/// a is the scale model. The time format is packed into bits 4 and 5 (Hour_Min_Second 16, Hour_Min
/// 32, with milliseconds both, 48). The date format is packed as a code from 1 to 7 in the low
/// three bits. For example, Hour_Min_Second with DDMM gives 16 | 4 = 20 before the time-and-date
/// bits below.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static TimeFmt BuildScaleTimeFormat(object a)
{
TimeFmt format = new TimeFmt();
if (!UsesFormats(a))
{
// With UseFormats off, both the flags and the separator are left as constructed, even if the time
// or date format switches are on.
return format;
}
if (UsesTimeFormat(a))
{
switch (GetTimeFormat(a))
{
case TimeFormat.Hour_Min_Second_Millisecond:
format._flag |= 48u;
break;
case TimeFormat.Hour_Min_Second:
format._flag |= 16u;
break;
case TimeFormat.Hour_Min:
format._flag |= 32u;
break;
}
}
// Without a date format, the method returns before the separator is chosen and before bits 12 and
// 13 are touched, even when a time format is set.
if (!UsesDateFormat(a))
{
return format;
}
switch (GetDateFormatType(a))
{
case DateFormatType.MMDD:
format._flag |= 5u;
break;
case DateFormatType.DDMM:
format._flag |= 4u;
break;
case DateFormatType.DD:
format._flag |= 6u;
break;
case DateFormatType.MMDDYY:
format._flag |= 1u;
break;
case DateFormatType.DDMMYY:
format._flag |= 2u;
break;
case DateFormatType.YYMMDD:
format._flag |= 3u;
break;
case DateFormatType.YYYYMMDD:
// These four date types share code 7. ComputeTimeWidth groups them the same way, giving each a
// width of 10.
case DateFormatType.Short:
case DateFormatType.Normal:
case DateFormatType.HhYyyyMm:
format._flag |= 7u;
break;
}
if (UsesTimeFormat(a))
{
// SetBitOn is called for positions 12 and 13 only when both a date format and a time format are in
// use.
BitHelper.SetBitOn(ref format._flag, 12);
BitHelper.SetBitOn(ref format._flag, 13);
}
char separator;
// Line and SquigglyLine both map to '-'. Any other value, including one outside the listed cases,
// leaves the separator as '\0'.
switch (GetDateSeparator(a))
{
case DateSeparatorType.Slash:
separator = '/';
break;
case DateSeparatorType.Line:
case DateSeparatorType.SquigglyLine:
separator = '-';
break;
case DateSeparatorType.Dot:
separator = '.';
break;
default:
separator = '\0';
break;
}
format._sepChar = separator;
return format;
}
/// <summary>
/// a is the trend flag word and b is NormalInfo. When the start position is register-bound, a is
/// left unchanged. Otherwise the method ORs in the upper part of the pattern ComputeTrendFlags uses
/// for the same side (Right 12 of 15, Down 4 of 5, Left 8 of 10), and Up adds nothing.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static void ApplyStartPositionFlags(ref uint a, object b)
{
if (IsStartPositionVar(b))
{
return;
}
switch (GetStartPositionType(b))
{
case DiskCurveStartPositionType.Right:
a = a | 12u;
break;
case DiskCurveStartPositionType.Down:
a = a | 4u;
break;
case DiskCurveStartPositionType.Left:
a = a | 8u;
break;
}
}
/// <summary>
/// a is the DiskCurveModel, b the build context and c the offset. Bit 18 (262144) is always set.
/// Every other flag depends on the model.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static TCmpChart BuildChart(object a, object b, Vector c)
{
TCmpChart chart = new TCmpChart();
chart._flag |= 262144u;
// The chart rectangle is the display position shifted by c through GetBoundsOffset.
chart._rt = (FenviDor.Build.Common.Structs.Rect)OffsetPosition(GetPosition(GetDisplaySettings(a)), c);
chart._bkgrd = (ChartBkGrdInf)BuildChartBackgroundAsObject(GetDiskCurveScaleInfo(a), b);
chart._vernier = (VernierInf)BuildVernierAsObject(GetNormalInfo(a), b);
chart._zoom = (ZoomCtrl)BuildZoomAsObject(GetNormalInfo(a), b);
// The display condition comes from DisplaySettings.Settings and is built with the same five
// services as the register bindings.
chart._dspCtrl = (CondCtrl)CreateCondCtrl(GetSettings(GetDisplaySettings(a)), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
// The pause register is bound on every build. No flag bit records it.
chart._pause = (Var)CreateVar(GetPauseAddress(GetNormalInfo(a)), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
if (UsesHiddenReg(GetSamplingChannel(a)))
{
// Bit 20 (1048576) marks a hidden-channel register. Its address is compiled through
// RegisterCompiler with a final argument of false.
chart._flag |= 1048576u;
chart._hideChn = AddressCompiler.RegisterCompiler.tLFZMMXjVV(GetChannelHiddenAddress(GetSamplingChannel(a)), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)), false);
}
if (IsExportCsv(GetExportCsvInfo(GetHistoryDataQueryInfo(a))))
{
// Bit 19 marks the CSV export configuration built from the history query's export settings.
BitHelper.SetBitOn(ref chart._flag, 19);
chart._loadCsv = (Db2Csv)CreateLoadCsv(GetExportCsvInfo(GetHistoryDataQueryInfo(a)), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
}
// The conditions run left to right, so UsesOutput is reached only after OutputSettings has been
// checked for null.
if (CanOutputSettings(GetSettings(GetDisplaySettings(a))) && GetOutputSettings(GetSettings(GetDisplaySettings(a))) != null && UsesOutput(GetOutputSettings(GetSettings(GetDisplaySettings(a)))))
{
BitHelper.SetBitOn(ref chart._flag, 30);
chart._output = OutputControlBuilder.OutputControlFactory.BuildOutputControl((FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData)GetOutputSettings(GetSettings(GetDisplaySettings(a))), (BuildContexts.IBuildContext)b);
}
return chart;
}
/// <summary>
/// a is NormalInfo and b the build context. The two zoom modes are independent bits, so enabling
/// both gives _flag 3. Only register zoom binds a Var.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static ZoomCtrl BuildZoom(object a, object b)
{
ZoomCtrl zoom = new ZoomCtrl();
if (IsTwoTouchZoom(a))
{
zoom._flag |= 1u;
}
if (IsRegisterControlZoom(a))
{
zoom._flag |= 2u;
zoom._zoomVal = (Var)CreateVar(GetRegisterControlZoom(a), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
}
return zoom;
}
/// <summary>
/// a is the scale model. The local device is fetched once to supply ColorBits for each color
/// conversion. The background and the scale area each add their own bit (1 and 2).
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static ChartBkGrdInf BuildChartBackground(object a, object b)
{
ChartBkGrdInf background = new ChartBkGrdInf();
ILocalDevice device = (ILocalDevice)GetLocalDevice21(GetYAxisInfo(GetServices(b)));
if (UsesBackgroundColor(a))
{
background._flag |= 1u;
// _bk and _pat receive the same converted color, and the brush's own _flag is 1.
background._bkgrdBrh = new TBrush() { _flag = 1u, _bk = ToColor(GetBackgroundColor(a), GetColorBits(device), CheckBuildService(GetBuildService())), _pat = ToColor(GetBackgroundColor(a), GetColorBits(device), CheckBuildService(GetBuildService())) };
}
if (IsScaleAreaColor(a))
{
background._flag |= 2u;
background._scaleBrh = new TBrush() { _flag = 1u, _bk = ToColor(GetScaleAreaColor(a), GetColorBits(device), CheckBuildService(GetBuildService())), _pat = ToColor(GetScaleAreaColor(a), GetColorBits(device), CheckBuildService(GetBuildService())) };
}
return background;
}
/// <summary>
/// a is NormalInfo. With the cursor off, an empty VernierInf is returned. The device is still
/// fetched but goes unused.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static VernierInf BuildVernier(object a, object b)
{
VernierInf vernier = new VernierInf();
ILocalDevice device = (ILocalDevice)GetLocalDevice21(GetYAxisInfo(GetServices(b)));
if (IsUseCursor(a))
{
// The cursor uses two register bindings, one for its visibility and one for its data area. Its pen
// is drawn in CursorColor at width 1.
vernier._dspCtrl = (Var)CreateVar(GetCursorVisibility(a), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
vernier._output = (Var)CreateVar(GetCursorDataArea(a), GetDataSource(GetServices(b)), GetYAxisInfo(GetServices(b)), GetVisibleValue(GetServices(b)), GetOutputValue(GetServices(b)), GetEnableValue(GetServices(b)));
vernier._pen = new TPen() { _c = ToColor(GetCursorColor(a), GetColorBits(device), CheckBuildService(GetBuildService())), _flag = 1, _width = 1 };
}
return vernier;
}
/// <summary>
/// a is the scale model and c is the start side, passed through to BuildYScale. With IsScaleY off,
/// the result carries neither a flag nor a scale.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static DataScaleInf BuildDataScale(object a, object b, DiskCurveStartPositionType c)
{
DataScaleInf dataScale = new DataScaleInf();
if (IsScaleY(a))
{
// Only the Channel Y-scale type sets flag 2. Any other type leaves _flag at 0 but still builds the
// scale.
if (GetYScaleValueType(a) == TrendChartYScaleValueType.Channel)
{
dataScale._flag = 2u;
}
dataScale._scl = (ScaleInf)CreateScaleInfo(a, b, c);
}
return dataScale;
}
/// <summary>
/// a is NormalInfo, b the scale model and c the build context. Bits 0 and 5, 768 (256 | 512) and
/// 2048 are always set. Bit 3 is set only when IsUseFlagX is on.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static ScaleInf BuildScale(object a, object b, object c)
{
ScaleInf scale = new ScaleInf();
ILocalDevice device = (ILocalDevice)GetLocalDevice21(GetYAxisInfo(GetServices(c)));
BitHelper.SetBitOn(ref scale._flag, 0);
if (IsUseFlagX(b))
{
BitHelper.SetBitOn(ref scale._flag, 3);
}
BitHelper.SetBitOn(ref scale._flag, 5);
scale._flag |= 768u;
scale._flag |= 2048u;
scale._pen = new TPen();
// X subdivisions are set only for a fixed time length above 24. A TimeLength of 25 uses
// SubScaleBitsectionX, while 24, or any length taken from a register, leaves _nDivs1 as
// constructed.
if (!IsTimeVariable(a) && GetTimeLength(a) > 24)
{
scale._nDivs1 = (uint)GetSubScaleBisectionX(b);
}
scale._len1 = (uint)GetTimeMainScale(b);
scale._nDivs2 = 1u;
// _nInts receives ComputeTimeWidth's character count for the time label. For example, Hour_Min
// with MMDDYY gives 8.
scale._nInts = GetTimeWidth(b);
scale._ft = (TFont)GetFont(GetFontInfoTime(b), c);
// Only the first grid pen can carry ScaleTimeColor. On the path through BuildTimeScale,
// UseTimeScale is already true, so that pen is colored there. The second pen is always blank.
scale._gridPens[0] = UsesTimeScale(b) ? new TPen() { _c = ToColor(GetScaleTimeColor(b), GetColorBits(device), CheckBuildService(GetBuildService())), _flag = 1, _width = 1 } : new TPen();
scale._gridPens[1] = new TPen();
return scale;
}
/// <summary>
/// a is the scale model. The result is the larger of the time label width and the date label width,
/// in characters, or 0 when UseFormats is off.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static uint ComputeTimeWidth(object a)
{
uint timeWidth = 0u;
uint dateWidth = 0u;
if (!UsesFormats(a))
{
return 0u;
}
if (UsesTimeFormat(a))
{
switch (GetTimeFormat(a))
{
case TimeFormat.Hour_Min_Second_Millisecond:
timeWidth = 12u;
break;
case TimeFormat.Hour_Min_Second:
timeWidth = 8u;
break;
case TimeFormat.Hour_Min:
timeWidth = 5u;
break;
default:
// An enum value outside the listed cases throws InvalidOperationException when the time format is
// enabled. The message is a fixed prefix followed by the value's name.
throw new InvalidOperationException((string)ConcatStrings("未知时间类型", GetTimeFormat(a).ToString()));
}
}
if (UsesDateFormat(a))
{
switch (GetDateFormatType(a))
{
case DateFormatType.MMDD:
case DateFormatType.DDMM:
dateWidth = 5u;
break;
case DateFormatType.DD:
dateWidth = 2u;
break;
case DateFormatType.MMDDYY:
case DateFormatType.DDMMYY:
case DateFormatType.YYMMDD:
dateWidth = 8u;
break;
case DateFormatType.YYYYMMDD:
case DateFormatType.Short:
case DateFormatType.Normal:
case DateFormatType.HhYyyyMm:
dateWidth = 10u;
break;
default:
// Date types get the same treatment: an unlisted value throws only when the date format is
// enabled.
throw new InvalidOperationException((string)ConcatStrings("未知时间类型", GetDateFormatType(a).ToString()));
}
}
// The two widths are compared, not added. Hour_Min_Second (8) with YYYYMMDD (10) returns 10, and
// Hour_Min_Second_Millisecond (12) with DD (2) returns 12.
if (timeWidth > dateWidth)
{
return timeWidth;
}
return dateWidth;
}
/// <summary>
/// a is the scale model, b the build context and c the start side. Bits 0 and 1 are always set. The
/// subscale option adds 4, the labels add 8, and the grid adds 32 and 16384.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
private static ScaleInf BuildYScale(object a, object b, DiskCurveStartPositionType c)
{
ScaleInf scale = new ScaleInf();
ILocalDevice device = (ILocalDevice)GetLocalDevice21(GetYAxisInfo(GetServices(b)));
BitHelper.SetBitOn(ref scale._flag, 0);
BitHelper.SetBitOn(ref scale._flag, 1);
if (IsUseSubScaleY(a))
{
scale._flag |= 4u;
}
if (IsUseFlagY(a))
{
scale._flag |= 8u;
}
if (IsYShowGrid(a))
{
scale._flag |= 32u;
scale._flag |= 16384u;
}
// The Y-scale orientation follows the start side. Up (and Point, a new curve's start at the top)
// and Down set 2048, Right and Left set 256.
switch (c)
{
case DiskCurveStartPositionType.Up:
case DiskCurveStartPositionType.Point:
case DiskCurveStartPositionType.Down:
scale._flag |= 2048u;
break;
case DiskCurveStartPositionType.Right:
case DiskCurveStartPositionType.Left:
scale._flag |= 256u;
break;
}
scale._pen = new TPen() { _flag = 1, _width = 1 };
// The main Y divisions are always taken from the model. The subdivisions, digit counts and font
// fall back to 0 or a new TFont when their option is off. For example, with IsUseFlagY off, _nInts
// and _nDecs are 0.
scale._nDivs1 = (uint)GetMainScaleBisectionY(a);
scale._nDivs2 = (uint)(IsUseSubScaleY(a) ? GetSubScaleBisectionY(a) : 0);
scale._nInts = (uint)(IsUseFlagY(a) ? GetInteger(a) : 0);
scale._nDecs = (uint)(IsUseFlagY(a) ? GetDecimal(a) : 0);
scale._ft = (TFont)(IsUseFlagY(a) ? GetFont(GetFontInfoY(a), b) : new TFont());
// Both grid pens use YGridColor and differ only in _flag (1 versus 3). Both are blank when the
// grid is off.
scale._gridPens[0] = IsYShowGrid(a) ? new TPen() { _c = ToColor(GetYGridColor(a), GetColorBits(device), CheckBuildService(GetBuildService())), _flag = 1, _width = 1 } : new TPen();
scale._gridPens[1] = IsYShowGrid(a) ? new TPen() { _c = ToColor(GetYGridColor(a), GetColorBits(device), CheckBuildService(GetBuildService())), _flag = 3, _width = 1 } : new TPen();
return scale;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildTrendAsObject(object a, object b, System.Windows.Vector c)
{
return BuildTrend(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetNormalInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel)a).NormalInfo;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetScale(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).Scale;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsTimeVariable(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).IsTimeVar;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetTimeLength(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).TimeLength;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static uint ToUnsigned(int a)
{
return System.Convert.ToUInt32(a);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BoxUInt(uint a)
{
return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(a);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetTimeLengthAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).TimeLengthAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetServices(object a)
{
return ((BuildContexts.IBuildContext)a).Services;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetDataSource(object a)
{
return ((BuildServices.HmiServiceContainer)a).RegisterTableService();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetYAxisInfo(object a)
{
return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetVisibleValue(object a)
{
return ((BuildServices.HmiServiceContainer)a).AddressLabelService();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetOutputValue(object a)
{
return ((BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetEnableValue(object a)
{
return ((BuildServices.HmiServiceContainer)a).SessionCache();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateVar(object a, object b, object c, object f, object g, object i)
{
return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsStartPositionVar(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).IsStartPositionVar;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetStartPositionAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).StarPositionAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesBrowserReg(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).UseBrowserReg;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetBrowserAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).BrowserAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesPreReg(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).UsePreReg;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetPreAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).PreAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesNexReg(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).UseNexReg;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetNexAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).NexAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetLocationFrame20(object a)
{
return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetLocationFrame(object a, object b)
{
((LocationState.LocationFrames)a).ComponentLocationFrame = (FenviDor.Hmi.Models.Components.ComponentLocationFrame)b;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static void SetTabItemLocationFrame(object a, object b)
{
((LocationState.LocationFrames)a).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)b;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetSamplingChannel(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel)a).SamplingChannel;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildChartAsObject(object a, object b, System.Windows.Vector c)
{
return BuildChart(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static uint GetTrendFlags(object a)
{
return ComputeTrendFlags(a);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetBuildSource(object a)
{
return ((BuildServices.HmiServiceContainer)a).DataSampleService();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static uint LookupBuildId(object a, System.Guid b)
{
return ((DataSamples.IDataSampleService)a).GetBuildId(b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetDiskCurveScaleInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel)a).DiskCurveScaleInfo;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildTimeScaleAsObject(object a, object b, object c)
{
return BuildTimeScale(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Components.Parts.DiskCurvePart.DiskCurveStartPositionType GetStartPositionType(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).StartPositionType;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildDataScaleAsObject(object a, object b, FenviDor.Hmi.Components.Parts.DiskCurvePart.DiskCurveStartPositionType c)
{
return BuildDataScale(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsLive(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsLive;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetLiveFontInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveFontInfo;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetFont(object a, object b)
{
return FontRecords.FontMapper.BuildTFont(a, b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsLiveShowTime(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveShowTime;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat GetLiveTimeFormat(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveTimeFormat;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsLiveShowDate(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveShowDate;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Configurations.DateFormatType GetLiveDateFormat(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveDateFormat;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Configurations.DateSeparatorType GetLiveDateSeparator(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).LiveDateSeparator;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateTimeFormat(bool a, FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartTimeFormat b, bool c, FenviDor.Hmi.Configurations.DateFormatType f, FenviDor.Hmi.Configurations.DateSeparatorType g)
{
return App.TrendChart.TrendChartHelper.BuildTimeFormat(a, b, c, f, g);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetDefaultTextParams()
{
return FenviDor.Build.Common.Structs.TxtPrm.DefaultLeftTop();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesTimeOrigin(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).UseTimeOrigin;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetTimeOriginAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).TimeOriginAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesTimeScale(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).UseTimeScale;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildScaleAsObject(object a, object b, object c)
{
return BuildScale(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildTimeFormatAsObject(object a)
{
return BuildScaleTimeFormat(a);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesFormats(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).UseFormats;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesTimeFormat(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).UseTimeFormat;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat GetTimeFormat(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).TimeFormat;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesDateFormat(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).UseDateFormat;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Configurations.DateFormatType GetDateFormatType(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).DateFormatType;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Configurations.DateSeparatorType GetDateSeparator(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).DateSeparator;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetDisplaySettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel)a).DisplaySettings;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetPosition(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object OffsetPosition(object a, System.Windows.Vector b)
{
return GraphicsLayout.PositionExtensions.GetBoundsOffset(a, b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildChartBackgroundAsObject(object a, object b)
{
return BuildChartBackground(a, b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildVernierAsObject(object a, object b)
{
return BuildVernier(a, b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object BuildZoomAsObject(object a, object b)
{
return BuildZoom(a, b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetSettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateCondCtrl(object a, object b, object c, object f, object g, object i)
{
return ConditionControls.ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetPauseAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).PauseAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesHiddenReg(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.SamplingChannel.SamplingChannelData)a).UseHiddenReg;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetChannelHiddenAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.SamplingChannel.SamplingChannelData)a).ChannelHiddenAddress;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetHistoryDataQueryInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel)a).HistoryDataQueryInfo;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetExportCsvInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryModel)a).ExportCSVInfo;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsExportCsv(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel)a).IsExportCSV;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateLoadCsv(object a, object b, object c, object f, object g, object i)
{
return CsvExport.CsvExportBuilder2.BuildCsvExportConfig((FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel)a, b, c, f, g, i);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool CanOutputSettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a).CanOutputSettings;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetOutputSettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a).OutputSettings;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesOutput(object a)
{
return ((FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData)a).UseOutput;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsTwoTouchZoom(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).IsTwoTouchZoom;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsRegisterControlZoom(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).IsRegisterControlZoom;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetRegisterControlZoom(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).RegisterControlZoom;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetLocalDevice21(object a)
{
return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool UsesBackgroundColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsBackgroundColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetBackgroundColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).BackgroundColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetColorBits(object a)
{
return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetBuildService()
{
return FenviDor.Build.BuildService.Instance;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool CheckBuildService(object a)
{
return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static uint ToColor(object a, int b, bool c)
{
return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsScaleAreaColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsScaleAeraColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetScaleAreaColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).ScaleAeraColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsUseCursor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).IsUseCursor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetCursorVisibility(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).CursorVisibility;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetCursorDataArea(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).CursorDataArea;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetCursorColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal.DiskCurveNormalModel)a).CursorColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsScaleY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsScaleY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartYScaleValueType GetYScaleValueType(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).YScaleValueType;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object CreateScaleInfo(object a, object b, FenviDor.Hmi.Components.Parts.DiskCurvePart.DiskCurveStartPositionType c)
{
return BuildYScale(a, b, c);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsUseFlagX(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsUseFlagX;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetSubScaleBisectionX(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).SubScaleBitsectionX;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetTimeMainScale(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).TimeMainScale;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static uint GetTimeWidth(object a)
{
return ComputeTimeWidth(a);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetFontInfoTime(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).FontInfoTime;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetScaleTimeColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).ScaleTimeColor;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object ConcatStrings(object a, object b)
{
return string.Concat((string)a, (string)b);
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsUseSubScaleY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsUseSubScaleY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsUseFlagY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsUseFlagY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static bool IsYShowGrid(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).IsYShowGrid;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetMainScaleBisectionY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).MainScaleBisectionY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetSubScaleBisectionY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).SubScaleBitsectionY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetInteger(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).Interge;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static int GetDecimal(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).Decimal;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetFontInfoY(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).FontInfoY;
}
[MethodImpl(MethodImplOptions.NoInlining)]
internal static object GetYGridColor(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel)a).YGridColor;
}
}
}

/*
 * Converts a trend chart model into the build structs `TCmpTrend` and `TCmpChart`. `BuildTrend` is
 * the entry point: it first calls `BuildChart` for the drawing-area part, then starts its flag
 * word from `GetTrendFlags` and adds the sampling channel, scales, history query and optional
 * features. Each optional feature sets a flag bit and fills its matching field, so the two are set
 * together. `BuildTimeFormat` packs the live-clock time and date options into a `TimeFmt`. Most
 * register and variable fields are built through the same five services taken from the build
 * context.
 */
using System;
using BuildContexts;
using BuildErrors;
using BuildIdentity;
using ChannelOffsets;
using ConditionControlBuild;
using VarConversion;
using CsvExport;
using CursorLayoutBuilder;
using DeviceHosting;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Locating;
using FontRecords;
using HistoryQueryConversion;
using TrendChartScaleBuild;
using OutputBuilding;
using PdfExport;
using RectHelpers;
using VariableFactories;

namespace TrendChartBuilding
{
	/// <summary>
	/// トレンドチャートモデルからビルド用構造体を生成するメソッド群
	/// </summary>
	internal static class TrendChartStructBuilder
	{
		/// <summary>
		/// トレンド構造体を生成する
		/// </summary>
		/// <param name="cm">トレンドチャートモデル</param>
		/// <param name="cs">ビルドコンテキスト</param>
		/// <param name="ofst">オフセット</param>
		/// <returns>トレンド構造体</returns>
		public static TCmpTrend BuildTrend(
			this object cm,
			object cs,
			System.Windows.Vector ofst
		)
		{
			TrendChartScaleModel sclInf=null;
			TrendChartNormalModel tInf=null;
			Guid? smp=null;
			try {
				// The casts assume `cm` is a `TrendChartModel` and `cs` a `BuildContext`; a wrong
				// type throws here and is turned into the located exception below.
				TrendChartModel chart=(TrendChartModel)cm;
				StudioServiceContainer sv=(StudioServiceContainer)((BuildContext)cs).Services;
				tInf=(TrendChartNormalModel)chart.TrendChartNormalInfo;

				TCmpTrend trd=new TCmpTrend();
				// The chart part is built first, so any failure inside `BuildChart` is also
				// reported through this method's catch block.
				trd._lst=cm.BuildChart(cs,ofst);
				// The flag word starts from the direction bits, and later steps only OR more bits
				// into it.
				trd._trdFlg=GetTrendFlags(tInf);
				//サンプリングチャネル
				smp=((SamplingChannelData)chart.SamplingChannel).SampleId;
				// Without a sample id, `_id` keeps its default value and `_chInf` gets an empty
				// offset table.
				if (smp.HasValue) {
					trd._id=((BuildIdProvider)sv.GetDataSampleService()).GetBuildId(smp.Value);
				}
				trd._chInf=smp.HasValue ? ChannelOffsetCollector.CollectChannelOffsets(chart.SamplingChannel,cs,smp.Value,false) : new ChartChnPrmOffsTab();
				//時間軸目盛り
				trd._sclTime=(TimeScaleInf)TrendChartScaleBuilder.BuildTimeScale(chart.TrendChartScaleInfo,cs,tInf.Direction);
				//データ目盛り
				trd._sclData=(DataScaleInf)TrendChartScaleBuilder.BuildYDataScale(chart.TrendChartScaleInfo,cs,tInf.Direction);
				trd._sch=(SerchCtrl)HistoryQueryConverter.BuildQuery(chart.HistoryDataQueryInfo,cs);
				//チャートに表示する時間
				if (tInf.IsTimeSpan) {
					// A constant span is stored as an Int32 variable; otherwise the span is read
					// at run time from the configured address.
					trd._timeSpan=tInf.TimeSpanType==ValuesType.Constant ?
						(Var)ValueConverter2.ToVarFromInt32(tInf.TimeSpan) :
						(Var)RegisterAddressBuilder.BuildVar(
							tInf.TimeSpanAddress,
							sv.GetTempStore(),
							sv.GetHmiProjectBuilder(),
							sv.GetAddressLabelService(),
							sv.GetVariableService(),
							sv.GetTagLibraryUpdater()
						);
				}
				//現在時刻表示
				sclInf=(TrendChartScaleModel)chart.TrendChartScaleInfo;
				// A live clock sets bit 5 and a clock display positioned at the left top, whose
				// format comes from `BuildTimeFormat`.
				if (sclInf.IsLive) {
					BitHelper.SetBitOn(ref trd._trdFlg,5);
					trd._nowClock=new ClockDisp() {
						_ft=(TFont)ReadonlyFontMapper.ToBuildFont(sclInf.LiveFontInfo,cs),
						_time=BuildTimeFormat(
							sclInf.LiveShowTime,
							sclInf.LiveTimeFormat,
							sclInf.LiveShowDate,
							sclInf.LiveDateFormat,
							sclInf.LiveDateSeparator
						),
						_prm=TxtPrm.DefaultLeftTop(),
					};
				}
				//ブラウザレジスタ
				if (tInf.IsTimeSpan && tInf.UseBrowserReg) {
					// The browser register is built only when a time span is shown.
					BitHelper.SetBitOn(ref trd._trdFlg,7);
					trd._brws=(Var)RegisterAddressBuilder.BuildVar(
						tInf.BrowserAddress,
						sv.GetTempStore(),
						sv.GetHmiProjectBuilder(),
						sv.GetAddressLabelService(),
						sv.GetVariableService(),
						sv.GetTagLibraryUpdater()
					);
				}
				//履歴ファイル番号
				if (tInf.DisplayType==TrendChartDisplayType.History) {
					// History display mode adds bit 8 and a file-number register built from
					// `HistoryFileAddress`.
					BitHelper.SetBitOn(ref trd._trdFlg,8);
					trd._historyMode=new HistoryMode() {
						_fileNo=RegisterAddressBuilder.BuildRegister(
							tInf.HistoryFileAddress,
							sv.GetTempStore(),
							sv.GetHmiProjectBuilder(),
							sv.GetAddressLabelService(),
							sv.GetVariableService(),
							sv.GetTagLibraryUpdater(),
							false
						),
					};
				}
				//ロールバック
				if (tInf.IsRollBack && !tInf.IsTimeSpan) {
					// Rollback applies only without a time span, so bit 10 and the browser
					// register bit 7 are never both set.
					BitHelper.SetBitOn(ref trd._trdFlg,10);
					trd._rollback=(Var)ValueConverter2.ToVarFromInt32(tInf.RollBackPoint);
				}
				return trd;
			} catch (Exception) {
				// The new exception carries the component's location frame and the normal-info tab
				// frame; the caught exception itself is not attached.
				LocatedBuildException ex=new LocatedBuildException();
				ex.SetLocationFrame((ComponentLocationFrame)((ComponentBaseModel)cm).GetLocationFrame());
				ex.SetTabItemFrame((TabItemLocationFrame)TrendChartLocationTable.NormalInfo);
				throw ex;
			}
		}

		/// <summary>
		/// 時刻表示形式を生成する
		/// </summary>
		/// <param name="isUse">時刻を表示する</param>
		/// <param name="typ">時刻の表示形式</param>
		/// <param name="isDate">日付を表示する</param>
		/// <param name="df">年月日の表示形式</param>
		/// <param name="ds">年月日のセパレータ</param>
		/// <returns>時刻表示形式構造体</returns>
		public static TimeFmt BuildTimeFormat(
			bool isUse,
			TrendChartTimeFormat typ,
			bool isDate,
			DateFormatType df,
			DateSeparatorType ds
		)
		{
			// Time bits and date bits share `_flag`. Example: `HH_MM` with `YYYYMMDD` gives 16|5 =
			// 21 before bit 12 is added for showing both.
			TimeFmt ret=new TimeFmt();

			// An unknown time format throws only when time display is on; if `isUse` is false,
			// `typ` is ignored.
			if (isUse) {
				switch (typ) {
					case TrendChartTimeFormat.HH_MM_SS : {
						ret._flag |=32u;
						break;
					}
					case TrendChartTimeFormat.HH_MM : {
						ret._flag |=16u;
						break;
					}
					case TrendChartTimeFormat.MM_SS : {
						ret._flag |=64u;
						break;
					}
					default:
						throw new InvalidOperationException("时间格式异常:"+typ.ToString());
				}
			}
			if (isDate) {
				char sp='\0';
				// This switch has no default, so an unlisted date format adds no date bits and
				// does not throw.
				switch (df) {
					case DateFormatType.YYYYMMDD :{
						ret._flag |=5u;
						break;
					}
					case DateFormatType.MMDDYYYY :{
						ret._flag |=4u;
						break;
					}
					case DateFormatType.DDMMYYYY :{
						ret._flag |=6u;
						break;
					}
					case DateFormatType.MMDD :{
						ret._flag |=1u;
						break;
					}
					case DateFormatType.DDMM :{
						ret._flag |=2u;
						break;
					}
					case DateFormatType.YYMMDD :{
						ret._flag |=3u;
						break;
					}
					case DateFormatType.MMDDYY :{
						ret._flag |=7u;
						break;
					}
				}
				//時刻と日付を両方表示
				if (isUse) {
					// Bit 12 marks that both time and date are shown; it is set only when both
					// `isUse` and `isDate` are true.
					BitHelper.SetBitOn(ref ret._flag,12);
				}
				//年月日のセパレータ
				switch (ds) {
					case DateSeparatorType.Slash : {
						sp='/';
						break;
					}
					case DateSeparatorType.Hyphen : {
						sp='-';
						break;
					}
					case DateSeparatorType.Dot : {
						sp='.';
						break;
					}
				}
				// The separator is written only when the date is shown; otherwise `_sepChar` keeps
				// its default.
				ret._sepChar=sp;
			}
			return ret;
		}

		/// <summary>
		/// 表示方向からトレンドフラグを求める
		/// </summary>
		/// <param name="typ">トレンドチャート通常設定</param>
		/// <returns>トレンドフラグ</returns>
		private static uint GetTrendFlags(object typ)
		{
			uint ret=0;

			// Only `Left` and `Up` are accepted; any other direction throws. For `Left` the result
			// is 3|16 = 19; for `Up` it is 1|12|16 = 29.
			TrendChartDirectionType dir=((TrendChartNormalModel)typ).Direction;
			if (dir==TrendChartDirectionType.Left) {
				ret |=3u;
			} else if (dir==TrendChartDirectionType.Up) {
				ret |=1u;
				ret |=12u;
			} else {
				throw new InvalidOperationException("方向未定义:"+dir.ToString());
			}
			// Bit value 16 is added for both accepted directions.
			ret |=16u;
			return ret;
		}

		/// <summary>
		/// チャート構造体を生成する
		/// </summary>
		/// <param name="cm">トレンドチャートモデル</param>
		/// <param name="cs">ビルドコンテキスト</param>
		/// <param name="ofst">オフセット</param>
		/// <returns>チャート構造体</returns>
		public static TCmpChart BuildChart(
			this object cm,
			object cs,
			System.Windows.Vector ofst=default(System.Windows.Vector)
		)
		{
			TrendChartModel chart=(TrendChartModel)cm;
			TrendChartNormalModel tInf=(TrendChartNormalModel)chart.TrendChartNormalInfo;
			DisplaySettingsWithConditionModel dsp=(DisplaySettingsWithConditionModel)chart.DisplaySettings;

			TCmpChart ret=new TCmpChart();
			if (tInf.IsScrollBar) {
				ret._flag |=16u;
			}
			if (tInf.IsDelimitScreen) {
				ret._flag |=32u;
			}
			// This bit is set on every chart, whatever the settings.
			ret._flag |=262144u;
			// The chart rectangle is the display position moved by `ofst`. With the default zero
			// vector, the stored position is used as it is.
			ret._rt=(FenviDor.Build.Common.Structs.Rect)LayoutExtensions.GetBoundsWithOffset(dsp.Position,ofst);
			//スクロールバーの幅を補正
			if (tInf.IsScrollBar) {
				// The scroll bar height is taken from the bottom edge. For example, `_y2` 200 with
				// width 20 becomes 180. `Convert.ToInt16` throws if the width does not fit in
				// Int16.
				ret._rt._y2 -=Convert.ToInt16(tInf.ScrollBarWidth);
			}
			// The width is stored even when the scroll bar is off.
			ret._brwsWd=Convert.ToUInt32(tInf.ScrollBarWidth);
			if (!tInf.IsTimeSpan) {
				// The sample count is used only without a time span; with a time span `_nDsps`
				// stays 0.
				ret._nDsps=(uint)tInf.MaxSamples;
			}
			//背景
			ret._bkgrd=(ChartBkGrdInf)TrendChartScaleBuilder.BuildChartBackground(chart.TrendChartScaleInfo,cs);
			//カーソル
			ret._vernier=CursorConfigBuilder.BuildVernierInfo(chart.TrendChartCursorWindow,cs,dsp.Position,ofst);
			// Zoom control is built from the normal settings, not from the cursor window.
			ret._zoom=(ZoomCtrl)CursorConfigBuilder.BuildZoomControl(tInf,cs);

			StudioServiceContainer sv=(StudioServiceContainer)((BuildContext)cs).Services;
			//表示条件
			ret._dspCtrl=(CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(
				dsp.Settings,
				sv.GetTempStore(),
				sv.GetHmiProjectBuilder(),
				sv.GetAddressLabelService(),
				sv.GetVariableService(),
				sv.GetTagLibraryUpdater()
			);
			//一時停止
			ret._pause=(Var)RegisterAddressBuilder.BuildVar(
				tInf.PauseAddress,
				sv.GetTempStore(),
				sv.GetHmiProjectBuilder(),
				sv.GetAddressLabelService(),
				sv.GetVariableService(),
				sv.GetTagLibraryUpdater()
			);
			//チャネル非表示レジスタ
			SamplingChannelData ch=(SamplingChannelData)chart.SamplingChannel;
			// Bit 1048576 and `_hideChn` are set together, only when a hidden-channel register is
			// in use.
			if (ch.UseHiddenReg) {
				ret._flag |=1048576u;
				ret._hideChn=RegisterAddressBuilder.BuildRegister(
					ch.ChannelHiddenAddress,
					sv.GetTempStore(),
					sv.GetHmiProjectBuilder(),
					sv.GetAddressLabelService(),
					sv.GetVariableService(),
					sv.GetTagLibraryUpdater(),
					false
				);
				// The register's flag is changed after `BuildRegister` returns, so this setting is
				// applied on top of what the builder wrote.
				BitHelper.SetBits(ref ret._hideChn._flag,12,4,0);
			}
			//CSV出力
			HistoryDataQueryModel hq=(HistoryDataQueryModel)chart.HistoryDataQueryInfo;
			// CSV and PDF export are checked on their own, so either, both or neither may be set.
			if (((ExportCSVModel)hq.ExportCSVInfo).IsExportCSV) {
				ret._flag |=524288u;
				ret._loadCsv=(Db2Csv)CsvExportMapper.CreateCsvOptions(
					hq.ExportCSVInfo,
					sv.GetTempStore(),
					sv.GetHmiProjectBuilder(),
					sv.GetAddressLabelService(),
					sv.GetVariableService(),
					sv.GetTagLibraryUpdater()
				);
			}
			//PDF出力
			if (((ExportPDFModel)hq.ExportPDFInfo).IsExportPDF) {
				ret._flag |=4194304u;
				// PDF options are stored in the same `Db2Csv` struct type as the CSV options.
				ret._loadPdf=(Db2Csv)PdfExportBuilder.BuildExportOptions(
					hq.ExportPDFInfo,
					sv.GetTempStore(),
					sv.GetHmiProjectBuilder(),
					sv.GetAddressLabelService(),
					sv.GetVariableService(),
					sv.GetTagLibraryUpdater()
				);
			}
			//自動復帰
			if (tInf.IsRefresh) {
				// When refresh is on, bit 2097152 is set and the auto-recover time is stored as a
				// constant Int32 variable.
				ret._flag |=2097152u;
				ret._autoRecoverTm=(Var)ValueConverter2.ToVarFromInt32(tInf.AutoRecoverTime);
			}
			//出力設定
			DisplaySettingsWithoutPositionData st=(DisplaySettingsWithoutPositionData)dsp.Settings;
			// All three conditions must hold. The null check comes before the cast, so missing
			// output settings are skipped without touching `UseOutput`.
			if (st.CanOutputSettings &&
				st.OutputSettings!=null &&
				((OutputSettingsData)st.OutputSettings).UseOutput) {
				// Bit 30 marks that `_output` is filled.
				BitHelper.SetBitOn(ref ret._flag,30);
				ret._output=OutputControlBuilder.BuildOutput((OutputSettingsData)st.OutputSettings,(BuildContext)cs);
			}
			return ret;
		}
	}
}

/*
 * Extension methods turn a history-data component model into compare-list build structures.
 * BuildCompareData creates a TCmpDatLst, fills its list through BuildCompareList, then resolves
 * the data source build id, channel titles and channel references. When search is enabled for time
 * or curve searches, it also hands the finished record to the bundle writer. BuildCompareList
 * calls SetSortType first, then adds layout, spacing, fonts, time format, table style, query,
 * condition, export and print data, with each step ORing its own bits into one shared flag word.
 * Any exception raised while building a compare record is replaced by a LocatedBuildException that
 * points at the model.
 */
using System;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using BrowseModeAccess;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using VarConversion;
using CsvExport;
using HistoryChannelMapping;
using HistoryDataBuilders;
using HistoryQueryConversion;
using PdfExport;
using PrintLayout;
using RectHelpers;
using TableStyling;
using VariableFactories;

namespace HistoryDataMapping
{
    /// <summary>
    /// 历史数据扩展方法
    /// </summary>
    static class HistoryDataCompareBuilder
    {
        /// <summary>
        /// 创建ldl信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="context"></param>
        /// <param name="offset">偏离量</param>
        /// <returns></returns>
        public static TCmpDatLst BuildCompareData(this HistoryDataModel model, BuildContext context, Vector offset)
        {
            // A failure in any step below, including inside BuildCompareList, leaves this method
            // as a LocatedBuildException and not as the original exception.
            try
            {
                var ld = new TCmpDatLst();

                //生成列表数据
                ld._lst = model.BuildCompareList(context, offset);

                // Bit 0 of _datFlg is switched on for every record built here, so a flag starting
                // at 0 becomes 1.
                Torvoto.BitHelper.SetBitOn(ref ld._datFlg, 0);

                //返回的rtdbid为记录集的数据源Id
                ld._id = context.Services.GetDataSampleService().GetBuildId(model.HistoryDataNormalInfo.DataSourceId);

                ld._title = HistoryDataBuilder.BuildChannelParams(model.HistoryDataNormalInfo, model.HistoryDataChannelDisplayInfo, context);

                //生成曲线通道数据
                ld._stat = ChannelParamMapper.CreateChannelParamReferences(model.HistoryDataChannelDisplayInfo, context);

                // Only time and curve searches with search enabled get the bundle writer step; any
                // other case returns ld as built above.
                if (model != null
                    && model.HistoryDataQueryInfo != null
                    && model.HistoryDataQueryInfo.EnableSearch
                    && (model.HistoryDataQueryInfo.SearchType == SearchType.Time
                        || model.HistoryDataQueryInfo.SearchType == SearchType.Curve))
                {
                    // This runs last, so the writer receives a record whose list, id, title and
                    // channel references are already filled.
                    context.Services.GetBundleWriter().ApplyCompareData(context, model, ld);
                }

                return ld;
            }
            catch (Exception)
            {
                // The new exception carries the model's location frame and names the normal-info
                // tab as the place of the error.
                var error = new LocatedBuildException();
                error.SetLocationFrame(model.GetLocationFrame());
                error.SetTabItemLocation(HistoryDataLocationTable.NormalInfo);
                throw error;
            }
        }

        /// <summary>
        /// 创建列表信息
        /// </summary>
        /// <param name="historyData"></param>
        /// <param name="context"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static TCmpList BuildCompareList(this HistoryDataModel historyData, BuildContext context, Vector offset)
        {
            // SetSortType and the later flag steps only OR bits into _flag, so none of them clears
            // a bit set by another.
            TCmpList info = new TCmpList();

            //设置排序方式
            SetSortType(historyData, info);

            // The bounds are the display position shifted by offset; the same offset is passed on
            // to the print info.
            info._rt = LayoutExtensions.GetBoundsWithOffset(historyData.DisplaySettings.Position, offset);

            BrowseModeMapper.ApplyBrowseModeLayout(historyData.HistoryDataNormalInfo.BrowseMode, info, context);

            // A negative spacing value makes Convert.ToUInt32 throw an OverflowException.
            info._rowSpace = Convert.ToUInt32(historyData.HistoryDataNormalInfo.RowSpace);
            info._colSpace = Convert.ToUInt32(historyData.HistoryDataNormalInfo.ColumnSpace);

            HistoryDataBuilder.AddLanguageFonts(historyData.HistoryDataNormalInfo, info, context);

            info._time = HistoryDataBuilder.BuildTimeFormat(historyData.HistoryDataNormalInfo);

            info._title = HistoryDataBuilder.BuildItemInfos(historyData.HistoryDataNormalInfo, context);

            // Bit 22 equals 0x400000 in the flag word.
            if (historyData.HistoryDataNormalInfo.UseCommonWidth) Torvoto.BitHelper.SetBitOn(ref info._flag, 22);

            info._tab = TableStyleBuilder.BuildTableStyle(historyData.TableDrawingInfo, context);
            info._sch = HistoryQueryConverter.BuildQuery(historyData.HistoryDataQueryInfo, context);

            var services = context.Services;

            // The display condition and each variable below are built with the same five services
            // taken from context.
            info._dspCtrl = ConditionControlBuilder.BuildEffectiveCondition(historyData.DisplaySettings.Settings,
                services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                services.GetVarLimitService(), services.GetTagLibraryUpdater());

            info._pause = RegisterAddressBuilder.CreateRegisterVar(historyData.HistoryDataNormalInfo.PauseAddress,
                services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                services.GetVarLimitService(), services.GetTagLibraryUpdater());

            //导出数据
            info._loadCsv = CsvExportMapper.CreateCsvOptions(historyData.HistoryDataQueryInfo.ExportCSVInfo,
                services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                services.GetVarLimitService(), services.GetTagLibraryUpdater());
            info._loadPdf = PdfExportBuilder.BuildExportOptions(historyData.HistoryDataQueryInfo.ExportPDFInfo,
                services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                services.GetVarLimitService(), services.GetTagLibraryUpdater());

            // When refresh is off, _autoRecoverTm is not assigned and keeps the value it had after
            // construction.
            if (historyData.HistoryDataNormalInfo.IsRefresh)
            {
                info._autoRecoverTm = ValueConverter2.ToVarFromInt32(historyData.HistoryDataNormalInfo.AutoRecoverTime);
            }

            // Printing sets bit 23 (0x800000) and builds print info with the same offset used for
            // the bounds.
            if (historyData.TableDrawingInfo.PrinttingSettingInfo.UsePrintting)
            {
                //打印
                Torvoto.BitHelper.SetBitOn(ref info._flag, 23);
                info._prt = PrintInfoBuilder.BuildPrintInfo(historyData.TableDrawingInfo.PrinttingSettingInfo, context, offset);
            }

            return info;
        }
        /// <summary>
        /// 设置排序方式
        /// </summary>
        /// <param name="historyData"></param>
        /// <param name="info"></param>
        private static void SetSortType(HistoryDataModel historyData, TCmpList info)
        {
            // Besides the sort order, this method sets the title, font-fit, refresh and PDF bits
            // and two fixed bits.
            var normal = historyData.HistoryDataNormalInfo;

            if (normal.IsUseDisplayTitle) info._flag |= 1u << 6;
            if (normal.IsUseFontFit) info._flag |= 1u << 7;

            HistoryDataSortOrder sortType = normal.HistoryDataSortOrder;
            // GrpCod leaves bit 11 clear and PointName sets it; any other value throws
            // InvalidOperationException, and its message includes the value's name.
            switch (sortType)
            {
                case HistoryDataSortOrder.GrpCod:
                    break;
                case HistoryDataSortOrder.PointName:
                    info._flag |= 1u << 11;
                    break;
                default: throw new System.InvalidOperationException("排序方式异常:" + normal.HistoryDataSortOrder.ToString());

            }

            // Bits 18 and 29 are set on every call. For example, display title on and PointName
            // sort with nothing else enabled gives bits 6, 11, 18 and 29, which is 0x20040840.
            info._flag |= 1u << 18;
            if (normal.IsRefresh) info._flag |= 1u << 21;
            // Bit 30 is set only when PDF export is enabled.
            if (historyData.HistoryDataQueryInfo.ExportPDFInfo.IsExportPDF) info._flag |= 1u << 30;
            info._flag |= 1u << 29;
        }
    }
}

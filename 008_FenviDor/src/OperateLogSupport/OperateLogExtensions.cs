/*
 * Converts an operate-log component model into the compiled list structure, wrapped in a container
 * record. BuildOperateLog is the entry point and times the work with PerfLog. It delegates to
 * BuildCompareList, which starts from an empty list, ORs the option bits in through ApplyFlags and
 * then fills each field from the model's normal info, query, display settings and table drawing
 * info, using the build context's services. Any failure during the build surfaces to callers as a
 * location-frame exception pointing at this component and its normal-settings tab.
 */
namespace OperateLogSupport
{
    using BrowseModeSync;
    using BuildContexts;
    using CsvExport;
    using Torvoto;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
    using FenviDor.Utility;
    using OperateLogExport;
    using RectHelpers;
    using System;
    using System.Windows;

    internal static class OperateLogExtensions
    {
        /// <summary>
        /// Returns the container whose only assigned member is the list from BuildCompareList,
        /// applying the caller's offset to the component position.
        /// </summary>
        public static TCmpLogLst BuildOperateLog(this OperateLogModel model, IBuildContext context, Vector offset)
        {
            try
            {
                // Start and end use the same key. The end call sits inside the try, so it runs
                // only when the build succeeds.
                PerfLog.StartPerfLog("操作日志", 0);
                var result = new TCmpLogLst
                {
                    _lst = model.BuildCompareList(context, offset)
                };
                PerfLog.EndPerfLog("操作日志");
                return result;
            }
            catch (Exception)
            {
                // Every exception, including the sort-order one from ApplyFlags, is replaced by a
                // frame naming this component and the normal-model tab. The original exception is
                // not attached to it.
                var error = new LocationState.LocationFrames();
                error.ComponentLocationFrame = model.GetLocationFrame();
                error.TabItemLocationFrame = OperateLogLocationTable.OperateLogNormalModel;
                throw error;
            }
        }

        public static TCmpList BuildCompareList(this OperateLogModel model, IBuildContext context, Vector offset)
        {
            var list = new TCmpList();

            // This must run first on the new list, because later steps only add to _flag and never
            // clear it.
            ApplyFlags(model, list);

            if (model.OperateLogNormalInfo.UseBrowserReg)
            {
                // The browser register address is compiled only when the model enables it, so
                // _brws keeps its default otherwise.
                list._brws = AddressCompiler.RegisterCompiler.BuildAddressValue(model.OperateLogNormalInfo.BrowserAddress, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }

            // The stored position shifted by the offset passed down from BuildOperateLog.
            list._rt = LayoutExtensions.GetBoundsWithOffset(model.DisplaySettings.Position, offset);
            BrowseModeMapper.ApplyBrowseMode(model.OperateLogNormalInfo.BrowseMode, list, context);
            list._rowSpace = Convert.ToUInt32(model.OperateLogNormalInfo.RowSpace);
            list._colSpace = Convert.ToUInt32(model.OperateLogNormalInfo.ColumnSpace);
            OperateLogBuildExtensions.FillTableFonts(model.OperateLogNormalInfo, list, context);
            list._time = OperateLogBuildExtensions.BuildTimeFmt(model.OperateLogNormalInfo);
            list._title = OperateLogBuildExtensions.BuildItemInfoTable(model.OperateLogNormalInfo, context);
            list._tab = TableRendering.TableDrawingConverter.CreateTableInfo(model.TableDrawingInfo, context);
            list._sch = OperateLogQuery.OperateLogQueryBuilder.BuildOperateLogQuery(model.OperateLogQuery, context);
            list._dspCtrl = ConditionControls.ConditionControlExtensions.BuildEffectiveCondition(model.DisplaySettings.Settings, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            list._loadCsv = CsvExportBuilder2.BuildCsvExportConfig(model.OperateLogQuery.ExportCSVInfo, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            list._loadPdf = PdfExportSettings.PdfExportSettingsBuilder.BuildPdfExportSettings(model.OperateLogQuery.ExportPDFInfo, context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());

            if (model.OperateLogNormalInfo.BrowseMode.ShowCheckBox)
            {
                // This sets bit 27 (0x08000000) after ApplyFlags, and only when the browse mode
                // shows check boxes.
                BitHelper.SetBitOn(ref list._flag, 27);
            }

            return list;
        }

        /// <summary>
        /// Each option ORs in its own bit. For example, a title, a browser register, descending
        /// order, fixed column widths and no PDF give 0x40|0x100|0x800|0x04000000|0x20000000 =
        /// 0x24000940.
        /// </summary>
        private static void ApplyFlags(OperateLogModel model, TCmpList list)
        {
            if (model.OperateLogNormalInfo.IsUseDisplayTitle)
            {
                list._flag |= 0x00000040;
            }

            if (model.OperateLogNormalInfo.UseBrowserReg)
            {
                list._flag |= 0x00000100;
            }

            switch (model.OperateLogNormalInfo.SortOrder)
            {
                case FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.Ascending:
                    // Ascending adds no bit, so bit 0x800 left clear means ascending.
                    list._flag |= 0x00000000;
                    break;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.Descending:
                    list._flag |= 0x00000800;
                    break;
                default:
                    // Any other enum value stops the build, and BuildOperateLog turns this into a
                    // location frame.
                    throw new InvalidOperationException("排序方式数据异常:" + model.OperateLogNormalInfo.SortOrder.ToString());
            }

            // The bit is set when dynamic column width is turned off, not when it is on.
            if (!model.OperateLogNormalInfo.DynamicAdjustColumnWidth)
            {
                list._flag |= 0x04000000;
            }

            if (model.OperateLogQuery.ExportPDFInfo.IsExportPDF)
            {
                list._flag |= 0x40000000;
            }

            // This bit is set for every list no matter what the model holds.
            list._flag |= 0x20000000;
        }
    }
}

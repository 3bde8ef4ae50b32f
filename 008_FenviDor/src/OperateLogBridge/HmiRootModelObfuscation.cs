/*
 * Converts an operate-log part model into a ComponentList and wraps it in an OperateLogResult.
 * ToLogEntry is the entry point and reaches BuildLogEntry through CreateLogEntry. BuildLogEntry
 * fills the list one field at a time. Nearly every value is read through one-line helpers that
 * cast untyped objects to model types and either return a property or forward to another builder.
 * Because of these casts, target must be an OperateLogModel and targetModelBase a ServiceContext,
 * and any failure during the build is reported as a DataBlockPartException located at the target.
 */
using System;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using System.Windows;

using System.Runtime.CompilerServices;
namespace OperateLogBridge {  internal static class OperateLogMapper {

      /// <summary>
      /// Extension entry point on any object. The build runs inside a try block, so any exception,
      /// including an InvalidCastException from a helper or an OverflowException from a conversion,
      /// surfaces as one DataBlockPartException that points at the component.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)] 
      public static OperateLogResult ToLogEntry(this object target, object targetModelBase, System.Windows.Vector scrollPosition)
        {
            try
            {
                return new OperateLogResult { Content = CreateLogEntry(target, targetModelBase, scrollPosition) };
            }
            catch (Exception exception)
            {
                // The caught exception is not attached to the new one; only the component location
                // and the tab item location are carried.
                Locating2.DataBlockPartException exception2 = new Locating2.DataBlockPartException();
                // Getting the frame casts target to ComponentBaseModel, so if target is not one,
                // that cast throws inside the catch block and its InvalidCastException escapes
                // instead.
                SetLocationFrame(exception2, GetLocationFrame3(target));
                // The tab item location is always the OperateLogNormalModel entry of
                // OperateLogLocationTable, whichever step failed.
                SetTabItemLocation(exception2, FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogLocationTable.OperateLogNormalModel);
                throw exception2;
            }
        }

      /// <summary>
      /// Fills the list in a fixed order: style flags, optional browser address, location, scroll
      /// bar adjustment, spacing, language rows, date format, rows, table drawing, query, display
      /// settings and CSV export. QptValue, PdlValue, UwyValue and EqAgValue are read from the
      /// services of targetModelBase for each call and passed in that same order to every resolver
      /// that takes them.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)] 
      public static ComponentList BuildLogEntry(this object target, object targetModelBase, System.Windows.Vector scrollPosition) {
            ComponentList result = new ComponentList();
            // Runs first, so the flag bits are on the new list before any other field is set.
            ApplySortOrder(target, result);
            // When UseBrowserReg is false, BrowserAddress keeps whatever default ComponentList
            // gives it.
            if (GetUseBrowserReg(GetNormalInfo(target)))
            {
                result.BrowserAddress = FormatBrowserValue(GetBrowserAddress(GetNormalInfo(target)), GetQptValue(GetServices(targetModelBase)), GetPDLValue(GetServices(targetModelBase)), GetUWyValue(GetServices(targetModelBase)), GetEqAgValue(GetServices(targetModelBase)));
            }
            // The location comes from the display-settings position combined with scrollPosition.
            result.Location = CalculateLocation(GetPosition(GetDisplaySettings(target)), scrollPosition);
            if (IsUseScrollBar(GetNormalInfo(target)))
            {
                // ColumnLayoutInfo must be a reference type for these member assignments to
                // compile, so the changes land in the object already stored in result.Location.
                // Both sides shrink by the same scroll bar width: a width of 300 and a height of
                // 200 with ScrollBarWidth 16 become 284 and 184.
                object location = result.Location;
                ((ColumnLayoutInfo)location).Width = (short)(((ColumnLayoutInfo)location).Width - ToInt16(GetScrollBarWidth(GetNormalInfo(target))));
                ((ColumnLayoutInfo)location).Height = (short)(((ColumnLayoutInfo)location).Height - ToInt16(GetScrollBarWidth(GetNormalInfo(target))));
            }
            // Copied even when no scroll bar is used, so the list always carries the configured
            // width. It uses a plain cast, unlike the spacing fields below.
            result.ScrollBarWidth = (uint)GetScrollBarWidth(GetNormalInfo(target));
            // Convert.ToUInt32 throws OverflowException for a negative spacing, and ToLogEntry
            // turns that into a DataBlockPartException.
            result.RowSpace = ToUInt32(GetRowSpace(GetNormalInfo(target)));
            result.ColumnSpace = ToUInt32(GetColumnSpace(GetNormalInfo(target)));
            // Writes into result through the list argument and returns nothing. It reads the
            // normal settings together with targetModelBase.
            AppendLogRecord(GetNormalInfo(target), result, targetModelBase);
            result.DateTimeFormat = GetLogRecordValue(GetNormalInfo(target));
            result.Rows = GetLogRecordFilter(GetNormalInfo(target), targetModelBase);
            result.TableDrawing = DrawTable(GetTableDrawingInfo(target), targetModelBase);
            // The same query model is read again below for its CSV export settings.
            result.Query = ExecuteQuery(GetOperateLogQuery(target), targetModelBase);
            result.DisplaySettings = FormatDisplaySettings(GetDisplaySettingInfo(GetDisplaySettings(target)), GetQptValue(GetServices(targetModelBase)), GetPDLValue(GetServices(targetModelBase)), GetUWyValue(GetServices(targetModelBase)), GetEqAgValue(GetServices(targetModelBase)));
            // CSV export settings come from the query model, not from the display settings.
            result.CsvExport = ExportCsvRows(GetExportCsvInfo(GetOperateLogQuery(target)), GetQptValue(GetServices(targetModelBase)), GetPDLValue(GetServices(targetModelBase)), GetUWyValue(GetServices(targetModelBase)), GetEqAgValue(GetServices(targetModelBase)));
            return result;
        }
      /// <summary>
      /// ORs one bit per enabled option into StyleFlags: 16 for scroll bar, 32 for delimit screen,
      /// 64 for display title, 256 for browser reg and 2048 for descending sort. Bits already set
      /// stay set. For example, a scroll bar and a display title with descending sort add 16 | 64 |
      /// 2048 = 2128.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)] 
      private static void SetStyleFlags(object model, object list) {
            if (IsUseScrollBar(GetNormalInfo(model)))
            {
                ((ComponentList)list).StyleFlags |= 16;
            }
            if (IsUseDelimitScreen(GetNormalInfo(model)))
            {
                ((ComponentList)list).StyleFlags |= 32;
            }
            if (IsUseDisplayTitle(GetNormalInfo(model)))
            {
                ((ComponentList)list).StyleFlags |= 64;
            }
            if (GetUseBrowserReg(GetNormalInfo(model)))
            {
                ((ComponentList)list).StyleFlags |= 256;
            }
            // Only Descending and None are accepted; Descending sets its bit and None adds
            // nothing.
            FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder sortOrder = GetSortOrder(GetNormalInfo(model));
            if (sortOrder == FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.Descending)
            {
                ((ComponentList)list).StyleFlags |= 2048;
            }
            else
            {
                // Any other sort order throws InvalidOperationException, and the message ends with
                // the value that was read.
                if (sortOrder != FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.None)
                {
                    throw new InvalidOperationException("排序方式数据异常:" + GetSortOrder(GetNormalInfo(model)));
                }
                ((ComponentList)list).StyleFlags |= 0;
            }
        }

        /// <summary>
        /// Forwards to BuildLogEntry. ToLogEntry calls this inside its try block, so the try covers
        /// the whole build.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object CreateLogEntry(object target, object targetModelBase, System.Windows.Vector scrollPosition) { return BuildLogEntry(target, targetModelBase, scrollPosition); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetLocationFrame3(object component) { return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)component).GetLocationFrame(); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void SetLocationFrame(object exception, object frame) { ((Locating2.DataBlockPartException)exception).SetComponentLocation((FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void SetTabItemLocation(object exception, object location) { ((Locating2.DataBlockPartException)exception).SetTabItemLocation((TabItemLocationFrame)location); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void ApplySortOrder(object model, object list) { SetStyleFlags(model, list); }
        /// <summary>
        /// Casts to OperateLogModel and returns OperateLogNormalInfo. BuildLogEntry calls this
        /// again for each field instead of keeping the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetNormalInfo(object model) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).OperateLogNormalInfo; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static bool GetUseBrowserReg(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).UseBrowserReg; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetBrowserAddress(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).BrowserAddress; }
        /// <summary>
        /// The context must be a ServiceContext. Each service-value helper below casts the returned
        /// Services to ConfigModels.ServiceContainer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetServices(object context) { return ((ServiceContext)context).Services; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetQptValue(object services) { return ((ConfigModels.ServiceContainer)services).QptValue; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetPDLValue(object services) { return ((ConfigModels.ServiceContainer)services).PdlValue; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetUWyValue(object services) { return ((ConfigModels.ServiceContainer)services).UwyValue; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetEqAgValue(object services) { return ((ConfigModels.ServiceContainer)services).EqAgValue; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object FormatBrowserValue(object address, object first, object second, object third, object fourth) { return AddressResolver.Resolve(address, first, second, third, fourth); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetDisplaySettings(object model) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).DisplaySettings; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetPosition(object settings) { return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)settings).Position; }
        /// <summary>
        /// Delegates to LocationCalculator.Calculate. BuildLogEntry casts the result to
        /// ColumnLayoutInfo when a scroll bar is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object CalculateLocation(object position, System.Windows.Vector scrollPosition) { return LocationCalculator.Calculate(position, scrollPosition); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static bool IsUseScrollBar(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).IsUseScrollBar; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static int GetScrollBarWidth(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).ScrollBarWidth; }
        /// <summary>
        /// Convert.ToInt16 throws OverflowException for values outside -32768 to 32767 instead of
        /// wrapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static short ToInt16(int value) { return Convert.ToInt16(value); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static int GetRowSpace(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).RowSpace; }
        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for negative input; 0 passes through as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static uint ToUInt32(int value) { return Convert.ToUInt32(value); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static int GetColumnSpace(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).ColumnSpace; }
        /// <summary>
        /// OperateLogTableBuilder.FillLanguageRows receives the list itself, so its effect shows
        /// only through the list and model it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static void AppendLogRecord(object info, object list, object targetModelBase) { OperateLogFormatting.OperateLogTableBuilder.FillLanguageRows(info, list, targetModelBase); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetLogRecordValue(object info) { return OperateLogFormatting.OperateLogTableBuilder.BuildDateTimeFormat(info); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetLogRecordFilter(object info, object targetModelBase) { return OperateLogFormatting.OperateLogTableBuilder.BuildOperateLogRows(info, targetModelBase); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetTableDrawingInfo(object model) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).TableDrawingInfo; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object DrawTable(object info, object targetModelBase) { return TableDrawer.Draw(info, targetModelBase); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetOperateLogQuery(object model) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).OperateLogQuery; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object ExecuteQuery(object query, object targetModelBase) { return QueryExecutor.Execute(query, targetModelBase); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetDisplaySettingInfo(object settings) { return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)settings).DisplaySettingInfo; }
        /// <summary>
        /// Calls CsvExporter.Export with the display setting info and the four service values.
        /// BuildLogEntry stores the result as DisplaySettings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object FormatDisplaySettings(object info, object first, object second, object third, object fourth) { return CsvExporter.Export(info, first, second, third, fourth); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object GetExportCsvInfo(object query) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)query).ExportCSVInfo; }
        /// <summary>
        /// Calls RowFilter.Filter with the export info and the four service values. Its result
        /// becomes CsvExport in BuildLogEntry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static object ExportCsvRows(object info, object first, object second, object third, object fourth) { return RowFilter.Filter(info, first, second, third, fourth); }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static bool IsUseDelimitScreen(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).IsUseDelimitScreen; }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static bool IsUseDisplayTitle(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).IsUseDisplayTitle; }
        /// <summary>
        /// Returns the enum from the normal model. SetStyleFlags compares it against Descending and
        /// None.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        internal static FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder GetSortOrder(object normalInfo) { return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).SortOrder; }
    }
}

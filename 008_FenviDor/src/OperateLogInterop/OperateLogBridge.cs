/*
 * Turns an operate-log component model into an OperateLogColumnConfig wrapped in a
 * ComponentLogResult, with its position moved by a caller-supplied vector. BuildOperateLogResult
 * is the guarded entry: it reaches BuildOperateLogColumns through CreateColumnConfig and turns any
 * exception into a BuildFailure tagged with location frames. BuildOperateLogColumns first ORs flag
 * bits into a new config. It then fills browser-address parameters, position, browse mode,
 * spacing, column state, table drawing, query export, settings parameters and CSV export, reading
 * span values from the host's services each time. Helpers take and return object and cast to the
 * concrete type they need.
 */
namespace OperateLogInterop
{
    using System;
    using System.Windows;
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
    using FenviDor.Hmi.Models.Components.Parts;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Locating;
    using FenviDor.Hmi.Components.Parts.OperateLogPart;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// All members are static and the class has no fields, so calls share nothing beyond the model,
    /// host and config passed in.
    /// </summary>
    internal static class OperateLogBridge
    {
        /// <summary>
        /// Callers get either a finished result or a BuildFailure. Any exception thrown while
        /// building, such as an InvalidCastException from a helper or an OverflowException from a
        /// negative spacing, is replaced by a BuildFailure carrying the model's location frame and
        /// a fixed tab-item frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ComponentLogResult BuildOperateLogResult(this object model, object host, Vector offset)
        {
            try
            {
                return new ComponentLogResult
                {
                    Config = CreateColumnConfig(model, host, offset)
                };
            }
            catch (Exception)
            {
                BuildFailure failure = new BuildFailure();
                // The location frame is read through a ComponentBaseModel cast, so the model must
                // also be of that type for this catch block to reach its throw.
                BindLocationFrame(failure, GetLocationFrame2(model));
                // The tab-item frame is the static OperateLogNormalModel entry of
                // OperateLogLocationTable, the same for every model.
                BindTabItemFrame(failure, OperateLogLocationTable.OperateLogNormalModel);
                throw failure;
            }
        }

        /// <summary>
        /// Builds the config without the exception wrapping of BuildOperateLogResult, so a direct
        /// call lets the raw exception through. The span values given to the three span-taking
        /// builders are re-read from host's Services for each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OperateLogColumnConfig BuildOperateLogColumns(this object model, object host, Vector offset)
        {
            OperateLogColumnConfig config = new OperateLogColumnConfig();
            // Runs first and ORs bits into config.Flags; the config was just created, so the bits
            // are added to its default Flags value.
            ApplySortOrder(model, config);
            // Browser-address parameters are filled only when UseBrowserReg is true; otherwise the
            // property keeps the new config's starting value. The same setting also adds bit 256
            // in ApplyDisplayFlags.
            if (GetUseBrowserReg(GetOperateLogNormalInfo(model)))
            {
                config.BrowserAddressParameters = BuildQueryParameters(
                    GetBrowserAddress(GetOperateLogNormalInfo(model)),
                    GetSpanFirst(GetServices(host)),
                    GetSpanLast(GetServices(host)),
                    GetSpanCount(GetServices(host)),
                    GetSpanSize(GetServices(host)));
            }
            // The display settings' condition position is moved by offset through
            // LayoutHelper.Offset.
            config.Position = OffsetByVector(
                GetConditionPosition(GetDisplaySettings(model)),
                offset);
            ApplyBrowseMode(
                GetBrowseMode(GetOperateLogNormalInfo(model)),
                config,
                host);
            // Both spacings are signed ints passed through Convert.ToUInt32, which throws
            // OverflowException below zero; a RowSpace of -1 throws here, and
            // BuildOperateLogResult turns that into a BuildFailure.
            config.RowSpace = ToUInt32(GetRowSpace(GetOperateLogNormalInfo(model)));
            config.ColumnSpace = ToUInt32(GetColumnSpace(GetOperateLogNormalInfo(model)));
            // ColumnStateStore.Apply gets the config and host before ColumnState and
            // ColumnStateDetails are read from the same normal info.
            ApplyColumnState(GetOperateLogNormalInfo(model), config, host);
            config.ColumnState = GetColumnState(GetOperateLogNormalInfo(model));
            config.ColumnStateDetails = GetColumnStateFor(
                GetOperateLogNormalInfo(model),
                host);
            config.TableDrawing = GetTableDrawing(GetTableDrawingInfo(model), host);
            config.QueryExport = ExportQuery(GetOperateLogQuery(model), host);
            // Settings parameters and the CSV export below take the same four span values as the
            // browser parameters, in first, last, count, size order.
            config.SettingsParameters = BuildSettingsParameters(
                GetSettings(GetDisplaySettings(model)),
                GetSpanFirst(GetServices(host)),
                GetSpanLast(GetServices(host)),
                GetSpanCount(GetServices(host)),
                GetSpanSize(GetServices(host)));
            config.CsvExport = ExportCsvRows(
                GetExportCsvInfo(GetOperateLogQuery(model)),
                GetSpanFirst(GetServices(host)),
                GetSpanLast(GetServices(host)),
                GetSpanCount(GetServices(host)),
                GetSpanSize(GetServices(host)));
            return config;
        }

        /// <summary>
        /// ORs bits into Flags from four settings of the normal info: 64 when IsUseDisplayTitle is
        /// true, 256 when UseBrowserReg is true, 2048 for Descending, and 67108864 when
        /// DynamicAdjustColumnWidth is false. With all four bits set the result holds
        /// 64|256|2048|67108864 = 67111232. Any other sort value throws, after the first two bits
        /// are already applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyDisplayFlags(object model, object config)
        {
            // The cast throws InvalidCastException unless config is an OperateLogColumnConfig.
            OperateLogColumnConfig columnConfig = (OperateLogColumnConfig) config;
            if (GetUseDisplayTitle(GetOperateLogNormalInfo(model)))
            {
                columnConfig.Flags = columnConfig.Flags | 64u;
            }

            if (GetUseBrowserReg(GetOperateLogNormalInfo(model)))
            {
                columnConfig.Flags = columnConfig.Flags | 256u;
            }

            SortOrder sortOrder = GetSortOrder(GetOperateLogNormalInfo(model));
            // Ascending ORs zero, so sort order is encoded only by whether bit 2048 is present.
            if (sortOrder == SortOrder.Ascending)
            {
                columnConfig.Flags = columnConfig.Flags | 0u;
            }
            else if (sortOrder == SortOrder.Descending)
            {
                columnConfig.Flags = columnConfig.Flags | 2048u;
            }
            else
            {
                // Reached for any SortOrder other than Ascending and Descending. The message is a
                // fixed prefix followed by the value's ToString, which for an undefined enum value
                // is its number.
                throw new InvalidOperationException((string)ConcatStrings("排序方式数据异常:", sortOrder.ToString()));
            }

            // The bit marks dynamic adjustment being off; true leaves it clear.
            if (!GetDynamicAdjustColumnWidth(GetOperateLogNormalInfo(model)))
            {
                columnConfig.Flags = columnConfig.Flags | 67108864u;
            }
        }

        /// <summary>
        /// Forwarder that lets BuildOperateLogResult reach BuildOperateLogColumns inside its try
        /// block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateColumnConfig(object model, object host, System.Windows.Vector offset)
        {
            return BuildOperateLogColumns(model, host, offset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocationFrame2(object component)
        {
            return ((ComponentBaseModel) component).GetLocationFrame();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindLocationFrame(object failure, object frame)
        {
            ((BuildFailure) failure).SetLocationFrame((ComponentLocationFrame) frame);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindTabItemFrame(object failure, object frame)
        {
            ((BuildFailure) failure).SetTabItemFrame((TabItemLocationFrame) frame);
        }

        /// <summary>
        /// Forwards to ApplyDisplayFlags, which sets the title, UseBrowserReg and column-width bits
        /// as well as the sort bit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplySortOrder(object model, object config)
        {
            ApplyDisplayFlags(model, config);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperateLogNormalInfo(object model)
        {
            return ((OperateLogModel) model).OperateLogNormalInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseBrowserReg(object normal)
        {
            return ((OperateLogNormalModel) normal).UseBrowserReg;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowserAddress(object normal)
        {
            return ((OperateLogNormalModel) normal).BrowserAddress;
        }

        /// <summary>
        /// Each span getter below goes through host.Services again; host must be a ServiceHost and
        /// Services a BuildServices, or the casts throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object host)
        {
            return ((ServiceHost) host).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpanFirst(object services)
        {
            return ((BuildServices) services).SpanFirst;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpanLast(object services)
        {
            return ((BuildServices) services).SpanLast;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpanCount(object services)
        {
            return ((BuildServices) services).SpanCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSpanSize(object services)
        {
            return ((BuildServices) services).SpanSize;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildQueryParameters(object address, object first, object last, object count, object size)
        {
            return BindingFactory.CreateParameters(address, first, last, count, size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object model)
        {
            return ((OperateLogModel) model).DisplaySettings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConditionPosition(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel) settings).Position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OffsetByVector(object position, System.Windows.Vector offset)
        {
            return LayoutHelper.Offset(position, offset);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object normal)
        {
            return ((OperateLogNormalModel) normal).BrowseMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyBrowseMode(object browseMode, object config, object host)
        {
            BrowseModeApplier.Apply(browseMode, config, host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowSpace(object normal)
        {
            return ((OperateLogNormalModel) normal).RowSpace;
        }

        /// <summary>
        /// Keeps values of 0 and above unchanged and throws OverflowException for any negative
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(int value)
        {
            return System.Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnSpace(object normal)
        {
            return ((OperateLogNormalModel) normal).ColumnSpace;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyColumnState(object normal, object config, object host)
        {
            ColumnStateStore.Apply(normal, config, host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnState(object normal)
        {
            return ColumnStateStore.Get(normal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnStateFor(object normal, object host)
        {
            return ColumnStateStore.GetFor(normal, host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableDrawingInfo(object model)
        {
            return ((OperateLogModel) model).TableDrawingInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableDrawing(object drawingInfo, object host)
        {
            return TableDrawingProvider.Create(drawingInfo, host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOperateLogQuery(object model)
        {
            return ((OperateLogModel) model).OperateLogQuery;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ExportQuery(object query, object host)
        {
            return QueryExporter.Export(query, host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettings(object settings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel) settings).Settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildSettingsParameters(object settings, object first, object last, object count, object size)
        {
            return CellFactory.CreateSettingsParameters(settings, first, last, count, size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportCsvInfo(object query)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel) query).ExportCSVInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ExportCsvRows(object csvInfo, object first, object last, object count, object size)
        {
            return CsvWriter.Write(csvInfo, first, last, count, size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseDisplayTitle(object normal)
        {
            return ((OperateLogNormalModel) normal).IsUseDisplayTitle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SortOrder GetSortOrder(object normal)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel) normal).SortOrder;
        }

        /// <summary>
        /// Both arguments are cast to string; string.Concat treats a null as empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string) first, (string) second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDynamicAdjustColumnWidth(object normal)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel) normal).DynamicAdjustColumnWidth;
        }
    }
}

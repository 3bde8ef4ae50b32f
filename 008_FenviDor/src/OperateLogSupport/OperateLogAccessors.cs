/*
 * Turns an operate-log component model and a build context into an OperateLogResult whose Settings
 * object is filled from the model's normal info, display settings, table drawing info and query.
 * CreateOperateLogComponent is the entry point. It reaches BuildOperateLogSettings through
 * BuildSettingsObject, and BuildOperateLogSettings reads the model through small casting accessors
 * and hands sub-parts to outside helpers. The four service values held by the context are passed
 * together to the address, column-query and CSV helpers. Any failure during the build is turned
 * into a LocationException that records where in the project the component sits.
 */
namespace OperateLogSupport
{
    /// <summary>
    /// Every accessor takes and returns object and casts to the concrete model type inside, so
    /// passing the wrong type fails with InvalidCastException at the cast, not at the caller.
    /// </summary>
    internal static class OperateLogAccessors
    {
        /// <summary>
        /// Extension entry point on any object, which must be an OperateLogModel that is also a
        /// ComponentBaseModel. The offset is passed through to shift the component's position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static OperateLogResult CreateOperateLogComponent(this object model, object context, System.Windows.Vector offset)
        {
            try
            {
                return new OperateLogResult
                {
                    Settings = BuildSettingsObject(model, context, offset),
                };
            } 
            catch (System.Exception)
            {
                // Any exception from building is replaced by a LocationException tagged with the
                // component's own location frame and the operate-log normal tab. If reading the
                // model's location frame throws here, that exception escapes instead.
                LocationErrors.LocationException exception = new LocationErrors.LocationException();
                SetComponentLocationFrame(exception, GetComponentLocationFrame(model));
                SetTabItemLocationFrame(exception, FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogLocationTable.OperateLogNormalModel);
                throw exception;
            }
        }
        
        /// <summary>
        /// Builds a new OperateLogSettings step by step and returns it. Each step reads the model
        /// again through an accessor, so model, context and its Services must be non-null and of
        /// the expected types throughout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static OperateLogSettings BuildOperateLogSettings(this object model, object context, System.Windows.Vector offset)
        {
            // Flags start from the fresh object's initial value, and ApplyDisplayFlags only ORs
            // bits into them.
            OperateLogSettings settings = new OperateLogSettings();
            // Runs first, so an unknown sort order throws before any other field is set.
            ApplySortOrder(model, settings);
            // BrowserAddress is assigned only when browser registration is on; otherwise it keeps
            // whatever value a new OperateLogSettings has.
            if (UsesBrowserReg(GetOperateLogNormalInfo(model)))
            {
                // The address is evaluated against all four service values from the context, read
                // afresh for this call.
                settings.BrowserAddress = EvaluateBrowserAddress(GetBrowserAddress(GetOperateLogNormalInfo(model)), GetPrimaryValue(GetServices(context)), GetSecondaryValue(GetServices(context)), GetTertiaryValue(GetServices(context)), GetQuaternaryValue(GetServices(context)));
            }
            // The display position is shifted by the caller's offset, for example a position of
            // (10, 20) with offset (5, -5) would be handed to ComponentFactory.OffsetPosition as
            // that pair.
            settings.Position = OffsetPosition(GetPosition(GetDisplaySettings(model)), offset);
            ApplyBrowseMode(GetBrowseMode(GetOperateLogNormalInfo(model)), settings, context);
            // Convert.ToUInt32 throws OverflowException for a negative spacing, so a row space of
            // -1 aborts the build and surfaces as the LocationException. A spacing of 4 becomes
            // 4u.
            settings.RowSpace = ToUnsignedInt(GetRowSpace(GetOperateLogNormalInfo(model)));
            settings.ColumnSpace = ToUnsignedInt(GetColumnSpace(GetOperateLogNormalInfo(model)));
            // StoreValue gets the settings and context before ReadValue and ResolveValue run. The
            // three calls are kept in this order.
            StoreValue(GetOperateLogNormalInfo(model), settings, context);
            settings.StoredValue = ReadValue(GetOperateLogNormalInfo(model));
            settings.ResolvedValue = ResolveValue(GetOperateLogNormalInfo(model), context);
            // Table drawing and query info are computed from their own sub-models of the
            // operate-log model, each with the build context.
            settings.TableDrawing = ComputeTableDrawing(GetTableDrawingInfo(model), context);
            settings.QueryInfo = ResolveQueryInfo(GetOperateLogQuery(model), context);
            // The column query uses the inner Settings of the display settings, not the position,
            // along with the same four service values.
            settings.ColumnQuery = ExecuteColumnQuery(GetSettings(GetDisplaySettings(model)), GetPrimaryValue(GetServices(context)), GetSecondaryValue(GetServices(context)), GetTertiaryValue(GetServices(context)), GetQuaternaryValue(GetServices(context)));
            // The CSV export info comes from the query sub-model, so a model without an
            // OperateLogQuery fails here or in the ResolveQueryInfo step above.
            settings.ExportCsv = BuildExportCsv(GetExportCsvInfo(GetOperateLogQuery(model)), GetPrimaryValue(GetServices(context)), GetSecondaryValue(GetServices(context)), GetTertiaryValue(GetServices(context)), GetQuaternaryValue(GetServices(context)));
            return settings;
        }
        
        /// <summary>
        /// Sets bits in the Flags field of an OperateLogSettings from four options of the normal
        /// info. Because each branch ORs, existing bits are never cleared. For example, with title
        /// on, browser registration on, descending order and dynamic width on, Flags gains 64 | 256
        /// | 2048 = 2368.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyDisplayFlags(object model, object settings)
        {
            // The settings argument must be an OperateLogSettings; the cast throws otherwise.
            OperateLogSettings target = (OperateLogSettings)settings;
            if (UsesDisplayTitle(GetOperateLogNormalInfo(model)))
            {
                target.Flags = target.Flags | 64u;
            }
            if (UsesBrowserReg(GetOperateLogNormalInfo(model)))
            {
                target.Flags = target.Flags | 256u;
            }
            // Only Descending and Ascending are accepted. Descending adds a bit, Ascending adds
            // none, and any other enum value is rejected.
            FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder sortOrder = GetSortOrder(GetOperateLogNormalInfo(model));
            if (sortOrder == FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.Descending)
            {
                target.Flags = target.Flags | 2048u;
            }
            else if (sortOrder != FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder.Ascending)
            {
                // The message is a fixed prefix followed by the enum's ToString(). An undefined
                // numeric value shows as its number.
                throw new System.InvalidOperationException((string)ConcatStrings("排序方式数据异常:", GetSortOrder(GetOperateLogNormalInfo(model)).ToString()));
            }
            // This bit is set when dynamic column width is off, the inverse of the other checks.
            if (!UsesDynamicColumnWidth(GetOperateLogNormalInfo(model)))
            {
                target.Flags = target.Flags | 67108864u;
            }
        }
        
        /// <summary>
        /// Indirection between the entry point and the builder. It returns the settings as object
        /// so that CreateOperateLogComponent can assign them to Settings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BuildSettingsObject(object model, object context, System.Windows.Vector offset)
        {
            return BuildOperateLogSettings(model, context, offset);
        }
        
        /// <summary>
        /// Requires the model to derive from ComponentBaseModel, since its location frame is what
        /// the catch block attaches to the exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentLocationFrame(object model)
        {
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComponentLocationFrame(object exception, object frame)
        {
            ((LocationErrors.LocationException)exception).SetComponentLocationFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocationFrame(object exception, object frame)
        {
            ((LocationErrors.LocationException)exception).SetTabItemLocationFrame((FenviDor.Locating.TabItemLocationFrame)frame);
        }
        
        /// <summary>
        /// Forwards to ApplyDisplayFlags unchanged; sort order is one of the four flag options
        /// handled there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplySortOrder(object model, object settings)
        {
            ApplyDisplayFlags(model, settings);
        }
        
        /// <summary>
        /// Used by most steps of the builder. It returns the same OperateLogNormalInfo object each
        /// time unless the model changes it between calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOperateLogNormalInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).OperateLogNormalInfo;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesBrowserReg(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).UseBrowserReg;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBrowserAddress(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).BrowserAddress;
        }
        
        /// <summary>
        /// The context must be a BuildContext. Its Services container supplies the four values used
        /// by the evaluators.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContextModels.BuildContext)context).Services;
        }
        
        /// <summary>
        /// The four getters below read one ServiceContainer value each. Callers always fetch all
        /// four and pass them together in primary, secondary, tertiary, quaternary order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimaryValue(object services)
        {
            return ((BindingSourceModels.ServiceContainer)services).PrimaryValue;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object services)
        {
            return ((BindingSourceModels.ServiceContainer)services).SecondaryValue;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTertiaryValue(object services)
        {
            return ((BindingSourceModels.ServiceContainer)services).TertiaryValue;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetQuaternaryValue(object services)
        {
            return ((BindingSourceModels.ServiceContainer)services).QuaternaryValue;
        }
        
        /// <summary>
        /// Thin wrapper so the builder can pass the four service values to
        /// AddressBindingFactory.Evaluate in a fixed order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object EvaluateBrowserAddress(object address, object primary, object secondary, object tertiary, object quaternary)
        {
            return Addressing.AddressBindingFactory.Evaluate(address, primary, secondary, tertiary, quaternary);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).DisplaySettings;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPosition(object displaySettings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)displaySettings).Position;
        }
        
        /// <summary>
        /// Delegates the shift to ComponentFactory. The offset is a System.Windows.Vector passed by
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object position, System.Windows.Vector offset)
        {
            return ComponentFactory.OffsetPosition(position, offset);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).BrowseMode;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyBrowseMode(object browseMode, object settings, object context)
        {
            // Lets the browse-mode helper write into the settings using the context, after
            // position is set and before spacing.
            Hmi.BrowseModeBindings.BrowseModeExtensions.ApplyBrowseModeSettings(browseMode, settings, context);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRowSpace(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).RowSpace;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsignedInt(int value)
        {
            // Checked conversion: 0 and positive values map unchanged, negatives throw
            // OverflowException.
            return System.Convert.ToUInt32(value);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColumnSpace(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).ColumnSpace;
        }
        
        /// <summary>
        /// The three ValueStore calls below all take the normal info. Only Store receives the
        /// settings object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StoreValue(object normalInfo, object settings, object context)
        {
            ValueStore.Store(normalInfo, settings, context);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadValue(object normalInfo)
        {
            return ValueStore.Read(normalInfo);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveValue(object normalInfo, object context)
        {
            return ValueStore.Resolve(normalInfo, context);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableDrawingInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).TableDrawingInfo;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeTableDrawing(object tableDrawingInfo, object context)
        {
            // The result is assigned to TableDrawing.
            return TableDrawingCalculator.Compute(tableDrawingInfo, context);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOperateLogQuery(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel)model).OperateLogQuery;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveQueryInfo(object query, object context)
        {
            // Builds the query info that the builder stores in QueryInfo.
            return OperateLogQueryBuilder.BuildOperateLogQuery(query, context);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSettings(object displaySettings)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)displaySettings).Settings;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ExecuteColumnQuery(object settings, object primary, object secondary, object tertiary, object quaternary)
        {
            // The result is assigned to ColumnQuery.
            return ColumnQueryExecutor.Execute(settings, primary, secondary, tertiary, quaternary);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetExportCsvInfo(object query)
        {
            // Reads the CSV export sub-model from the query model. It is handed to CsvExporter
            // together with the service values.
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query.OperateLogQueryModel)query).ExportCSVInfo;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BuildExportCsv(object exportInfo, object primary, object secondary, object tertiary, object quaternary)
        {
            return CsvExporter.Build(exportInfo, primary, secondary, tertiary, quaternary);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesDisplayTitle(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).IsUseDisplayTitle;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.OperateLogPart.SortOrder GetSortOrder(object normalInfo)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).SortOrder;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // Both arguments are cast to string, so a non-string throws InvalidCastException.
            // string.Concat treats a null part as empty.
            return string.Concat((string)first, (string)second);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool UsesDynamicColumnWidth(object normalInfo)
        {
            // The builder sets its flag only when this returns false.
            return ((FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogNormalModel)normalInfo).DynamicAdjustColumnWidth;
        }
    }
}

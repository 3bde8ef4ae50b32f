/*
 * Turns a history-data component model and a build context into runtime list structures.
 * BuildDataList wraps the TCmpList from BuildCompareList with a build id and title and stat offset
 * tables, then may pass the finished result to a query service. BuildCompareList first ORs option
 * bits into _flag, then fills in bounds, spacing, fonts, time format, table, search, condition,
 * pause, export and print parts. Every helper takes object and casts it to a concrete model or
 * service type, so a wrong type fails with InvalidCastException. Any failure inside BuildDataList
 * is rethrown as LocationFrames, which points at the component and its normal-info tab.
 */
using System;
using System.Runtime.CompilerServices;
using AddressCompiler;
using BrowseModeSync;
using BuildContexts;
using BuildServices;
using ConditionControls;
using CsvExport;
using DataSamples;
using Torvoto;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Locating;
using GraphicsLayout;
using HistoryChannels.Mapping;
using HistoryDataExport;
using HistoryDataReports;
using HistoryQueryHelpers;
using LocationState;
using PdfExportSettings;
using PrintLayout;
using TableRendering;
using Vector = System.Windows.Vector;

namespace HistoryDataPartBuilders;

/// <summary>
/// All members are static and hold no state. Each call reads the model and context again, so
/// nothing is cached between builds.
/// </summary>
internal static class HistoryDataMapper
{
    /// <summary>
    /// The model must be a HistoryDataModel that is also a ComponentBaseModel, because the error
    /// path asks it for a location frame. The context must be an IBuildContext whose Services is an
    /// HmiServiceContainer.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TCmpDatLst BuildDataList(this object model, object context, Vector offset)
    {
        try
        {
            var dataList = new TCmpDatLst();
            dataList._lst = (TCmpList)CreateCompareList(model, context, offset);
            // Bit 0 of _datFlg is set on every successful build, whatever the model settings are.
            BitHelper.SetBitOn(ref dataList._datFlg, 0);
            // The data source Guid from normal info is turned into a numeric build id by the data
            // sample service. What happens for an unknown Guid depends on IDataSampleService.
            dataList._id = ResolveBuildId(GetProvider(GetServices(context)), GetDataSourceId(GetNormalInfo(model)));
            // Title offsets need both normal info and channel display info. Stat offsets below
            // need only the channel display info.
            dataList._title = (LstChnPrmOffsTab)LoadTitleTable(GetNormalInfo(model),
                GetChannelDisplayInfo(model), context);
            dataList._stat = (StatChnPrmOffsTab)LoadStatTable(GetChannelDisplayInfo(model), context);

            // The query hook runs only when search is enabled and the search type is Keyword or Register.
            // Other search types leave the data list as built above.
            if (model != null && GetQueryInfo(model) != null && IsSearchEnabled(GetQueryInfo(model)))
            {
                var searchType = GetSearchType(GetQueryInfo(model));
                if (searchType == SearchType.Keyword || searchType == SearchType.Register)
                {
                    // The hook receives the fully built dataList, so it must stay after every
                    // field assignment above. The ProjectLoader result must implement
                    // IHistoryDataService, or the cast fails and is wrapped by the catch below.
                    InvokeQueryAction(GetQueryItems(GetServices(context)), context, model, dataList);
                }
            }

            return dataList;
        }
        catch (Exception)
        {
            // Any exception is replaced here, including failed casts and errors raised inside
            // BuildCompareList such as an unknown sort order or a negative spacing. The
            // replacement is a LocationFrames with the component's frame and the fixed NormalInfo
            // tab location, so every failure points at the normal-info tab whatever step broke.
            // The caught exception is not attached.
            var error = new LocationFrames();
            SetComponentFrame(error, GetComponentFrame(model));
            SetTabLocation(error, GetNormalInfoLocation());
            throw error;
        }
    }

    /// <summary>
    /// When this is called directly rather than through BuildDataList, its exceptions propagate as
    /// they are, without the LocationFrames wrapping.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TCmpList BuildCompareList(this object model, object context, Vector offset)
    {
        var list = new TCmpList();
        // This runs first, so an unsupported sort order throws before any other field is built.
        // The later SetBitOn calls for bits 22 and 23 add to these bits rather than replacing
        // them.
        ApplySort(model, list);
        // The rectangle is the display-settings Position shifted by offset. The same offset also
        // goes to the print list below.
        list._rt = (Rect)GetBounds(GetPosition(GetDisplaySettings(model)), offset);
        ApplyBrowseMode(GetBrowseMode(GetNormalInfo(model)), list, context);
        // ToUInt throws OverflowException for negative spacing, so row and column space must be
        // zero or more.
        list._rowSpace = ToUInt(GetRowSpace(GetNormalInfo(model)));
        list._colSpace = ToUInt(GetColumnSpace(GetNormalInfo(model)));
        ApplyTableLayout(GetNormalInfo(model), list, context);
        list._time = (TimeFmt)ReadTimeFormat(GetNormalInfo(model));
        list._title = (ListItmInfOffsTab)GetItemInfo(GetNormalInfo(model), context);

        if (IsCommonWidthUsed(GetNormalInfo(model)))
        {
            BitHelper.SetBitOn(ref list._flag, 22);
        }

        list._tab = (ListTableInf)LoadTableInfo(GetTableDrawingInfo(model), context);
        list._sch = (SerchCtrl)LoadSearchControl(GetQueryInfo(model), context);
        // Condition, pause, CSV and PDF builders all take the same five services in the same
        // order: register table, HMI project, address label, device tag library and session cache.
        // A new builder in this group should follow that order.
        list._dspCtrl = (CondCtrl)CreateCondControl(GetConditionSettings(GetDisplaySettings(model)),
            GetDataSource(GetServices(context)), GetDataFilter(GetServices(context)),
            GetDataSorter(GetServices(context)), GetDataGrouper(GetServices(context)),
            GetDataLimiter(GetServices(context)));
        list._pause = (Var)CreatePauseVar(GetPauseAddress(GetNormalInfo(model)),
            GetDataSource(GetServices(context)), GetDataFilter(GetServices(context)),
            GetDataSorter(GetServices(context)), GetDataGrouper(GetServices(context)),
            GetDataLimiter(GetServices(context)));
        list._loadCsv = (Db2Csv)CreateCsvExporter(GetExportCsvInfo(GetQueryInfo(model)),
            GetDataSource(GetServices(context)), GetDataFilter(GetServices(context)),
            GetDataSorter(GetServices(context)), GetDataGrouper(GetServices(context)),
            GetDataLimiter(GetServices(context)));
        list._loadPdf = (Db2Csv)CreatePdfExporter(GetExportPdfInfo(GetQueryInfo(model)),
            GetDataSource(GetServices(context)), GetDataFilter(GetServices(context)),
            GetDataSorter(GetServices(context)), GetDataGrouper(GetServices(context)),
            GetDataLimiter(GetServices(context)));

        // This checks the same IsRefresh flag that sets 0x200000 in ApplyListFlags. When it is
        // off, _autoRecoverTm keeps the value TCmpList was constructed with.
        if (IsRefreshEnabled(GetNormalInfo(model)))
        {
            list._autoRecoverTm = (Var)CreateAutoRecoverVar(GetAutoRecoverTime(GetNormalInfo(model)));
        }

        // Bit 23 and _prt are set together, only when printing is used. Otherwise _prt is left as
        // constructed.
        if (IsPrintingUsed(GetPrintSettingInfo(GetTableDrawingInfo(model))))
        {
            BitHelper.SetBitOn(ref list._flag, 23);
            list._prt = (ListPrint)CreatePrintList(
                GetPrintSettingInfo(GetTableDrawingInfo(model)), context, offset);
        }

        return list;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ApplyListFlags(object model, object target)
    {
        // Throws InvalidCastException if target is not a TCmpList. Every change below ORs into the
        // existing _flag, so no bit already set is cleared.
        var list = (TCmpList)target;

        if (IsDisplayTitleUsed(GetNormalInfo(model)))
        {
            list._flag |= 0x40;
        }

        if (IsFontFitUsed(GetNormalInfo(model)))
        {
            list._flag |= 0x80;
        }

        // Ascending adds no bit and Descending adds 0x800. Any other enum value, including an
        // undefined numeric one, reaches the default and throws.
        var sortOrder = GetSortOrder(GetNormalInfo(model));
        switch (sortOrder)
        {
            case HistoryDataSortOrder.Ascending:
                break;
            case HistoryDataSortOrder.Descending:
                list._flag |= 0x800;
                break;
            default:
                // The message is a fixed prefix followed by the enum's ToString. For an undefined
                // value that is its number, for example "…:7".
                throw new InvalidOperationException((string)ConcatStrings("排序方式异常:",
                    GetSortOrder(GetNormalInfo(model)).ToString()));
        }

        // 0x40000 and the 0x20000000 at the end are set on every call. Example: title on, font fit
        // off, descending, refresh on, PDF off, starting from 0 gives
        // 0x40|0x800|0x40000|0x200000|0x20000000 = 0x20240840.
        list._flag |= 0x40000;

        if (IsRefreshEnabled(GetNormalInfo(model)))
        {
            list._flag |= 0x200000;
        }

        if (IsExportPdfEnabled(GetExportPdfInfo(GetQueryInfo(model))))
        {
            list._flag |= 0x40000000;
        }

        list._flag |= 0x20000000;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateCompareList(object model, object context, Vector offset)
    {
        // Returns object, so BuildDataList casts the result back to TCmpList.
        return BuildCompareList(model, context, offset);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object context)
    {
        // Services is read from the context on every call. BuildCompareList calls this many times
        // per build.
        return ((IBuildContext)context).Services;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetProvider(object services)
    {
        // Returns the data sample service, which ResolveBuildId casts to IDataSampleService.
        return ((HmiServiceContainer)services).DataSampleService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNormalInfo(object model)
    {
        return ((HistoryDataModel)model).HistoryDataNormalInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid GetDataSourceId(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).DataSourceId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ResolveBuildId(object provider, Guid id)
    {
        return ((IDataSampleService)provider).GetBuildId(id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetChannelDisplayInfo(object model)
    {
        return ((HistoryDataModel)model).HistoryDataChannelDisplayInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadTitleTable(object normalInfo, object channelInfo, object context)
    {
        return HistoryDataBuilder.BuildChannelParamOffsets(normalInfo, channelInfo, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadStatTable(object channelInfo, object context)
    {
        return ChannelMapper.MapStatChannelOffsets(channelInfo, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQueryInfo(object model)
    {
        return ((HistoryDataModel)model).HistoryDataQueryInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsSearchEnabled(object queryInfo)
    {
        return ((HistoryDataQueryModel)queryInfo).EnableSearch;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static SearchType GetSearchType(object queryInfo)
    {
        return ((HistoryDataQueryModel)queryInfo).SearchType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQueryItems(object services)
    {
        // Returns the ProjectLoader service. InvokeQueryAction casts it to IHistoryDataService.
        return ((HmiServiceContainer)services).ProjectLoader();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void InvokeQueryAction(object service, object context, object model, object dataList)
    {
        ((IHistoryDataService)service).ApplyHistoryData((IBuildContext)context, (HistoryDataModel)model,
            (TCmpDatLst)dataList);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetComponentFrame(object model)
    {
        // Called only from the catch in BuildDataList, so it relies on the model being a
        // ComponentBaseModel.
        return ((ComponentBaseModel)model).GetLocationFrame();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetComponentFrame(object error, object frame)
    {
        ((LocationFrames)error).ComponentLocationFrame = (ComponentLocationFrame)frame;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNormalInfoLocation()
    {
        // The error always names the NormalInfo tab, even when the failing step read query,
        // display or table settings.
        return HistoryDataLocationTable.NormalInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetTabLocation(object error, object frame)
    {
        ((LocationFrames)error).TabItemLocationFrame = (TabItemLocationFrame)frame;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplySort(object model, object list)
    {
        // Delegates all option bits to ApplyListFlags, not only the sort bit.
        ApplyListFlags(model, list);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDisplaySettings(object model)
    {
        return ((HistoryDataModel)model).DisplaySettings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPosition(object displaySettings)
    {
        return ((DisplaySettingsWithConditionModel)displaySettings).Position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBounds(object position, Vector offset)
    {
        // Produces the list rectangle from Position plus offset. BuildCompareList casts the result
        // to Rect.
        return PositionExtensions.GetBoundsOffset(position, offset);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBrowseMode(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).BrowseMode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyBrowseMode(object browseMode, object list, object context)
    {
        // BrowseModeMapper writes the browse-mode settings straight onto the list, so nothing is
        // returned.
        BrowseModeMapper.ApplyBrowseMode(browseMode, list, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetRowSpace(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).RowSpace;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ToUInt(int value)
    {
        // Convert.ToUInt32 is checked: 12 becomes 12u, and -1 throws OverflowException instead of
        // wrapping to 4294967295.
        return Convert.ToUInt32(value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetColumnSpace(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).ColumnSpace;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyTableLayout(object normalInfo, object list, object context)
    {
        // Writes title and column font data directly into the list passed in.
        HistoryDataBuilder.AddTitleAndColumnFonts(normalInfo, list, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ReadTimeFormat(object normalInfo)
    {
        // BuildCompareList casts the result to TimeFmt.
        return HistoryDataBuilder.BuildTimeFormat(normalInfo);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetItemInfo(object normalInfo, object context)
    {
        // BuildCompareList casts the result to ListItmInfOffsTab and stores it in _title.
        return HistoryDataBuilder.BuildListItemInfoOffsets(normalInfo, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsCommonWidthUsed(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).UseCommonWidth;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTableDrawingInfo(object model)
    {
        return ((HistoryDataModel)model).TableDrawingInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadTableInfo(object tableDrawing, object context)
    {
        return TableDrawingConverter.CreateTableInfo(tableDrawing, context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadSearchControl(object queryInfo, object context)
    {
        // The query model and context are cast before the call, so a wrong type fails here.
        return HistoryQueryBuilder.BuildSearchControl((FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryModel)queryInfo, (BuildContexts.IBuildContext)context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetConditionSettings(object displaySettings)
    {
        // The Settings object must also be a DisplaySettingsWithoutPositionData, or the cast in
        // CreateCondControl fails.
        return ((DisplaySettingsWithConditionModel)displaySettings).Settings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataSource(object services)
    {
        // Returns the register table service, the first of the five services passed to each
        // builder.
        return ((HmiServiceContainer)services).RegisterTableService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataFilter(object services)
    {
        // Returns the HMI project service, the second of the five.
        return ((HmiServiceContainer)services).HmiProjectService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataSorter(object services)
    {
        // Returns the address label service, the third of the five.
        return ((HmiServiceContainer)services).AddressLabelService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataGrouper(object services)
    {
        // Returns the device tag library service, the fourth of the five.
        return ((HmiServiceContainer)services).DeviceTagLibraryService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataLimiter(object services)
    {
        // Returns the session cache, the fifth of the five.
        return ((HmiServiceContainer)services).SessionCache();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateCondControl(object settings, object first, object second, object third,
        object fourth, object fifth)
    {
        // Only settings is cast here. The five services are passed on as object for the extension
        // to interpret.
        return ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)settings, first, second, third, fourth, fifth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPauseAddress(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).PauseAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreatePauseVar(object address, object first, object second, object third,
        object fourth, object fifth)
    {
        // Compiles the pause address with the same five services. BuildCompareList stores the
        // result as a Var.
        return RegisterCompiler.BuildAddressValue(address, first, second, third, fourth, fifth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetExportCsvInfo(object queryInfo)
    {
        return ((HistoryDataQueryModel)queryInfo).ExportCSVInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateCsvExporter(object exportInfo, object first, object second, object third,
        object fourth, object fifth)
    {
        // The export info must be an ExportCSVModel. The services are passed on uncast.
        return CsvExportBuilder2.BuildCsvExportConfig((FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel)exportInfo, first, second, third, fourth, fifth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetExportPdfInfo(object queryInfo)
    {
        // Read both by CreatePdfExporter and by IsExportPdfEnabled, which sets flag 0x40000000.
        return ((HistoryDataQueryModel)queryInfo).ExportPDFInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreatePdfExporter(object exportInfo, object first, object second, object third,
        object fourth, object fifth)
    {
        // Unlike the CSV path, exportInfo is passed uncast, so type checking happens inside the
        // builder.
        return PdfExportSettingsBuilder.BuildPdfExportSettings(exportInfo, first, second, third, fourth, fifth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsRefreshEnabled(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).IsRefresh;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetAutoRecoverTime(object normalInfo)
    {
        // Read only when refresh is enabled, and passed unchanged as an int to IntToVar.
        return ((HistoryDataNormalModel)normalInfo).AutoRecoverTime;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateAutoRecoverVar(int value)
    {
        // Wraps the recover time in a Var. A value of zero or below is passed through as it is.
        return VarFactory.IntToVar(value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPrintSettingInfo(object tableDrawing)
    {
        // The table drawing model supplies the print settings for both the flag check and
        // CreatePrintList.
        return ((TableDrawingModel)tableDrawing).PrinttingSettingInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsPrintingUsed(object printSettings)
    {
        return ((PrinttingSettingModel)printSettings).UsePrintting;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreatePrintList(object printSettings, object context, Vector offset)
    {
        // Receives the same offset as the list bounds, so the print layout shifts with the
        // component.
        return PrintSettingsMapper.BuildListPrint(printSettings, context, offset);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsDisplayTitleUsed(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).IsUseDisplayTitle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsFontFitUsed(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).IsUseFontFit;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static HistoryDataSortOrder GetSortOrder(object normalInfo)
    {
        return ((HistoryDataNormalModel)normalInfo).HistoryDataSortOrder;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatStrings(object first, object second)
    {
        // A null argument joins as an empty string. A non-string argument throws
        // InvalidCastException.
        return (string)first + (string)second;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsExportPdfEnabled(object exportInfo)
    {
        // True here makes ApplyListFlags set bit 0x40000000. The PDF exporter itself is built
        // whatever this value is.
        return ((ExportPDFModel)exportInfo).IsExportPDF;
    }
}

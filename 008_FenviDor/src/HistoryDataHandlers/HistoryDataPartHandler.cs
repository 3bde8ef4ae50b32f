/*
 * Keeps a cache of history-data part descriptions during a build, keyed by window id, and later
 * hands them to a registry or writes them to a file. UpdateHistoryData turns a part's
 * HistoryDataModel and its compiled TCmpDatLst into a HistoryDataXmlModel through
 * BuildHistoryDataXmlModel and stores it under the current window. RemoveHistoryData,
 * CommitHistoryData and ExportHistoryDataToFile all read the same dictionary, which is held in
 * CacheManager under one key. Register references in the compiled list are turned into
 * RegisterParameter arrays by ToXmlVar, which looks each value up through the build's temp store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Cache;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Utility;
using BuildContexts;
using DeviceHosting;

namespace HistoryDataHandlers
{
    internal class HistoryDataPartHandler : BundleWriter
    {
        /// <summary>
        /// Every method reads and writes the cached dictionary under this single key, so they all
        /// share one per-window map until SaveHistoryDataCache replaces it.
        /// </summary>
        private const string HistoryDataCacheKey = "HistoryDataDic";

        /// <summary>
        /// Stores the given dictionary as the whole cache entry, replacing whatever was kept under
        /// the key before.
        /// </summary>
        public void SaveHistoryDataCache(Dictionary<Guid, List<HistoryDataXmlModel>> historyData)
        {
            CacheManager.Instance.AddCache(HistoryDataCacheKey, new CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>(historyData, false));
        }

        /// <summary>
        /// Edits the cached dictionary in place and does not store it again, so the removal is only
        /// seen if the cache hands back the same instance. A missing cache or an unknown window is
        /// ignored.
        /// </summary>
        public void RemoveHistoryData(Guid windowId)
        {
            Dictionary<Guid, List<HistoryDataXmlModel>> historyData = GetCachedHistoryData();
            if (historyData == null)
                return;
            if (historyData.ContainsKey(windowId))
                historyData.Remove(windowId);
        }

        /// <summary>
        /// Inserts or replaces the entry for one part under context.CurrentWindow. A first call
        /// with no cache creates the dictionary, and a window without a list or with a null list
        /// gets a fresh one-item list.
        /// </summary>
        public void UpdateHistoryData(BuildContext context, HistoryDataModel historyDataModel, TCmpDatLst dataList)
        {
            Guid windowId = context.CurrentWindow;
            Dictionary<Guid, List<HistoryDataXmlModel>> historyData = GetCachedHistoryData();
            if (historyData == null)
            {
                // The new dictionary is stored under the shared key so that later calls take the
                // in-place branches below.
                CacheManager.Instance.AddCache(HistoryDataCacheKey, new CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>(
                    new Dictionary<Guid, List<HistoryDataXmlModel>>
                    {
                        { windowId, new List<HistoryDataXmlModel> { BuildHistoryDataXmlModel(context, historyDataModel, dataList) } }
                    }, false));
                return;
            }

            if (!historyData.ContainsKey(windowId))
            {
                historyData.Add(windowId, new List<HistoryDataXmlModel> { BuildHistoryDataXmlModel(context, historyDataModel, dataList) });
                return;
            }

            if (historyData[windowId] == null)
            {
                historyData[windowId] = new List<HistoryDataXmlModel> { BuildHistoryDataXmlModel(context, historyDataModel, dataList) };
                return;
            }

            // Parts are matched by UniqueId, so a rebuilt part replaces its earlier entry instead
            // of adding a duplicate; the replacement goes to the end of the list.
            HistoryDataXmlModel existing = historyData[windowId].FirstOrDefault(item => item.UniqueId == historyDataModel.UniqueId);
            if (existing != null)
                historyData[windowId].Remove(existing);
            historyData[windowId].Add(BuildHistoryDataXmlModel(context, historyDataModel, dataList));
        }

        /// <summary>
        /// An empty dictionary stands in when nothing was cached, so arUXbxpLS9 always receives a
        /// non-null argument.
        /// </summary>
        public void CommitHistoryData()
        {
            AudioRegistry registry = (AudioRegistry)AudioRegistry.F7rp3hpatN();
            registry.arUXbxpLS9(GetCachedHistoryData() ?? new Dictionary<Guid, List<HistoryDataXmlModel>>());
        }

        /// <summary>
        /// Writes nothing, not even an empty file, when the cache is missing or empty. Otherwise
        /// every model in every window is flattened into one list of DTOs, in dictionary order, and
        /// serialized to filePath.
        /// </summary>
        public void ExportHistoryDataToFile(string filePath)
        {
            Dictionary<Guid, List<HistoryDataXmlModel>> historyData = GetCachedHistoryData();
            if (historyData == null || historyData.Count <= 0)
                return;

            List<HistoryDataXmlDto> dtos = new List<HistoryDataXmlDto>();
            foreach (Guid windowId in historyData.Keys)
            {
                // Windows whose list was set to null are skipped.
                if (historyData[windowId] == null)
                    continue;
                foreach (HistoryDataXmlModel model in historyData[windowId])
                {
                    dtos.Add((HistoryDataXmlDto)model.Save(new HistoryDataXmlDto()));
                }
            }
            DataContractSerializerHelper.SaveDto<List<HistoryDataXmlDto>>(dtos, filePath);
        }

        /// <summary>
        /// Returns null both when nothing is cached and when the cached object has a different
        /// type, so callers treat either case as no data.
        /// </summary>
        private static Dictionary<Guid, List<HistoryDataXmlModel>> GetCachedHistoryData()
        {
            CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> cache =
                CacheManager.Instance.GetCache(HistoryDataCacheKey) as CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>;
            return cache != null ? cache.GetCacheObject() : null;
        }

        /// <summary>
        /// Copies the part's settings into a flat XML model. Register-backed settings are read from
        /// dataList through ToXmlVar, and constants are read from the model. Returns null when
        /// either input is null, and UpdateHistoryData adds that result to the list as it is.
        /// </summary>
        private HistoryDataXmlModel BuildHistoryDataXmlModel(BuildContext context, HistoryDataModel historyDataModel, TCmpDatLst dataList)
        {
            HistoryDataXmlModel xmlModel = null;
            if (historyDataModel == null || dataList == null)
                return xmlModel;

            xmlModel = new HistoryDataXmlModel();
            xmlModel.UniqueId = historyDataModel.UniqueId;
            xmlModel.GraphicsName = historyDataModel.GraphicName;
            xmlModel.ComponentId = historyDataModel.ComponentId;
            xmlModel.DataSourceId = dataList._id;

            StudioServiceContainer services = (StudioServiceContainer)context.Services;
            // The data source name is looked up by HistoryDataNormalInfo.DataSourceId. If that
            // lookup finds nothing, DataSourceName stays unset while DataSourceId still comes from
            // dataList._id.
            DataSampleModel dataSample = (DataSampleModel)((BuildIdProvider)services.GetDataSampleService()).GetDataSampleById(historyDataModel.HistoryDataNormalInfo.DataSourceId);
            if (dataSample != null)
                xmlModel.DataSourceName = dataSample.PropertyInfo.Description;

            xmlModel.WindowId = context.CurrentWindow;
            WindowBuildRegistry windowRegistry = (WindowBuildRegistry)services.GetWindowManager();
            HmiWindowModel window = (HmiWindowModel)windowRegistry.GetWindow(context.CurrentWindow);
            if (window != null)
            {
                // WindowNo and WindowName are filled only when the window manager knows the
                // current window.
                xmlModel.WindowNo = (int)windowRegistry.GetWindowBuildId(context.CurrentWindow);
                xmlModel.WindowName = window.Name;
            }

            var queryInfo = historyDataModel.HistoryDataQueryInfo;
            if (queryInfo != null)
            {
                xmlModel.EnableSearch = queryInfo.EnableSearch;
                // The search trigger and search register addresses are read only when search is
                // enabled; otherwise they are left null.
                if (queryInfo.EnableSearch)
                {
                    xmlModel.SearchType = (int)queryInfo.SearchType;
                    xmlModel.SearchTriggerAddress = ToXmlVar(dataList._lst._sch._trig, context);
                    xmlModel.SearchRegisterAddress = ToXmlVar(dataList._lst._sch._serch, context);
                }

                var csvInfo = queryInfo.ExportCSVInfo;
                if (csvInfo != null)
                {
                    xmlModel.IsExportCSV = csvInfo.IsExportCSV;
                    if (csvInfo.IsExportCSV)
                    {
                        xmlModel.TriggerRegisterAddress = ToXmlVar(dataList._lst._loadCsv._trig, context);
                        xmlModel.CSVExportLocationType = (int)csvInfo.CSVExportLocationType;
                        // A Fixed location stores a SaveTarget constant, and any other location
                        // type stores the register that holds the target.
                        if (csvInfo.CSVExportLocationType == CSVExportLocationType.Fixed)
                            xmlModel.SaveTarget = (int)csvInfo.SaveTarget;
                        else
                            xmlModel.RegisterLocationAddress = ToXmlVar(dataList._lst._loadCsv._target, context);
                    }

                    // The sub-directory and custom-name settings are copied even when CSV export
                    // itself is off. The progress register is read only when export is on as well.
                    xmlModel.IsUseSubAddressDirectory = csvInfo.IsUseSubAddressDirectory;
                    if (csvInfo.IsUseSubAddressDirectory)
                        xmlModel.SubDirectoryAddress = ToXmlVar(dataList._lst._loadCsv._subDir, context);
                    else
                        xmlModel.SubDirectory = csvInfo.SubDirectory;

                    xmlModel.IsUseProgressReg = csvInfo.IsUseProgressReg;
                    if (csvInfo.IsExportCSV && csvInfo.IsUseProgressReg)
                        xmlModel.ExportProgressAddress = ToXmlVar(dataList._lst._loadCsv._percent, context);

                    xmlModel.SaveMethod = (int)csvInfo.SaveMethod;
                    // The custom file name settings are copied only for the CustomName save
                    // method, and the register is read only when IsCustomFileName is set.
                    if (csvInfo.SaveMethod == HistoryDataSaveMethod.CustomName)
                    {
                        xmlModel.IsCustomFileName = csvInfo.IsCustomFileName;
                        if (csvInfo.IsCustomFileName)
                            xmlModel.CustomFileNameAddress = ToXmlVar(dataList._lst._loadCsv._csvName, context);
                    }

                    xmlModel.UsePassword = csvInfo.UsePassword;
                    if (csvInfo.UsePassword)
                        xmlModel.Password = csvInfo.Password;
                }

                var pdfInfo = queryInfo.ExportPDFInfo;
                if (pdfInfo != null)
                {
                    xmlModel.IsExportPDF = pdfInfo.IsExportPDF;
                    if (pdfInfo.IsExportPDF)
                    {
                        xmlModel.TriggerRegisterAddressPDF = ToXmlVar(dataList._lst._loadPdf._trig, context);
                        xmlModel.PDFExportLocationType = (int)pdfInfo.PDFExportLocationType;
                        // The PDF settings follow the same rules as the CSV block. The
                        // location-type check compares against the CSVExportLocationType enum.
                        if (pdfInfo.PDFExportLocationType == CSVExportLocationType.Fixed)
                            xmlModel.SaveTargetPDF = (int)pdfInfo.SaveTargetPDF;
                        else
                            xmlModel.RegisterLocationAddressPDF = ToXmlVar(dataList._lst._loadPdf._target, context);
                    }

                    xmlModel.IsUseSubAddressDirectoryPDF = pdfInfo.IsUseSubAddressDirectoryPDF;
                    if (pdfInfo.IsUseSubAddressDirectoryPDF)
                        xmlModel.SubDirectoryAddressPDF = ToXmlVar(dataList._lst._loadPdf._subDir, context);
                    else
                        xmlModel.SubDirectoryPDF = pdfInfo.SubDirectoryPDF;

                    xmlModel.IsUseProgressRegPDF = pdfInfo.IsUseProgressRegPDF;
                    if (pdfInfo.IsExportPDF && pdfInfo.IsUseProgressRegPDF)
                        xmlModel.ExportProgressAddressPDF = ToXmlVar(dataList._lst._loadPdf._percent, context);

                    xmlModel.SaveMethodPDF = (int)pdfInfo.SaveMethodPDF;
                    if (pdfInfo.SaveMethodPDF == HistoryDataSaveMethod.CustomName)
                    {
                        xmlModel.IsCustomFileNamePDF = pdfInfo.IsCustomFileNamePDF;
                        if (pdfInfo.IsCustomFileNamePDF)
                            xmlModel.CustomFileNameAddressPDF = ToXmlVar(dataList._lst._loadPdf._csvName, context);
                    }

                    xmlModel.UsePasswordPDF = pdfInfo.UsePasswordPDF;
                    if (pdfInfo.UsePasswordPDF)
                        xmlModel.PasswordPDF = pdfInfo.PasswordPDF;
                }
            }

            var normalInfo = historyDataModel.HistoryDataNormalInfo;
            // Without normal info or a table collection, the model is returned with
            // HistoryDataColumnInfoList left null, not empty.
            if (normalInfo == null || normalInfo.HistoryDataTableCollection == null)
                return xmlModel;

            xmlModel.HistoryDataColumnInfoList = new List<HistoryDataColumnInfo>();
            // channelIndex counts only the Channel tables that matched a channel, so the n-th such
            // table uses the n-th entry of SimpleHistoryDataChannels and of dataList._title and
            // dataList._stat. For example, with the tables [Time, Channel, unused Channel,
            // Channel], the second and fourth tables use channels 0 and 1.
            int channelIndex = 0;
            for (int tableIndex = 0; tableIndex < normalInfo.HistoryDataTableCollection.Count; tableIndex++)
            {
                HistoryDataTableModel table = normalInfo.HistoryDataTableCollection[tableIndex];
                // Unused tables produce no column and do not advance channelIndex.
                if (!table.IsUse)
                    continue;

                HistoryDataColumnInfo columnInfo = new HistoryDataColumnInfo();
                columnInfo.HistoryDataTableType = (int)table.HistoryDataTableType;
                columnInfo.TitleDescribeCollection = new Dictionary<string, string>();

                IReadonlyLanguageConfigService languageService = (IReadonlyLanguageConfigService)services.GetLanguageServiceInstance();
                // Label titles map language ids to text and are re-keyed by culture name, with ids
                // of unknown languages dropped. Otherwise the title is read from the text library
                // for each configured language.
                if (table.IsUseLabel)
                {
                    foreach (KeyValuePair<int, string> titleItem in table.TitleDescribeCollection)
                    {
                        IReadonlyLanguageConfigItem language = languageService.Languages.FirstOrDefault(lang => lang.Id == titleItem.Key);
                        if (language == null)
                            continue;
                        columnInfo.TitleDescribeCollection.Add(language.Culture.Name, titleItem.Value);
                    }
                }
                else
                {
                    IReadonlyTextLibraryService textLibraryService = (IReadonlyTextLibraryService)services.GetTextLibService();
                    foreach (IReadonlyLanguageConfigItem language in languageService.Languages)
                    {
                        // An empty text-library id leaves TitleDescribeCollection empty for every
                        // language.
                        if (table.TitleTxtLibId.IsEmpty())
                            continue;
                        // TryGetText is called with index 0 and the language id, and its result is
                        // stored under the language's culture name.
                        string title = textLibraryService.TryGetText(table.TitleTxtLibId, 0, language.Id);
                        columnInfo.TitleDescribeCollection.Add(language.Culture.Name, title);
                    }
                }

                columnInfo.FontColor = table.FontColor;
                columnInfo.DataType = table.DataType;
                columnInfo.Integer = table.Integer;
                columnInfo.Decimal = table.Decimal;
                columnInfo.IsUseLeadZero = table.IsUseLeadZero;

                var channelDisplayInfo = historyDataModel.HistoryDataChannelDisplayInfo;
                // The Count check keeps channelIndex within range. A Channel table with no
                // matching channel entry still adds a column, but without any channel data.
                if (table.HistoryDataTableType == HistoryDataTableTypes.Channel
                    && channelDisplayInfo != null
                    && channelDisplayInfo.SimpleHistoryDataChannels != null
                    && channelDisplayInfo.SimpleHistoryDataChannels.Count > channelIndex)
                {
                    SimpleHistoryDataChannelModel channel = channelDisplayInfo.SimpleHistoryDataChannels[channelIndex];
                    columnInfo.ChannelId = channel.ChannelId;

                    columnInfo.IsMinValueConstant = channel.MinValueType == NumericCharValueType.Constant;
                    if (channel.MinValueType == NumericCharValueType.Constant)
                        columnInfo.MinValueConstant = channel.MinValueConstant;
                    else
                        columnInfo.MinValueAddress = ToXmlVar(((ReferenceList<LstChnPrm>)dataList._title).References[channelIndex]._alm._lower, context);

                    columnInfo.IsLowerLowerLimit = channel.IsLowerLowerLimit;
                    if (channel.IsLowerLowerLimit)
                        columnInfo.LowerLimitColor = channel.LowerLimitColor;

                    columnInfo.IsMaxValueConstant = channel.MaxValueType == NumericCharValueType.Constant;
                    if (channel.MaxValueType == NumericCharValueType.Constant)
                        columnInfo.MaxValueConstant = channel.MaxValueConstant;
                    else
                        columnInfo.MaxValueAddress = ToXmlVar(((ReferenceList<LstChnPrm>)dataList._title).References[channelIndex]._alm._upper, context);

                    columnInfo.IsExceedUpperLimit = channel.IsExceedUpperLimit;
                    if (channel.IsExceedUpperLimit)
                        columnInfo.UpperLimitColor = channel.UpperLimitColor;

                    columnInfo.UseStatistics = channel.UseStatistics;
                    if (channel.UseStatistics)
                    {
                        // The statistics addresses come from the parallel dataList._stat list at
                        // the same channelIndex.
                        columnInfo.MinAddress = ToXmlVar(((ReferenceList<StatChnPrm>)dataList._stat).References[channelIndex]._min, context);
                        columnInfo.MaxAddress = ToXmlVar(((ReferenceList<StatChnPrm>)dataList._stat).References[channelIndex]._max, context);
                        columnInfo.AvgAddress = ToXmlVar(((ReferenceList<StatChnPrm>)dataList._stat).References[channelIndex]._avg, context);
                    }

                    columnInfo.IsDisplayDataType = channel.IsDisplayDataType;
                    if (channel.IsDisplayDataType)
                    {
                        columnInfo.DisplayDataType = (int)channel.DisplayDataType;
                        columnInfo.IntgerValue = channel.IntgerValue;
                    }

                    columnInfo.UseCalculate = channel.UseCalculate;
                    if (channel.UseCalculate)
                    {
                        columnInfo.IsZoomGainValueConstant = channel.ZoomGainValueType == NumericCharValueType.Constant;
                        if (channel.ZoomGainValueType == NumericCharValueType.Constant)
                            columnInfo.ZoomGainConstant = channel.ZoomGainConstant;
                        else
                            columnInfo.ZoomGainAddress = ToXmlVar((Var)((ReferenceList<LstChnPrm>)dataList._title).References[channelIndex]._calc._prm[0], context);

                        columnInfo.IsZoomOffsetValueConstant = channel.ZoomOffsetValueType == NumericCharValueType.Constant;
                        if (channel.ZoomOffsetValueType == NumericCharValueType.Constant)
                            columnInfo.ZoomOffsetValueConstant = channel.ZoomOffsetConstant;
                        else
                            columnInfo.ZoomOffsetValueAddress = ToXmlVar((Var)((ReferenceList<LstChnPrm>)dataList._title).References[channelIndex]._calc._prm[1], context);
                    }

                    // The index advances only after a channel has been consumed.
                    channelIndex++;
                }

                // A column is added for every used table, channel or not, so column order follows
                // table order.
                xmlModel.HistoryDataColumnInfoList.Add(columnInfo);
            }

            return xmlModel;
        }

        /// <summary>
        /// Returns null for a null variable. It returns an XmlVar carrying only Flag when _val is
        /// null or empty.
        /// </summary>
        private XmlVar ToXmlVar(Var variable, BuildContext context)
        {
            XmlVar xmlVar = null;
            if (variable == null)
                return xmlVar;

            xmlVar = new XmlVar();
            xmlVar.Flag = variable._flag;
            if (variable._val == null || variable._val.Length == 0)
                return xmlVar;

            // The first two values are register ids and the third is an offset, so the array holds
            // at most 2 entries. For example, _val {r1, r2, 5} gives two RegisterParameter slots
            // plus Offset = 5, and _val {r1} gives one slot and Offset stays unset.
            xmlVar.VarArray = new RegisterParameter[variable._val.Length > 2 ? 2 : variable._val.Length];
            for (int index = 0; index < variable._val.Length; index++)
            {
                // The third value is taken as a plain offset and is not looked up as a register.
                if (index == 2)
                {
                    xmlVar.Offset = (int)variable._val[index];
                    continue;
                }

                // Each register id is resolved through the temp store's gGQNJGonKl with the
                // current build context.
                Condition2 tempStore = (Condition2)((StudioServiceContainer)context.Services).GetTempStore();
                RegPrm registerParam = (RegPrm)tempStore.gGQNJGonKl((int)variable._val[index], context);
                // An id that does not resolve leaves its array slot null, so VarArray can contain
                // gaps.
                if (registerParam == null)
                    continue;

                xmlVar.VarArray[index] = new RegisterParameter
                {
                    Flag = registerParam._flag,
                    Flag2 = registerParam.Flag2,
                    ServerId = registerParam._serverId,
                    PortNo = registerParam._portNo,
                    PlcNo = registerParam._plcNo,
                    RegType = registerParam._regType,
                    RegId = registerParam._regId,
                    Width = registerParam._width,
                    Addr = registerParam._addr,
                    SubRegId = registerParam._subRegId,
                    SubAddr = registerParam._subAddr
                };
            }

            return xmlVar;
        }
    }
}

/*
 * Edits the history-data table layout of one part, held in a HistoryDataNormalInfo model whose
 * HistoryDataTableCollection normally starts with fixed row-number, series, date and time rows
 * followed by one row per channel of the chosen data sample. The constructor picks a data source
 * and either builds the rows from that sample's channels or syncs existing rows against them.
 * Serial and non-serial samples are handled separately. Per-language lists are kept in step with
 * the project languages, and a per-data-source cache of row settings lets a switch back to an
 * earlier source restore them. OnInitialize hooks model, language and data-sample events, and
 * OnDeactivate unhooks them on close. The grid shows 20 rows per page through
 * HistoryDataTableCollectionData, so page positions map to model indices as (CurrentPageIndex - 1)
 * * 20 + SelectedIndex.
 */
using System;
using System.Windows;
using FenviDor.Project;
using System.Windows.Input;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.Components.DataSource;
using FenviDor.Components.Parts;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Services;
using FenviDor.Asynchronous;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel;
using Torvoto.Infrastructure;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Conducts one active item, the browse-mode view model. As ILocator it hands locate requests
    /// either to that item or to its own view.
    /// </summary>
    public class HistoryDataNormalViewModel :
        ConductorWithModel<object, HistoryDataNormalInfo>,ILocator
    {
        /// <summary>
        /// Created once by GetView. Locate forwards to it, so Locate depends on GetView having run
        /// first.
        /// </summary>
        private HistoryDataNormalView _view;

        //浏览模式
        private BrowserModeViewModel _browseModeView;
        /// <summary>
        /// Fixed choice list filled once in the constructor with 5, 10, 15, 30 and 60 for the view
        /// to bind to.
        /// </summary>
        public ObservableCollection<int> WatingTimes { get; set; }

        public BrowserModeViewModel BrowseModeView
        {
            get { return _browseModeView; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (Equals(value, _browseModeView)) return;
                _browseModeView = value;
                NotifyOfPropertyChange(() => BrowseModeView);
            }
        }
        /// <summary>
        /// Localized prefix for new channel row titles, followed by the 1-based position; the
        /// channel at index 2 gets the prefix plus "3".
        /// </summary>
        public string Channel;

        private int _historyDataItemColum;
        /// <summary>
        /// Column width shown for the selected row when rows do not share a common width. The
        /// SelectedIndex handler loads it, and ColumIntergerUpDown writes it back to the row.
        /// </summary>
        public int HistoryDataItemColum
        {
            get { return _historyDataItemColum; }
            set
            {
                if (value == _historyDataItemColum) return;
                _historyDataItemColum = value;
                NotifyOfPropertyChange(() => HistoryDataItemColum);
            }
        }

        public HistoryDataNormalViewModel(HistoryDataNormalInfo info)
        {
            Channel = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalView.Channel}");

            // Starts with no selection. The SelectedIndex setter ignores -1, so this is the only
            // place the field can hold that value.
            _selectedIndex = -1;
            // Must exist before SaveTableSetting runs further down, which fills it with the rows
            // as they stand after construction.
            _historyDataTableInfoCache = new Dictionary<string, HistoryDataTableInfo>();

            _stringSearchTxt = string.Empty;

            PerfLog.StartPerfLog("HistoryDataNormalViewModel Load===>", 0);

            // The five fixed choices, in this order, make up the whole list.
            WatingTimes = new ObservableCollection<int>
            {
                5,
                10,
                15,
                30,
                60
            };
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.HistoryDataPart.NormalName}");

            // Lookup tables for the view's drop-downs, fetched once per instance.
            HistoryDataSourceCollection = HistoryDataSourceCollection.Fetch();
            DateFormatCollection = DateFormatCollection.Fetch();
            DateSplitCollection = DateSplitCollection.Fetch();
            TimeFormatCollection = TimeFormatCollection.Fetch();

            Model = info;

            // Must be set before any AdjustList call below, because AdjustList walks this list to
            // add and drop per-language entries.
            _langInfoList = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;

            // Fills the font lists first so the channel rows created next can find a table font
            // for the current language and copy its FontColor.
            AdjustList(Model.TitleFontCollection);
            AdjustList(Model.TableFontCollection);
            // A full rebuild happens only for an empty table. A stored table keeps its rows, and
            // they are synced against the channels by AdjustModelDataSourceId further down.
            if (Model.HistoryDataTableCollection.Count == 0)
            {
                // Resolves the data source: the stored id if a sample has it, otherwise the first
                // sample, whose id is written into the model. With no samples the id stays as it
                // was, and an empty Guid skips the build.
                GetDataSourceId();
                if (Model.DataSourceId != Guid.Empty)
                {
                    InitLoad();
                }
            }
            // Clamps DisplayLanguage and gives every row, including rows just added, a title entry
            // per language. The sync methods index titles by DisplayLanguage - 1, so this matters
            // before they run.
            Adjust();
            // Syncs the rows with the current sample's channels, refreshes the channel display
            // entries and renotifies IsString.
            AdjustModelDataSourceId();
            // Snapshots every row into the cache under the current data source, so switching away
            // and back later restores these settings.
            SaveTableSetting();
            Model.ShiftHistoryAddressWordCount();

            PerfLog.EndPerfLog("HistoryDataNormalViewModel Load===>");

            // Assigned last. Because no search is active, the setter runs LoadStringTextItemList,
            // which computes the page count and loads page one into
            // HistoryDataTableCollectionData.
            CurrentPageIndex = 1;
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The first frame is only peeked. It is dequeued only when it names the browse-mode
            // area, so any other context reaches the view untouched.
            if (locatingContext.HasFrame && locatingContext.Peek<FenviDor.Locating.IdentityLocationFrame>() == HistoryDataLocationTable.BrowseMode)
            {
                locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
                // The remaining frames, without the browse-mode one, are resolved by the
                // browse-mode view model.
                return BrowseModeView.Locate(locatingContext, token, errorCallback);
            }
            return _view.Locate(locatingContext,token,errorCallback);
        }

        /// <summary>
        /// 语言信息列表,提供了界面框架上添加新语言的监听
        /// </summary>
        private readonly LanguageInfoCollection _langInfoList;
        /// <summary>
        /// Row position within the current page, not within the whole model; see the page-to-model
        /// mapping used by Up, Down and the width handlers.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Keeps DisplayLanguage a valid 1-based language position and aligns every per-language
        /// list with the project's languages. With 3 languages a DisplayLanguage of 5 becomes 3,
        /// and 0 becomes 1. With no languages, any positive value becomes 0.
        /// </summary>
        private void Adjust()
        {
            if (Model != null)
            {
                if (Model.DisplayLanguage > _langInfoList.Count)
                {
                    Model.DisplayLanguage = _langInfoList.Count;
                }
                else if (_langInfoList.Count > 0 && Model.DisplayLanguage == 0)
                {
                    Model.DisplayLanguage = 1;
                }
                AdjustList(Model.TitleFontCollection);
                AdjustList(Model.TableFontCollection);

                foreach (HistoryDataTableInfo info in Model.HistoryDataTableCollection)
                {
                    // Each row's title list gets a missing language filled with that row's
                    // DefaultChannelString.
                    AdjustList(info.TitleDescribeCollection, info.DefaultChannelString);
                }

            }
        }

        /// <summary>
        /// Makes a per-language list hold exactly one entry per current language SN. Missing
        /// entries are added with a default that depends on T: the given string (null when none is
        /// passed), Guid.Empty, or a font. No entry is added for any other T. The second pass then
        /// removes entries whose key no longer matches a language.
        /// </summary>
        private void AdjustList<P, T>(ILocalizedList<P, T> list, string defaultString = null)
        {
            foreach (var langInfo in _langInfoList)
            {
                if (!list.ContainsKey(langInfo.SN))
                {
                    if (typeof(T) == typeof(System.String))
                    {
                        list.Add(langInfo.SN, (T)(object)defaultString);
                    }
                    else if (typeof(T) == typeof(Guid))
                    {
                        list.Add(langInfo.SN, (T)(object)Guid.Empty);
                    }
                    else if (typeof(T) == typeof(FontInfo))
                    {
                        // The language's font is cloned so the list gets its own FontInfo at size
                        // 12 instead of sharing the language's instance.
                        var fontinfo = langInfo.FontInfo.Clone();
                        fontinfo.FontSize = 12;
                        list.Add(langInfo.SN, (T)(object)fontinfo);
                    }
                }
            }

            //移除找不到的语种项目
            for(int i = 0;i < list.Count;i ++)
            {
                // An entry is stale when no current language has its key, for example after a
                // language is removed from the project.
                if(!_langInfoList.Any(langInfo => langInfo.SN == list[i].Key))
                {
                    list.Remove(list[i]);
                    // Stepping back re-checks slot i, which now holds the entry that followed the
                    // removed one. Without it that entry would be skipped.
                    --i;
                }
            }
        }

        /// <summary>
        /// Returns the sample matching Model.DataSourceId. When none matches it falls back to the
        /// first sample and stores its id in the model. It returns null when the project has no
        /// samples. Every path ends by reloading the current page.
        /// </summary>
        private DataSampleInfo GetDataSourceId()
        {
            DataSampleInfo sampleInfo = null;
            if (FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos != null &&
                FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.Count > 0)
            {
                sampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(c => c.Id == Model.DataSourceId);
                if (sampleInfo == null)
                {
                    sampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault();
                    if (sampleInfo != null)
                        Model.DataSourceId = sampleInfo.Id;
                }
            }
            // Runs even when no sample was found, so the page count and page rows always reflect
            // the table as it is now.
            LoadStringTextItemList();

            return sampleInfo;
        }

        void AdjustModelDataSourceId()
        {
            // When no sample resolves, the table is left unsynced.
            DataSampleInfo dataSampleInfo = GetDataSourceId();
            if (dataSampleInfo != null)
            {
                UpdateChannelInfo(dataSampleInfo);
            }
        }

        /// <summary>
        /// Serial samples identify channels by their own ChannelId, and non-serial ones by list
        /// position. Afterwards, display entries for channels that are gone or unused are dropped
        /// and the ASCII-dependent UI is refreshed.
        /// </summary>
        void UpdateChannelInfo(DataSampleInfo dataSampleInfo)
        {
            if (dataSampleInfo != null)
            {
                if (dataSampleInfo.PropertyInfo.UseSerialAddress)
                    SycnSerialChannelInfo(dataSampleInfo);
                else
                    SycnNonSerialChannelInfo(dataSampleInfo);
                RemoveDeletedChannels();
                UpdateTableShow();
            }
        }

        /// <summary>
        /// Brings an existing table in line with a non-serial sample. Existing channel rows get
        /// their type and word count refreshed, and rows for channels past the list end are
        /// dropped. A row is appended for each channel beyond those already present. Example: a
        /// table of 4 fixed and 3 channel rows (Count 7) against 5 channels refreshes while i is 0
        /// to 2, then appends rows with ChannelId 4 and 5.
        /// </summary>
        void SycnNonSerialChannelInfo(DataSampleInfo dataSampleInfo)
        {
            // Copies the sample's per-pipe count into the model.
            Model.EachPipeNum = dataSampleInfo.NonSerialInfo.EachPipeNum;

            DataSampleChannelNonSerialItemCollection channelInfos = dataSampleInfo.NonSerialInfo.ChannelInfos;
            for (int i = 0; i < channelInfos.Count; i++)
            {
                // The first four rows of a fresh table are the fixed RowNo, Series, Date
                // and Time rows, so Count - 4 approximates the number of data rows already
                // present. While i is below that number, the existing rows are refreshed from the
                // channel list; once i reaches it, a new data row is appended for channel i.
                if (i < Model.HistoryDataTableCollection.Count - 4)
                {
                    // The whole table is rescanned on each qualifying i; repeating it changes
                    // nothing after the first pass. The length is held in j and lowered on each
                    // removal so the scan stops at the real end.
                    for (int j = Model.HistoryDataTableCollection.Count, index = 0; index < j; index++)
                    {
                        if (Model.HistoryDataTableCollection[index].HistoryDataTableType == HistoryDataTableTypes.Channel)
                        {
                            // Non-serial channel rows store a 1-based position, so ChannelId 3
                            // maps to channelInfos[2].
                            int ItemChannelId = Model.HistoryDataTableCollection[index].ChannelId - 1;
                            if (ItemChannelId < channelInfos.Count)
                            {
                                // The channel comment is used only when the title for the current
                                // language is empty, so a title typed by the user is kept.
                                if (channelInfos[ItemChannelId].Comment != "" && string.IsNullOrEmpty(Model.HistoryDataTableCollection[index].TitleDescribeCollection[Model.DisplayLanguage - 1].Value))
                                {
                                    Model.HistoryDataTableCollection[index].TitleDescribeCollection[Model.DisplayLanguage - 1].Value = channelInfos[ItemChannelId].Comment;
                                }
                                Model.HistoryDataTableCollection[index].DataType = channelInfos[ItemChannelId].ChannelType;
                                Model.HistoryDataTableCollection[index].WordCount = channelInfos[ItemChannelId].WordCount;
                            }
                            else
                            {
                                Model.HistoryDataTableCollection.RemoveAt(index);
                                // Stepping index back re-checks the row that moved into the
                                // removed slot.
                                --index;
                                --j;
                            }
                        }
                    }
                }
                else
                {
                    var historyDataTableInfo =
                    HistoryDataTableInfo.CreateAsChild(Channel + (i + 1).ToString(CultureInfo.InvariantCulture),
                        channelInfos[i].ChannelType);
                    historyDataTableInfo.HistoryDataTableType = HistoryDataTableTypes.Channel;
                    historyDataTableInfo.WordCount = channelInfos[i].WordCount;
                    // The non-serial ChannelId is the 1-based position, matching the ChannelId - 1
                    // lookups used elsewhere.
                    historyDataTableInfo.ChannelId = i + 1;
                    historyDataTableInfo.FontColor = TableFont.FontColor;
                    Model.HistoryDataTableCollection.Add(historyDataTableInfo);
                    // Adjust fills the new row's per-language titles, which the refresh step and
                    // the view index by DisplayLanguage - 1.
                    Adjust();
                }
            }

            // Only channel rows marked in use get or update a display entry, using the address
            // abbreviation at their position.
            foreach (var dataTable in Model.HistoryDataTableCollection.Where(t => t.IsUse && t.HistoryDataTableType == HistoryDataTableTypes.Channel))
            {
                var address = dataSampleInfo.NonSerialInfo.ChannelInfos[dataTable.ChannelId - 1].Address.Abbreviation;
                InitChannelDisplaySetting(dataTable, address);
            }

            RemoveDeletedChannels();
        }

        private void RemoveDeletedChannels()
        {
            // Channel display entries live on the parent when it is a HistoryDataInfo. With any
            // other parent there is nothing to prune.
            var historyDataChannelDisplayInfo = (Model.Parent as HistoryDataInfo)?.HistoryDataChannelDisplayInfo;
            if (historyDataChannelDisplayInfo != null)
            {
                // An entry goes when no row carries its ChannelId, or when the first row carrying
                // it is not in use. The ids are collected into a list first so the collection is
                // not changed while being enumerated.
                var removedChannels = historyDataChannelDisplayInfo.SimpleHistoryDataChannels
                   .Where(simpleHistoryDataChannel =>
                       Model.HistoryDataTableCollection.All(t => t.ChannelId != simpleHistoryDataChannel.ChannelId)
                       || Model.HistoryDataTableCollection.Any(t => t.ChannelId == simpleHistoryDataChannel.ChannelId)
                       && !Model.HistoryDataTableCollection.First(t => t.ChannelId == simpleHistoryDataChannel.ChannelId).IsUse)
                   .Select(simpleHistoryDataChannel => simpleHistoryDataChannel.ChannelId).ToList();
                foreach (var removedChannel in removedChannels)
                {
                    historyDataChannelDisplayInfo.SimpleHistoryDataChannels.Remove(
                        historyDataChannelDisplayInfo.SimpleHistoryDataChannels.First(t => t.ChannelId == removedChannel));
                }
            }
        }

        /// <summary>
        /// Serial counterpart of SycnNonSerialChannelInfo with the same refresh-or-append loop. New
        /// rows take ChannelId from the channel entry itself, and addresses are looked up by that
        /// id instead of by position.
        /// </summary>
        void SycnSerialChannelInfo(DataSampleInfo dataSampleInfo)
        {
            Model.EachPipeNum = dataSampleInfo.ChannelConfigInfo.EachPipeNum;

            DataSampleChannelInfoCollection channelInfos = dataSampleInfo.ChannelConfigInfo.ChannelInfos;
            for (int i = 0; i < channelInfos.Count; i++)
            {
                if (i < Model.HistoryDataTableCollection.Count - 4)
                {
                    for (int j = Model.HistoryDataTableCollection.Count, index = 0; index < j; index++)
                    {
                        if (Model.HistoryDataTableCollection[index].HistoryDataTableType == HistoryDataTableTypes.Channel)
                        {
                            int ItemChannelId = Model.HistoryDataTableCollection[index].ChannelId - 1;
                            if (ItemChannelId < channelInfos.Count)
                            {
                                if (channelInfos[ItemChannelId].Comment != "" && string.IsNullOrEmpty(Model.HistoryDataTableCollection[index].TitleDescribeCollection[Model.DisplayLanguage - 1].Value))
                                {
                                    Model.HistoryDataTableCollection[index].TitleDescribeCollection[Model.DisplayLanguage - 1].Value = channelInfos[ItemChannelId].Comment;
                                }

                                Model.HistoryDataTableCollection[index].DataType = channelInfos[ItemChannelId].ChannelType;
                                Model.HistoryDataTableCollection[index].WordCount = channelInfos[ItemChannelId].WordCount;
                            }
                            else
                            {
                                Model.HistoryDataTableCollection.RemoveAt(index);
                                --index;
                                --j;
                            }
                        }
                    }
                }
                else
                {
                    var hisstoryDataTableInfo = HistoryDataTableInfo.CreateAsChild(Channel + (i + 1).ToString(CultureInfo.InvariantCulture),
                        channelInfos[i].ChannelType);
                    hisstoryDataTableInfo.HistoryDataTableType = HistoryDataTableTypes.Channel;
                    hisstoryDataTableInfo.WordCount = channelInfos[i].WordCount;
                    // The serial ChannelId can differ from the 1-based position used in the row
                    // title.
                    hisstoryDataTableInfo.ChannelId = channelInfos[i].ChannelId;
                    hisstoryDataTableInfo.FontColor = TableFont.FontColor;
                    Model.HistoryDataTableCollection.Add(hisstoryDataTableInfo);
                    Adjust();
                }
            }

            foreach (var htroyDataTableInfo in Model.HistoryDataTableCollection.Where(t => t.IsUse && t.HistoryDataTableType == HistoryDataTableTypes.Channel))
            {
                // First requires a channel whose ChannelId equals the row's.
                var address = dataSampleInfo.ChannelConfigInfo.ChannelInfos.First(t => t.ChannelId == htroyDataTableInfo.ChannelId).Address;
                InitChannelDisplaySetting(htroyDataTableInfo, address);
            }
            // Reloads the current page, because rows may have been added or removed above.
            LoadStringTextItemList();
        }

        /// <summary>
        /// Only IsString is renotified, because the string-related controls depend on whether any
        /// row in use holds ASCII data.
        /// </summary>
        void UpdateTableShow()
        {
            //更新表格字符对应的显示
            NotifyOfPropertyChange(() => IsString);
        }

        #region Public Method

        // HistoryDataTableCollection表格列表的某些设置应该保存上.
        //--DataType, Integer, Decimal, FontColor.  然后再从新更新HistoryDataTableCollection的值
        //DataType改变 或者 int/decimal 改变  然后去获取DataSampleView相对应的通道的标签，然后改变表格中的标签显示
        /// <summary>
        /// 保存表格显示的设置
        /// </summary>
        private void SaveTableSetting()
        {
            // Writes each row into the cache under the current data source. Existing entries get
            // their formatting fields overwritten, and new rows are stored as clones.
            foreach (HistoryDataTableInfo info in Model.HistoryDataTableCollection)
            {
                CacheHistoryDataTableInfo(Model.DataSourceId, info);
            }

        }

        /// <summary>
        /// 获取表格显示的设置
        /// </summary>
        private void GetTableSetting()
        {
            // Restores cached formatting onto rows whose key (data source, row type, ChannelId)
            // has an entry; other rows are left as they are.
            foreach (HistoryDataTableInfo info in Model.HistoryDataTableCollection)
            {
                GetCachedHistoryDataTableInfo(Model.DataSourceId, info);
            }
        }

        //如果没有历史数据表格默认添加了行序、系列、日期、时间四个历史表格，通道表格随后添加
        //如果添加了datasource， 就根据该datasource的通道设置来确定显示表格的情况。
        private void InitLoad()
        {
            // Starts over. The four fixed rows always come first, in the order row number, series,
            // date, time, and channel rows are appended after them.
            Model.HistoryDataTableCollection.Clear();

            //行序
            var item = HistoryDataTableInfo.CreateAsChild(HistoryDataTableTypes.RowNo);
            item.DefaultColor = item.FontColor = "#0000FF";//Blue
            Model.HistoryDataTableCollection.Add(item);
            //系列
            var seriesItem = HistoryDataTableInfo.CreateAsChild(HistoryDataTableTypes.Series);
            seriesItem.DefaultColor = seriesItem.FontColor = "#0000FF";//Blue
            Model.HistoryDataTableCollection.Add(seriesItem);
            //日期
            var dateItem = HistoryDataTableInfo.CreateAsChild(HistoryDataTableTypes.Date);
            Model.HistoryDataTableCollection.Add(dateItem);
            // Setting the colour after Add still takes effect, because the collection holds this
            // same object.
            dateItem.DefaultColor = dateItem.FontColor = "#0000FF";//Blue

            //时间
            var timeItem = HistoryDataTableInfo.CreateAsChild(HistoryDataTableTypes.Time);
            Model.HistoryDataTableCollection.Add(timeItem);
            timeItem.DefaultColor = timeItem.FontColor = "#0000FF";//Blue
            // With no sample for the id, the table keeps only the four fixed rows.
            var dataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(c => c.Id == Model.DataSourceId);
            if (dataSampleInfo != null)
            {
                if (dataSampleInfo.PropertyInfo.UseSerialAddress)
                {
                    PerfLog.StartPerfLog("InitSerialChannel===>", 0);
                    InitSerialChannel(dataSampleInfo);
                    PerfLog.EndPerfLog("InitSerialChannel===>");
                }
                else
                    InitNonSerialChannel(dataSampleInfo);
                // Drops display entries that no longer match a row in use.
                RemoveDeletedChannels();
            }
        }

        /// <summary>
        /// Appends one row per non-serial channel, titled by position, with ChannelId i + 1. The
        /// first channel becomes ChannelId 1 with the prefix plus "1". Each row then gets a display
        /// entry from that channel's address abbreviation.
        /// </summary>
        void InitNonSerialChannel(DataSampleInfo dataSampleInfo)
        {

            DataSampleChannelNonSerialItemCollection channelInfos = dataSampleInfo.NonSerialInfo.ChannelInfos;
            Model.EachPipeNum = dataSampleInfo.NonSerialInfo.EachPipeNum;

            for (int i = 0; i < channelInfos.Count; i++)
            {
                var historyDataTableInfo = HistoryDataTableInfo.CreateAsChild(Channel + (i + 1).ToString(CultureInfo.InvariantCulture),
                channelInfos[i].ChannelType);
                historyDataTableInfo.HistoryDataTableType = HistoryDataTableTypes.Channel;
                historyDataTableInfo.WordCount = channelInfos[i].WordCount;
                historyDataTableInfo.ChannelId = i + 1;
                historyDataTableInfo.FontColor = TableFont.FontColor;
                Model.HistoryDataTableCollection.Add(historyDataTableInfo);
                var address = dataSampleInfo.NonSerialInfo.ChannelInfos[historyDataTableInfo.ChannelId - 1].Address.Abbreviation;
                InitChannelDisplaySetting(historyDataTableInfo, address);
            }
        }

        /// <summary>
        /// Appends one row per serial channel. The title uses the 1-based position, but ChannelId
        /// comes from the channel itself. The address is found by matching that ChannelId.
        /// </summary>
        void InitSerialChannel(DataSampleInfo dataSampleInfo)
        {
            DataSampleChannelInfoCollection channelInfos = dataSampleInfo.ChannelConfigInfo.ChannelInfos;
            Model.EachPipeNum = dataSampleInfo.ChannelConfigInfo.EachPipeNum;
            for (int i = 0; i < channelInfos.Count; i++)
            {
                var row = HistoryDataTableInfo.CreateAsChild(Channel + (i + 1).ToString(CultureInfo.InvariantCulture),
                channelInfos[i].ChannelType);
                row.HistoryDataTableType = HistoryDataTableTypes.Channel;
                row.WordCount = channelInfos[i].WordCount;
                row.ChannelId = channelInfos[i].ChannelId;
                row.FontColor = TableFont.FontColor;
                Model.HistoryDataTableCollection.Add(row);
                var address = dataSampleInfo.ChannelConfigInfo.ChannelInfos.First(t => t.ChannelId == row.ChannelId).Address;
                InitChannelDisplaySetting(row, address);
            }
        }

        /// <summary>
        /// Gets or creates the display entry for a row's ChannelId and updates its type, id and
        /// address. ASCII channels always have statistics and calculation switched off. A new entry
        /// is added only when none existed. Without a HistoryDataInfo parent, the entry goes into a
        /// freshly created collection that nothing keeps.
        /// </summary>
        void InitChannelDisplaySetting(IHistoryDataTableModel historyDataTableInfo, string address)
        {
            var historyDataChannelDisplayInfo = (Model.Parent as HistoryDataInfo)?.HistoryDataChannelDisplayInfo ?? HistoryDataChannelDisplayInfo.CreateAsChild();
            var exists = historyDataChannelDisplayInfo.SimpleHistoryDataChannels.Any(t => t.ChannelId == historyDataTableInfo.ChannelId);
            var simpleHistoryDataChannelInfo = exists ?
                historyDataChannelDisplayInfo.SimpleHistoryDataChannels.First(t => t.ChannelId == historyDataTableInfo.ChannelId) :
                SimpleHistoryDataChannelInfo.CreateAsChild(historyDataTableInfo.ChannelId, historyDataTableInfo.DataType, address);
            simpleHistoryDataChannelInfo.DataType = historyDataTableInfo.DataType;
            simpleHistoryDataChannelInfo.ChannelId = historyDataTableInfo.ChannelId;
            simpleHistoryDataChannelInfo.ChannelAddress = address;
            if (simpleHistoryDataChannelInfo.DataType == DataType.ASCII)
            {
                simpleHistoryDataChannelInfo.UseStatistics = false;
                simpleHistoryDataChannelInfo.UseCalculate = false;
            }
            if (!exists)
            {
                historyDataChannelDisplayInfo.SimpleHistoryDataChannels.Add(simpleHistoryDataChannelInfo);
            }
        }
        #endregion

        #region ViewModel Method

        /// <summary>
        /// 初始化View
        /// </summary>
        /// <returns></returns>
        public override object GetView(object context = null)
        {
            // The view is built on the first call and the same instance is returned afterwards.
            return _view ?? (_view = new HistoryDataNormalView());
        }

        /// <summary>
        /// 当钝化时的操作
        /// </summary>
        /// <param name="close"></param>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Handlers are removed only when the screen closes; a plain deactivation keeps them.
            // Removing through a new delegate instance works because delegates compare equal by
            // target and method.
            if (close)
            {
                _langInfoList.CollectionChanged -= LangInfoList_CollectionChanged;
                Model.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
                Model.HistoryDataTableCollection.ChildChanged -= new EventHandler<Csla.Core.ChildChangedEventArgs>(HistoryDataTableCollection_ChildChanged);
                Model.TableFontCollection.ChildChanged -= new EventHandler<Csla.Core.ChildChangedEventArgs>(TableFontCollection_ChildChanged);
                FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.Saved -= DataSampleInfos_Saved;
            }
        }
        /// <summary>
        /// 当引导器初始化完成时的操作
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Without a model or a current project's services, no browse mode is set up and no
            // handlers are attached.
            if (Model == null) { return; }

            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null) { return; }
            BrowseModeView = Torvoto.Infrastructure.IoC.Resolve<BrowserModeViewModel>();
            // The browse-mode model is loaded from the part's stored browse-mode settings, using
            // the project's device and address label services.
            BrowseModeView.Model = Torvoto.Infrastructure.IoC.Resolve<BrowseModeInfo>().Load(Model.BrowseMode, services.DeviceService, services.AddressLabelService);
            // Makes the browse-mode view model the conductor's active item, so it follows this
            // screen's activation.
            ActivateItem(BrowseModeView);
            PropertyChanged += new PropertyChangedEventHandler(HistoryDataNormalViewModel_PropertyChanged);
            _langInfoList.CollectionChanged += LangInfoList_CollectionChanged;
            Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
            Model.HistoryDataTableCollection.ChildChanged += new EventHandler<Csla.Core.ChildChangedEventArgs>(HistoryDataTableCollection_ChildChanged);
            Model.TableFontCollection.ChildChanged += new EventHandler<Csla.Core.ChildChangedEventArgs>(TableFontCollection_ChildChanged);
            // Lets an edit and save of the data samples resync this table.
            FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.Saved += DataSampleInfos_Saved;
            // Runs the table rule check once after wiring, the same check a later Integer or
            // Decimal change triggers.
            Model.TableCollectionCheckRule();
        }

        /// <summary>
        /// 选择的行发生改变时同步列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HistoryDataNormalViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Maps the page position to the model row to show its own width. Page 2 with
            // SelectedIndex 3 gives (2 - 1) * 20 + 3 = 23.
            if (e.PropertyName == nameof(SelectedIndex))
            {
                if (!Model.UseCommonWidth && SelectedIndex >= 0)
                {
                    int index = (CurrentPageIndex - 1) * ItemCountInPage + SelectedIndex;
                    // An index at or past Count, as a row kept from another page gives, is
                    // clamped to the last row.
                    if (index >= Model.HistoryDataTableCollection.Count)
                    {
                        index = Model.HistoryDataTableCollection.Count -1;
                        HistoryDataItemColum = Model.HistoryDataTableCollection[index].ColumnWidth;
                        return;
                    }
                    HistoryDataItemColum = Model.HistoryDataTableCollection[index].ColumnWidth;
                }
            }
        }

        /// <summary>
        /// 语言发生改变时的相应的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LangInfoList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A language added or removed in the project reruns Adjust, so the font and title
            // lists follow it.
            Adjust();
        }
        /// <summary>
        /// 模型属性发生改变时候的相应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            //DataSource发生改变，产生一系列的相应，将表格的显示和通道配置产生对应的关系
            if (e.PropertyName == HistoryDataNormalInfo.DataSourceIdProperty.Name)
            {
                // A cache key contains the Guid text when this source was seen before. In that
                // case the existing rows are synced to its channels and the cached formatting is
                // restored. Otherwise the table is rebuilt from the channels. Either way the
                // result is cached again and the ASCII-dependent UI refreshed.
                if (Model.DataSourceId != Guid.Empty)
                {
                    if (_historyDataTableInfoCache.Keys.Count(t => t.IndexOf(Model.DataSourceId.ToString(), StringComparison.Ordinal) > -1) > 0)
                    {
                        AdjustModelDataSourceId();
                        GetTableSetting();
                    }
                    else
                    {
                        InitLoad();
                        Adjust();
                    }

                    SaveTableSetting();
                    UpdateTableShow();
                }
                else
                {
                    // Clearing the data source removes every row, fixed rows included.
                    Model.HistoryDataTableCollection.Clear();
                }


            }

            if (e.PropertyName == HistoryDataNormalInfo.IsUnicodeProperty.Name)
            {
                // Byte swapping is forced off whenever IsUnicode is on and kept as it was
                // otherwise; IsHighLowShow is renotified to match.
                Model.IsHighLowChange = !Model.IsUnicode && Model.IsHighLowChange;
                NotifyOfPropertyChange(() => IsHighLowShow);
            }

            if (e.PropertyName == HistoryDataNormalInfo.IsUseLableProperty.Name)
            {
                // The model-level label switch is copied onto every row, so rows always follow it.
                foreach (HistoryDataTableInfo info in Model.HistoryDataTableCollection)
                {
                    info.IsUseLabel = Model.IsUseLable;
                }
            }

            if (e.PropertyName == HistoryDataNormalInfo.IsUseFontFitProperty.Name && Model.IsUseFontFit)
            {
                // Pairs table and title fonts by position. AdjustList leaves both lists with one
                // entry per language.
                for (int i = 0; i < Model.TableFontCollection.Count; i++)
                {
                    FontInfo.Copy(Model.TableFontCollection[i].Value, Model.TitleFontCollection[i].Value);
                }
            }
        }

        /// <summary>
        /// 修改指定列的宽度
        /// </summary>
        public void ColumIntergerUpDown()
        {
            // Writes the edited width back to the selected row, using the same page-to-model
            // mapping and last-row clamp as the SelectedIndex handler. With a common width it does
            // nothing.
            if (!Model.UseCommonWidth)
            {
                if (SelectedIndex >= 0)
                {
                    int index = (CurrentPageIndex - 1) * ItemCountInPage + SelectedIndex;
                    if (index >= Model.HistoryDataTableCollection.Count)
                    {
                        index = Model.HistoryDataTableCollection.Count - 1;
                        Model.HistoryDataTableCollection[index].ColumnWidth = HistoryDataItemColum;
                        return;
                    }
                    Model.HistoryDataTableCollection[index].ColumnWidth = HistoryDataItemColum;
                }
            }
        }

        /// <summary>
        /// 当Table中属性发生改变时的相应操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HistoryDataTableCollection_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            //如果历史数据表设置的项发生了变化，保存至Cache
            if (e.PropertyChangedArgs != null)
            {
                // Only these formatting properties refresh the cache entry for the changed row
                // under the current data source.
                if (e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.FontColorProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.DataTypeProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.IntegerProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.DecimalProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.WordCountProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.IsUseLeadZeroProperty.Name)
                {
                    CacheHistoryDataTableInfo(Model.DataSourceId, e.ChildObject as HistoryDataTableInfo);
                }

                // Toggling a row's use adds or removes its channel display entry.
                if (e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.IsUseProperty.Name)
                {
                    SycnDisplaySettingChannels();
                }

                // Integer and Decimal changes rerun the table's rule check.
                if (e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.IntegerProperty.Name
                    || e.PropertyChangedArgs.PropertyName == HistoryDataTableInfo.DecimalProperty.Name)
                {
                    Model.TableCollectionCheckRule();
                }
            }
        }

        /// <summary>
        /// Adds a display entry for every channel row that lacks one, taking the address from the
        /// serial or non-serial channel list, then prunes entries for rows not in use. As a result,
        /// entries remain for the rows in use.
        /// </summary>
        void SycnDisplaySettingChannels()
        {
            var dataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(c => c.Id == Model.DataSourceId);

            var historyDataChannelDisplayInfo = (Model.Parent as HistoryDataInfo)?.HistoryDataChannelDisplayInfo ?? HistoryDataChannelDisplayInfo.CreateAsChild();
            foreach (var historyDataTableInfo in Model.HistoryDataTableCollection.Where(t => t.HistoryDataTableType == HistoryDataTableTypes.Channel))
            {
                if (!historyDataChannelDisplayInfo.SimpleHistoryDataChannels.Any(t => t.ChannelId == historyDataTableInfo.ChannelId))
                {
                    var address = dataSampleInfo.PropertyInfo.UseSerialAddress ?
                        dataSampleInfo.ChannelConfigInfo.ChannelInfos.First(t => t.ChannelId == historyDataTableInfo.ChannelId).Address :
                        dataSampleInfo.NonSerialInfo.ChannelInfos[historyDataTableInfo.ChannelId - 1].Address.Abbreviation;
                    InitChannelDisplaySetting(historyDataTableInfo, address);
                }
            }

            RemoveDeletedChannels();
        }

        void TableFontCollection_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Only applies while font fit is on, and only when a FontInfo child changes one of its
            // properties. The current language's table and title fonts are then copied between
            // each other.
            if (Model.IsUseFontFit && e.ChildObject is FontInfo)
            {
                if (e.PropertyChangedArgs != null)
                {
                    FontInfo.Copy(TableFont, TitleFont);
                }
            }
        }

        private void DataSampleInfos_Saved(object sender, EventArgs e)
        {
            // With no samples left, the id is cleared, and the DataSourceId change handled in
            // Model_PropertyChanged clears the rows. Otherwise the rows are resynced with the
            // current or fallback sample.
            if (FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos == null ||
                FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.Count == 0)
            {
                Model.DataSourceId = Guid.Empty;
                return;
            }
            AdjustModelDataSourceId();
        }

        /// <summary>
        /// 当前显示的语言发生改变
        /// </summary>
        public void LanguageChanged()
        {
            // Switching the displayed language only renotifies IsString.
            UpdateTableShow();
        }

        /// <summary>
        /// 滚动条属性发生改变哦
        /// </summary>
        public void ScrollBar()
        {
            // Keeps at least one of scroll bar and screen split switched on. Turning the scroll
            // bar off while the split is off switches the split on.
            if (!Model.IsUseDelimitScreen)
            {
                if (!Model.IsUseScrollBar)
                {
                    Model.IsUseDelimitScreen = true;
                }
            }
        }

        /// <summary>
        /// 界面分屏属性发生改变
        /// </summary>
        public void DelimitScreen()
        {
            // Mirror of ScrollBar: turning the split off while the scroll bar is off switches the
            // scroll bar on.
            if (!Model.IsUseScrollBar)
            {
                if (!Model.IsUseDelimitScreen)
                {
                    Model.IsUseScrollBar = true;
                }
            }
        }

        /// <summary>
        /// 表头字体属性设置
        /// </summary>
        public void TitleSet()
        {
            // Edits the current language's title font in the modal font dialog, with colour shown.
            SetFont(TitleFont);
        }
        /// <summary>
        /// 表格字体属性设置
        /// </summary>
        public void TableSet()
        {
            // Same dialog for the table font, with the colour control hidden.
            SetFont(TableFont, false);
        }

        /// <summary>
        /// 是否能够上移
        /// </summary>
        public bool CanUp
        {
            get
            {
                // Compares the page position with the model count. It is false at position 0, so a
                // move never crosses a page boundary.
                return SelectedIndex > 0 && SelectedIndex <= Model.HistoryDataTableCollection.Count;
            }
        }
        /// <summary>
        /// 上移
        /// </summary>
        public void Up()
        {
            // The guard uses the page's row count. The row then moves in both the model, at its
            // page-mapped index, and the page copy, so the grid matches without a reload. Page 2,
            // SelectedIndex 1 moves model row 21 to 20 and page row 1 to 0.
            if (SelectedIndex > 0 && SelectedIndex < HistoryDataTableCollectionData.Count)
            {
                var realSelectIndex = SelectedIndex;
                realSelectIndex = (CurrentPageIndex - 1) * ItemCountInPage + SelectedIndex;
                Model.HistoryDataTableCollection.Move(realSelectIndex, realSelectIndex - 1);
                HistoryDataTableCollectionData.Move(SelectedIndex, SelectedIndex - 1);
            }
        }
        /// <summary>
        /// 是否能够下移
        /// </summary>
        public bool CanDown
        {
            get
            {
                // False when nothing is selected (negative index).
                return SelectedIndex < Model.HistoryDataTableCollection.Count - 1 && SelectedIndex >= 0;
            }
        }
        /// <summary>
        /// 下移
        /// </summary>
        public void Down()
        {
            // Only the upper bound on the page is checked here; CanDown supplies the non-negative
            // check. Page 1, SelectedIndex 4 moves model row 4 to 5 and page row 4 to 5.
            if (SelectedIndex < HistoryDataTableCollectionData.Count - 1)
            {
                var realSelectIndex = SelectedIndex;
                realSelectIndex = (CurrentPageIndex - 1) * ItemCountInPage + SelectedIndex;
                Model.HistoryDataTableCollection.Move(realSelectIndex, realSelectIndex + 1);
                HistoryDataTableCollectionData.Move(SelectedIndex, SelectedIndex + 1);
            }
        }

        /// <summary>
        /// 还原默认
        /// </summary>
        public void Default()
        {
            if (Model.HistoryDataTableCollection != null && Model.HistoryDataTableCollection.Count > 0)
            {
                // Restores the default row order, then rebuilds the current page from a snapshot
                // of the reordered model and relinks its rows to the model instances.
                Model.HistoryDataTableCollection.ReOrder();
                HistoryDataTableCollectionData.Clear();
                List<HistoryDataTableInfoDto> list =
                    new List<HistoryDataTableInfoDto>();
                Model.HistoryDataTableCollection.Save(list);
                var listdata = GetPaged(list, CurrentPageIndex, ItemCountInPage).ToList();
                HistoryDataTableCollectionData = HistoryDataTableCollection.FetchAsChild(listdata);
                DataSynchronization();
            }
        }

        /// <summary>
        /// 设置字体属性
        /// </summary>
        /// <param name="info"></param>
        private void SetFont(FontInfo info, bool isColorVisible = true)
        {
            IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            // The dialog gets the given font object itself; orientation and shadow settings are
            // always hidden.
            var fontSettingViewModel = new FontSettingViewModel(info, true, isColorVisible)
            {
                DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_SetFont}"),
                OrientationVisibility = Visibility.Collapsed,
                ShadowEffectVisibility = Visibility.Collapsed
            };
            // Modal, so the call returns only after the dialog closes.
            windowManager.ShowDialog(fontSettingViewModel);
        }

        /// <summary>
        /// 历史数据源数据表
        /// </summary>
        public HistoryDataSourceCollection HistoryDataSourceCollection { get; set; }

        /// <summary>
        /// 日期格式的数据表
        /// </summary>
        public DateFormatCollection DateFormatCollection { get; set; }

        /// <summary>
        /// 日期分格符的数显数据表
        /// </summary>
        public DateSplitCollection DateSplitCollection { get; set; }
        /// <summary>
        /// 日期显示格式的数据表
        /// </summary>
        public TimeFormatCollection TimeFormatCollection { get; set; }

        /// <summary>
        /// 当前选择的索引
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // -1, which list controls report for no selection, is ignored, so reloading a page
                // keeps the previous position. Each real change renotifies CanUp and CanDown.
                if (value == -1) return;

                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
                NotifyOfPropertyChange(() => CanDown);
                NotifyOfPropertyChange(() => CanUp);
            }
        }

        /// <summary>
        /// 字符类型是否启用： 只有启用字符类型的控件才可以编辑。
        /// </summary>
        public bool IsString
        {
            // True when at least one row in use holds ASCII data. The string-only controls are
            // enabled from this.
            get { return Model.HistoryDataTableCollection.Any(info => info.DataType == DataType.ASCII && info.IsUse); }
        }

        /// <summary>
        /// 表格的字体设置
        /// </summary>
        public FontInfo TableFont
        {
            get
            {
                // The key is compared with DisplayLanguage. Null is returned when no entry has
                // that key, so callers such as the channel row builders need the list filled
                // first.
                foreach (var fontInfo in Model.TableFontCollection)
                {
                    if (fontInfo.Key == Model.DisplayLanguage)
                    {
                        return fontInfo.Value;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 表头的字体设置
        /// </summary>
        public FontInfo TitleFont
        {
            get
            {
                // Same lookup as TableFont, over the title fonts.
                foreach (var fontInfo in Model.TitleFontCollection)
                {
                    if (fontInfo.Key == Model.DisplayLanguage)
                    {
                        return fontInfo.Value;
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// 是否显示高低字节交换的属性设置
        /// </summary>
        public bool IsHighLowShow
        {
            // Byte swapping is offered only when Unicode is off, matching the reset in
            // Model_PropertyChanged.
            get { return !Model.IsUnicode; }
        }

        private ICommand _chooseLabelCommand;

        /// <summary>
        /// 选择标签命令
        /// </summary>
        public ICommand ChooseLabelCommand
        {
            // Created on first use and reused afterwards.
            get { return _chooseLabelCommand ?? (_chooseLabelCommand = new DelegateCommand<HistoryDataTableInfo>(ChooseLabel)); }
        }

        private void ChooseLabel(HistoryDataTableInfo item)
        {
            // A null result, such as a cancelled picker, leaves the row unchanged.
            var libTxt = TextLibService.OpenTextLibAndReturnUserSelected();
            if (libTxt != null)
            {
                // Clearing the id first means that picking the entry already set still goes
                // through a value change.
                item.TitleTxtLibId = Guid.Empty;
                item.TitleTxtLibId = libTxt.Id;
            }
        }

        void CacheHistoryDataTableInfo(Guid dataSourceId, HistoryDataTableInfo info)
        {
            // The key concatenates the data source Guid text, the row type name and the ChannelId.
            // A channel row with ChannelId 3 under source G gives G's text followed by the type
            // name and "3", so each source keeps its own entries.
            var keyValue = new StringBuilder();
            keyValue.Append(dataSourceId);
            keyValue.Append(info.HistoryDataTableType);
            keyValue.Append(info.ChannelId);

            HistoryDataTableInfo cachedInfo;
            if (_historyDataTableInfoCache.TryGetValue(keyValue.ToString(), out cachedInfo))
            {
                // Only FontColor, DataType, Integer, Decimal and IsUseLeadZero are copied into an
                // existing entry.
                cachedInfo.FontColor = info.FontColor;
                cachedInfo.DataType = info.DataType;
                cachedInfo.Integer = info.Integer;
                cachedInfo.Decimal = info.Decimal;
                cachedInfo.IsUseLeadZero = info.IsUseLeadZero;
            }
            else
            {
                // A clone is stored instead of the row itself.
                _historyDataTableInfoCache.Add(keyValue.ToString(), info.Clone());
            }
        }

        void GetCachedHistoryDataTableInfo(Guid dataSourceId, HistoryDataTableInfo info)
        {

            // Same key format as CacheHistoryDataTableInfo, so a row finds the entry cached for it
            // under this source.
            var keyValue = new StringBuilder();
            keyValue.Append(dataSourceId);
            keyValue.Append(info.HistoryDataTableType);
            keyValue.Append(info.ChannelId);

            HistoryDataTableInfo cachedInfo;
            if (_historyDataTableInfoCache.TryGetValue(keyValue.ToString(), out cachedInfo))
            {
                // The same five fields come back onto the row; every other setting stays as the
                // channel sync left it.
                info.FontColor = cachedInfo.FontColor;
                info.DataType = cachedInfo.DataType;
                info.Integer = cachedInfo.Integer;
                info.Decimal = cachedInfo.Decimal;
                info.IsUseLeadZero = cachedInfo.IsUseLeadZero;
            }
        }



        /// <summary>
        /// Lives only as long as this view model. Model_PropertyChanged looks for keys containing a
        /// source's Guid text to decide between restoring and rebuilding.
        /// </summary>
        private readonly Dictionary<string, HistoryDataTableInfo> _historyDataTableInfoCache;


        #endregion

        /// <summary>
        /// HelpContext
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                // Fixed help key for this editor.
                return "HistoryDataView";
            }
        }

        #region 数据表格控制翻页

        #region 分页页码相关

        private int _currentPageIndex;
        /// <summary>
        /// 当前的页码
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                return _currentPageIndex;
            }
            set
            {
                // No equality check, so every assignment reloads. In search mode only the page
                // count is reset; otherwise the page rows are rebuilt. The jump box and the
                // navigation states are then renotified.
                _currentPageIndex = value;
                if (isClickSearch)
                {
                    //隔业查询
                    LoadSearchData();
                }
                else
                {
                    // LoadStringTextItemList can assign this property again to step back from an
                    // empty page, so this setter can be re-entered.
                    LoadStringTextItemList();
                }

                GoToPageIndex = value.ToString();
                NotifyOfPropertyChange(() => GoToPageIndex);
                NotifyOfPropertyChange(() => IsFirstPageEnabled);
                NotifyOfPropertyChange(() => IsPreviousPageEnabled);
                NotifyOfPropertyChange(() => IsNextPageEnabled);
                NotifyOfPropertyChange(() => IsLastPageEnabled);
                // Renotified so the view can reselect the same page position in the freshly loaded
                // rows.
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }  // 当前的页码

        private HistoryDataTableCollection _historyDataTableCollectionData;
        /// <summary>
        /// The rows of the current page. Each load replaces the whole collection, and
        /// DataSynchronization then swaps its entries for the matching model instances.
        /// </summary>
        public HistoryDataTableCollection HistoryDataTableCollectionData
        {
            get
            {
                return _historyDataTableCollectionData;
            }
            set
            {
                _historyDataTableCollectionData = value;
                NotifyOfPropertyChange<HistoryDataTableCollection>(() => HistoryDataTableCollectionData);
            }
        }

        private string _goToPageIndex;
        public string GoToPageIndex
        {
            get { return _goToPageIndex; }
            set
            {
                // Unchanged text raises no notification.
                if (_goToPageIndex == value)
                {
                    return;
                }
                _goToPageIndex = value;
                NotifyOfPropertyChange(() => GoToPageIndex);
            }
        }  // 跳转指定页

        public void GoToPage()
        {
            int index;
            // Unparsable or out-of-range text resets to page 1. A valid number equal to the
            // current page does nothing. With 3 pages, "5" goes to page 1, and "2" while on page 2
            // is ignored.
            if (int.TryParse(GoToPageIndex, out index))
            {
                if (index > 0 && index <= totalPageCount)
                {
                    if (index != CurrentPageIndex)
                    {
                        CurrentPageIndex = index;
                    }
                }
                else
                {
                    CurrentPageIndex = 1;
                }
            }
            else
            {
                CurrentPageIndex = 1;
            }
        }

        public string TotalPageText
        {
            get
            {
                // The resource format receives the total page count as its only argument.
                return string.Format(
                    StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItemViewModel_TotalPage}"), totalPageCount);
            }
        }

        public bool IsFirstPageEnabled
        {
            get
            {
                // Enabled only past page 1 when pages exist; Previous uses the same test.
                return totalPageCount > 0 && CurrentPageIndex > 1;
            }
        }

        public void FirstPage()
        {
           // Always reloads, even when already on page 1, because the setter has no equality
           // check.
           CurrentPageIndex= 1;
        }


        public bool IsPreviousPageEnabled
        {
            get
            {
                return totalPageCount > 0 && CurrentPageIndex > 1;
            }
        }

        public void PrevoiusPage()
        {
            // Each assignment reloads. Stepping below 1 loads once more at page 1.
            CurrentPageIndex--;
            if (CurrentPageIndex < 1)
                CurrentPageIndex = 1;
        }

        public bool IsNextPageEnabled
        {
            get
            {
                // Enabled only before the last page; Last uses the same test.
                return totalPageCount > 0 && CurrentPageIndex < totalPageCount;
            }
        }

        public void NextPage()
        {
            // Stepping past the last page is pulled back with a second assignment, which reloads
            // again at totalPageCount.
            CurrentPageIndex++;
            if (CurrentPageIndex > totalPageCount)
                CurrentPageIndex = totalPageCount;
        }

        public bool IsLastPageEnabled
        {
            get
            {
                return totalPageCount > 0 && CurrentPageIndex < totalPageCount;
            }
        }

        public void LastPage()
        {
            // Jumps straight to the last page computed by the latest page count reset.
            CurrentPageIndex = totalPageCount;
        }

        private void ResetPageCount()
        {
            // An empty table counts as one record, so there is always at least one page.
            int recordCount = 1;

            if (Model.HistoryDataTableCollection.Count <= 0)
            {
                recordCount = 1;
            }
            else
            {
                 recordCount = Model.HistoryDataTableCollection.Count;
            }

            totalPageCount = 0;
            if (recordCount > 0)
            {
                // Ceiling division by the page size: 40 rows give 2 pages, and 45 give 45 / 20 + 1
                // = 3.
                totalPageCount = recordCount % ItemCountInPage == 0 ? recordCount / ItemCountInPage : (recordCount / ItemCountInPage + 1);
            }
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        #endregion

        #region 分页属性

        /// <summary>
        /// Rows per page. It is used both for slicing pages and for mapping page positions to model
        /// indices.
        /// </summary>
        private const int ItemCountInPage = 20;

        /// <summary>
        /// Set by ResetPageCount or ResetPageCountSearch. Page navigation and GoToPage read it.
        /// </summary>
        private int totalPageCount;

        #endregion

        #region 数据操作

        private string _stringSearchTxt;

        public string StringSearchTxt
        {
            get { return _stringSearchTxt; }
            set
            {
                // Unchanged text raises no notification.
                if (value == _stringSearchTxt)
                {
                    return;
                }
                _stringSearchTxt = value;
                NotifyOfPropertyChange(() => StringSearchTxt);
            }
        }

        public void SearchTxt()
        {
            // Empty text leaves search mode. Either way, page 1 is assigned, and the setter then
            // runs the loader for the chosen mode.
            if (string.IsNullOrEmpty(StringSearchTxt))
            {
                isClickSearch = false;
                CurrentPageIndex = 1;
            }
            else
            {
                //隔业查询
                isClickSearch = true;
                CurrentPageIndex = 1;
            }
        }

        /// <summary>
        /// Chooses what the CurrentPageIndex setter does: reset the page count for search mode, or
        /// rebuild the normal page.
        /// </summary>
        private bool isClickSearch = false;//是否点击了搜索按钮 搜索1：表示查找隔业结果 搜索2 ：原业面

        /// <summary>
        /// 翻业计算 搜索1
        /// </summary>
        private void ResetPageCountSearch()
        {
            // recordCount is fixed at 1, so this always yields 1 page and leaves all four
            // navigation buttons disabled.
            int recordCount = 1;

            totalPageCount = 0;
            if (recordCount > 0)
            {
                totalPageCount = recordCount % ItemCountInPage == 0 ? recordCount / ItemCountInPage : (recordCount / ItemCountInPage + 1);
            }
            NotifyOfPropertyChange(() => TotalPageText);
            NotifyOfPropertyChange(() => IsFirstPageEnabled);
            NotifyOfPropertyChange(() => IsPreviousPageEnabled);
            NotifyOfPropertyChange(() => IsNextPageEnabled);
            NotifyOfPropertyChange(() => IsLastPageEnabled);
        }

        /// <summary>
        /// 搜索1: 加载搜索结果
        /// </summary>
        private void LoadSearchData()
        {
            // Only the page count is recomputed; the page rows are not rebuilt.
            ResetPageCountSearch();
        }


        //重置搜索结果
        private void ResetSearchRes()
        {
            // Leaves search mode and clears the text without reloading. The next page assignment
            // rebuilds the normal page.
            isClickSearch = false;
            StringSearchTxt = string.Empty;
        }

        /// <summary>
        /// 加载分页数据
        /// </summary>
        private void LoadStringTextItemList()
        {
            // Falls back to an empty child model so the paging below always has a table to read.
            if (Model == null)
            {
                Model = HistoryDataNormalInfo.CreateAsChild();
            }

            // Page count first, so the navigation states reflect the row count before the slice is
            // taken.
            ResetPageCount();

            List<HistoryDataTableInfoDto> list = new List<HistoryDataTableInfoDto>();
            // The rows are saved into DTOs, and the page is fetched from that snapshot as new
            // objects. The slice starts as copies, not the model's rows.
            Model.HistoryDataTableCollection.Save(list);
            // Page 3 of 20-row pages takes DTOs 40 to 59.
            var listdata = GetPaged(list, CurrentPageIndex, ItemCountInPage).ToList();
            HistoryDataTableCollectionData = HistoryDataTableCollection.FetchAsChild(listdata);
            // When rows were removed and the current page is now empty, steps back one page. 21
            // rows viewed on page 2, with one row removed, leave page 2 empty, and the loader
            // reruns at page 1.
            if (HistoryDataTableCollectionData.Count == 0 && list.Count > 0 && CurrentPageIndex - 1 > 0)
            {
                CurrentPageIndex -= 1;
            }

            // Relinks the page entries to the model rows so edits made in the grid reach the
            // model.
            DataSynchronization();
        }

        /// <summary>
        /// 数据同步（主要 页面显示的数据 和数据库数据）
        /// </summary>
        private void DataSynchronization()
        {
            // For each page row, the model row with the same HistoryDataId replaces it. Page rows
            // without a match stay as DTO copies.
            for (var i = 0; i < HistoryDataTableCollectionData.Count; i++)
            {
                var data = Model.HistoryDataTableCollection.FirstOrDefault(x =>
                    x.HistoryDataId == HistoryDataTableCollectionData[i].HistoryDataId);

                if (data != null)
                {
                    HistoryDataTableCollectionData[i] = data;
                }
            }
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">序列</param>
        /// <param name="pageIndex">第几页</param>
        /// <param name="pageSize">每页记录</param>
        /// <returns></returns>
        public IEnumerable<T> GetPaged<T>(IEnumerable<T> source, int pageIndex, int pageSize)
        {
            // Skips (pageIndex - 1) * pageSize items and takes pageSize. Page 2 of 20 covers items
            // 20 to 39, and a short last page simply returns fewer.
            return source.Skip((pageIndex - 1) * pageSize).Take(pageSize);
        }
        #endregion

        #endregion

        #region 搜索结果

        private void ModelStringInfo_CollectionChanged()
        {
            // In search mode the page count is recomputed; outside it nothing here changes paging.
            if (isClickSearch)
            {
                ResetPageCountSearch();
            }
           
            EnableNotifyPropertyChanged();
        }

        /// <summary>
        /// 使能属性变化
        /// </summary>
        private void EnableNotifyPropertyChanged()
        {
        }
        #endregion

    }
}

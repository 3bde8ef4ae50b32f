/*
 * Keeps a trend chart's per-data-source channel lists in step with the project's data sampling
 * configuration and exposes the selected source's settings as read-only display strings. The
 * selection, SelectedDataSourceId, holds a data sample's SeqId and is used, minus one, as an index
 * into both the project's DataSampleInfos and Model.DataSourceChannelInfoCollection. Setting it
 * refreshes the summary properties, resets the selected channel row to 0 and publishes a
 * ChannelItemInfoCollectionChangedMessage for the selected channel list. Construction builds or
 * syncs the lists. A Saved event on the sampling configuration, or a confirmed edit dialog,
 * repeats that sync and restores the earlier selection.
 */
using System;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.HMI;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Components.DataSource;
using System.Threading;
using System.Threading.Tasks;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.Components.Parts.TrendChartPart
{
    public sealed class TrendChartChannelViewModel : ScreenBase<TrendChartChannelInfo>
    {
        #region [fields]

        private TrendChartChannelView _view;
        /// <summary>
        /// Holds a SeqId. It is read as an index after subtracting one, so 0 means nothing is
        /// selected, and the guards below check for a value above 0.
        /// </summary>
        private int _selectedDataSourceId;
        /// <summary>
        /// Written by the SelectedChannelSetItemCollection setter, which publishes it. The getter
        /// of that property derives its result from the current selection and does not read this
        /// field.
        /// </summary>
        private TrendChartChannelItemInfoCollection _selectedChannelSetItemCollection;
        /// <summary>
        /// Last item read or set. SelectedChannelSetItemInfo returns it when the selected
        /// collection is empty or null, or when SelectedIndex is negative.
        /// </summary>
        private TrendChartChannelItemInfo _selectedChannelSetItemInfo;
        /// <summary>
        /// Backing field for the flag that is true only while the SelectedChannelSetItemInfo setter
        /// raises its change notification.
        /// </summary>
        private bool _isSelectedChannelSetItemInfoChanging;
        /// <summary>
        /// Row position inside the selected source's channel list. SelectionChanged resets it to 0
        /// whenever the source changes.
        /// </summary>
        private int _selectedIndex;

        #endregion

        /// <summary>
        /// Init runs before the three handlers are attached, so any Model.DataSourceId write made
        /// during Init does not reach Model_PropertyChanged. OnViewClosed detaches the same
        /// handlers.
        /// </summary>
        public TrendChartChannelViewModel(TrendChartChannelInfo info, string shadowContent)
        {
            DotMarkSizeCollection = ChannelDotMarkSizeCollection.Fetch();
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.Name}");
            Model = info;
            ShadowContent = shadowContent;
            Init();
            Model.PropertyChanged += Model_PropertyChanged;
            FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.Saved += DataSampleConfigInfo_Saved;
            Model.ChildChanged += Model_ChildChanged;
        }

        void Init()
        {
            // An empty channel list, as on a newly placed part, is rebuilt with one entry per data
            // sample, in configuration order.
            if (Model.DataSourceChannelInfoCollection.Count == 0 || Model.DataSourceChannelInfoCollection == null)
            {
                InitChannelInfo();
            }

            var dataSampleInfoCollection = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos;
            // Looks the sample up by its Guid. When a match exists, the list position stored here
            // is replaced by the sample's SeqId once AdjustModelDataSourceId runs at the end of
            // Init.
            var selectedDataSample = dataSampleInfoCollection.FirstOrDefault(c => c.Id == Model.DataSourceId);
            if (selectedDataSample != null)
            {
                SelectedDataSourceId = dataSampleInfoCollection.IndexOf(selectedDataSample);
            }

            NotifyOfPropertyChange(() => SelectedDataSourceId);
            NotifyOfPropertyChange(() => SelectedChannelSetItemCollection);
            NotifyOfPropertyChange(()=> IsDataSourceNull);

            // Syncs channel entries against the configuration and publishes them. After that,
            // AdjustModelDataSourceId settles Model.DataSourceId and the selection on a sample
            // that still exists.
            AdjustDataSampleConfig();

            AdjustModelDataSourceId();
        }

        /// <summary>
        /// Publishes the selected source's channel list only when the 1-based selection is in
        /// range. For example, a selection of 2 with three entries publishes entry [1], while a
        /// selection of 0 publishes nothing.
        /// </summary>
        private void PublishChannelCollectionChangedEvent()
        {
            if (SelectedDataSourceId > 0 &&
                Model.DataSourceChannelInfoCollection != null &&
                Model.DataSourceChannelInfoCollection.Count >= SelectedDataSourceId)
            {
                EventAggregator.Publish(new ChannelItemInfoCollectionChangedMessage
                              {
                                  ChannelItemInfoCollection =
                                      Model.DataSourceChannelInfoCollection[SelectedDataSourceId - 1]
                                      .ChannelItemInfoCollection
                              });
            }
        }

        public string ShadowContent { get; set; }

        /// <summary>
        /// Translates a change of the model's Guid DataSourceId into the matching sample's SeqId.
        /// An unknown Guid leaves the selection as it was and only re-notifies.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TrendChartChannelInfo.DataSourceIdProperty.Name)
            {
                var selectedDataSample = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(c => c.Id == Model.DataSourceId);

                if (selectedDataSample != null)
                {
                    SelectedDataSourceId = selectedDataSample.SeqId;
                }
                NotifyOfPropertyChange(() => SelectedDataSourceId);
            }
        }

        /// <summary>
        /// Runs after the data sampling configuration is saved. It clears or repairs the model's
        /// source Guid, syncs the channel entries, and then tries to put the source and row
        /// selection back where they were.
        /// </summary>
        private void DataSampleConfigInfo_Saved(object sender, Csla.Core.SavedEventArgs e)
        {
            if (FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos == null || FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.Count == 0)
            {
                // With no data samples left, the model is pointed at no source.
                Model.DataSourceId = Guid.Empty;
            }
            else
            {
                AdjustModelDataSourceId();
            }

            // Captured so they can be reapplied after the refresh below. Reassigning
            // SelectedDataSourceId runs SelectionChanged, which sets SelectedIndex back to 0.
            var selectId = SelectedDataSourceId;
            var selectIndex = SelectedIndex;
            // DataSourceCollection calls Fetch on every read, so each check below fetches the
            // history source list again.
            NotifyOfPropertyChange(() => DataSourceCollection);
            if (DataSourceCollection == null || DataSourceCollection.Count == 0)
            {
                // An empty history source list causes the channel entries to be rebuilt from the
                // current data samples.
                InitChannelInfo();
            }

            //Return to the position before the window is closed
            AdjustDataSampleConfig();
            UpdateChannelInfo();

            // Restores the source only if the history list still reaches it. For example, selectId
            // 2 with three sources passes (3 >= 3) and reselects 2, while two sources skip the
            // restore. A captured -1 becomes 0.
            if (DataSourceCollection != null &&
                DataSourceCollection.Count >= selectId + 1)
                {
                    SelectedDataSourceId = (selectId != -1 ? selectId : 0);
                
                NotifyOfPropertyChange(() => SelectedDataSourceId);
                NotifyOfPropertyChange(() => SelectedChannelSetItemCollection);

                // The old row comes back only while it still exists. A saved row of 4 in a list of
                // three rows leaves row 0, which SelectionChanged just set.
                if (SelectedChannelSetItemCollection != null &&
                     SelectedChannelSetItemCollection.Count > 0 &&
                     SelectedChannelSetItemCollection.Count > selectIndex)
                {
                    SelectedIndex = selectIndex;
                    NotifyOfPropertyChange(() => SelectedIndex);
                    NotifyOfPropertyChange(() => SelectedChannelSetItemInfo);
                    }
            }

            // Re-raises these so bindings read the lists that the sync may have replaced or
            // resized.
            if (Model.DataSourceChannelInfoCollection.Count > 0)
            {
                NotifyOfPropertyChange(() => SelectedChannelSetItemCollection);
                NotifyOfPropertyChange(()=> SelectedChannelSetItemInfo);
            }

            NotifyOfPropertyChange(()=>IsDataSourceNull);
        }

        /// <summary>
        /// Switches the visible channel list to the selected source and starts again at its first
        /// row. Assigning the collection publishes it through the setter. A selection out of range
        /// changes nothing but the IsDataSourceNull notification.
        /// </summary>
        private void SelectionChanged()
        {
            if (Model.DataSourceChannelInfoCollection != null &&
                Model.DataSourceChannelInfoCollection.Count >= SelectedDataSourceId &&
                SelectedDataSourceId > 0)
            {
                //得到所选择的数据采样信息的索引
                SelectedChannelSetItemCollection = Model.DataSourceChannelInfoCollection[SelectedDataSourceId - 1].ChannelItemInfoCollection;
                SelectedIndex = 0;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
            NotifyOfPropertyChange(() => IsDataSourceNull);
        }

        /// <summary>
        /// Makes Model.DataSourceId name an existing sample and aligns the selection with it. An
        /// unknown Guid falls back to the first sample, writing that sample's Guid into the model
        /// and selecting its SeqId. With no samples, nothing is changed.
        /// </summary>
        private void AdjustModelDataSourceId()
        {
            if (FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos != null && FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.Count > 0)
            {
                var dataSampleInfo =
                    FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault(
                        c => c.Id == Model.DataSourceId);

                if (dataSampleInfo == null)
                {
                    var dataSource =
                        FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos.FirstOrDefault();
                    if (dataSource != null)
                    {
                        Model.DataSourceId = dataSource.Id;
                        SelectedDataSourceId = dataSource.SeqId;
                    }
                }
                else
                {
                    SelectedDataSourceId = dataSampleInfo.SeqId;
                }
            }
        }

        /// <summary>
        /// Discards all channel entries and adds one per data sample in list order.
        /// SycnSavedChannels depends on that order because it pairs entries with samples by
        /// position.
        /// </summary>
        private void InitChannelInfo()
        {
            Model.DataSourceChannelInfoCollection.Clear();
            foreach (var dataSampleInfo in
                FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos)
            {
                AddDataSourceChannelInfoToCollection(dataSampleInfo);
            }
        }

        /// <summary>
        /// Brings the model's per-source entries in line with the configuration. It first resyncs
        /// the channels of the entries that have a sample at the same position, then appends
        /// missing entries or drops stale ones, and finally publishes the selected list.
        /// </summary>
        private void AdjustDataSampleConfig()
        {
            var dsinfos = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos;
            SycnSavedChannels(dsinfos, Model.DataSourceChannelInfoCollection);

            //数组CollectionWithBinding中是还没有的但是DataCollections中已经有的通道
            if (dsinfos.Count > Model.DataSourceChannelInfoCollection.Count)
            {
                // Number of samples without an entry. For example, with four samples and two
                // entries, two are added, taken from dsinfos[2] and dsinfos[3].
                int startIndex = dsinfos.Count - Model.DataSourceChannelInfoCollection.Count;
                int tempNum = Model.DataSourceChannelInfoCollection.Count;
                for (int i = 0; i < startIndex; i++)
                {
                    var dataSampleInfo = dsinfos[tempNum + i];
                    AddDataSourceChannelInfoToCollection(dataSampleInfo);
                }
            }

                // 如果数据采样配置被删除了一部分通道，那么同步删除历史趋势中已选的通道
            else if (dsinfos.Count < Model.DataSourceChannelInfoCollection.Count)
            {
                    for (int i = 0; i < Model.DataSourceChannelInfoCollection.Count; i++)
                    {
                        // An entry is stale when no sample carries its SeqId, since entries are
                        // linked to samples by the SeqId stored in DataSourceId.
                        if (dsinfos.All(p => p.SeqId != Model.DataSourceChannelInfoCollection[i].DataSourceId))
                        {
                            // Removing shifts the next entry into slot i. The decrement below
                            // makes the loop examine that slot again instead of skipping it.
                            Model.DataSourceChannelInfoCollection.Remove(Model.DataSourceChannelInfoCollection[i]);
                            //for循环中，移除没有的项后要从该个序号开始找有没有两个相同的通道号
                            i = i - 1;
                        }
                    }
            }
            PublishChannelCollectionChangedEvent();
        }

        /// <summary>
        /// Pairs saved entries with samples by position. Entries beyond the sample count are left
        /// alone here and are handled by the removal step in AdjustDataSampleConfig. Each pair is
        /// synced through the serial or non-serial channel list, depending on the sample's
        /// UseSerialAddress.
        /// </summary>
        private void SycnSavedChannels(DataSampleInfoCollection dataSampleInfos, TrendChartDataSourceChannelInfoCollection savedDataSources)
        {
            for (int i = 0; i < savedDataSources.Count; i++)
            {
                if (dataSampleInfos.Count > i)
                {
                    var isUseSerialAddress=dataSampleInfos[i].PropertyInfo.UseSerialAddress;
                    var ds = dataSampleInfos[i].ChannelConfigInfo.ChannelInfos;
                    var nonSerialDs = dataSampleInfos[i].NonSerialInfo.ChannelInfos;

                    // Reads the same entry through Model, and this is the collection that the only
                    // caller passes in as savedDataSources.
                    var channelInfo = Model.DataSourceChannelInfoCollection[i].ChannelItemInfoCollection;

                    if (isUseSerialAddress)
                        SycnSerialChannels(ds, channelInfo, i);
                    else
                        SycnNonSerialChannels(nonSerialDs,channelInfo,i);
                }
            }
        }

        /// <summary>
        /// Resizes the model's channel list to the non-serial channel count and then copies each
        /// channel's settings across. The final block is not an else, so it runs after either
        /// resize, when the counts have become equal.
        /// </summary>
        private void SycnNonSerialChannels(DataSampleChannelNonSerialItemCollection channelInfo, TrendChartChannelItemInfoCollection modelChannelInfo, int i)
        {
            if (channelInfo.Count > modelChannelInfo.Count)
            {
                int sub = channelInfo.Count - modelChannelInfo.Count;
                for (int j = 0; j < sub; j++)
                {
                    // modelChannelInfo grows by one on each add, so this index walks forward
                    // through the missing source channels. For example, with five sources and
                    // three items, channels [3] and [4] are added.
                    var channel = channelInfo[modelChannelInfo.Count];
                    // The Id given here is provisional. The equal-count block below renumbers
                    // every item to its 1-based position, so the two new items in the example end
                    // with Ids 4 and 5.
                    AddNonSerialChannelItemInfoToCollection(channel, Model.DataSourceChannelInfoCollection[i], j + 1);
                }
            }
            if (channelInfo.Count < modelChannelInfo.Count)
            {
                int sub = modelChannelInfo.Count - channelInfo.Count;
                for (int j = 0; j < sub; j++)
                {
                    // Always removes the current last surplus item. For example, five items and
                    // three channels remove position 3 twice.
                    modelChannelInfo.RemoveAt(channelInfo.Count);
                }
            }
            if (channelInfo.Count == modelChannelInfo.Count)
            {
                for (int j = 0; j < channelInfo.Count; j++)
                {
                    TrendChartChannelItemInfo infoItem = Model.DataSourceChannelInfoCollection[i].ChannelItemInfoCollection[j];
                    var channelInfoItem = channelInfo[j];

                    // Non-serial channels are identified by their 1-based position. IsUse is not
                    // written here, so a user's choice on an existing item survives the resync.
                    infoItem.Id = j + 1;
                    infoItem.Address = channelInfoItem.Address.Abbreviation;
                    infoItem.DataType = DataTypeCollection.GetDataTypeName(channelInfoItem.ChannelType);
                    infoItem.WordCount = channelInfoItem.WordCount;
                    infoItem.Note = channelInfoItem.Comment;
                    // Each limit variable's DataType is written while DataTypeIsEnabled is true,
                    // and the flag is cleared afterwards. Each limit therefore ends with the
                    // channel's type and the flag off.
                    infoItem.Minimun.Variable.DataTypeIsEnabled = true;
                    infoItem.Maximun.Variable.DataTypeIsEnabled = true;
                    infoItem.Minimun.Variable.DataType = channelInfoItem.ChannelType;
                    infoItem.Maximun.Variable.DataType = channelInfoItem.ChannelType;
                    infoItem.Minimun.Variable.DataTypeIsEnabled = false;
                    infoItem.Maximun.Variable.DataTypeIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Appends one item built from a non-serial channel, taking its Id from the caller. Bit
        /// channels start with IsUse off and all other types start with it on.
        /// </summary>
        private void AddNonSerialChannelItemInfoToCollection(DataSampleChannelNonSerialItemInfo channel,
            TrendChartDataSourceChannelInfo trendChartDataSourceChannelInfo, int index)
        {
            var modelChannelInfoItem = trendChartDataSourceChannelInfo.ChannelItemInfoCollection.AddNew();
            modelChannelInfoItem.Id = index;
            modelChannelInfoItem.IsUse = channel.ChannelType != DataType.Bit;
            modelChannelInfoItem.Address = channel.Address.Abbreviation;
            modelChannelInfoItem.DataType = DataTypeCollection.GetDataTypeName(channel.ChannelType);
            modelChannelInfoItem.WordCount = channel.WordCount;
            modelChannelInfoItem.Note = channel.Comment;
            modelChannelInfoItem.Minimun.Variable.DataTypeIsEnabled = true;
            modelChannelInfoItem.Maximun.Variable.DataTypeIsEnabled = true;
            modelChannelInfoItem.Minimun.Variable.DataType = channel.ChannelType;
            modelChannelInfoItem.Maximun.Variable.DataType = channel.ChannelType;
            modelChannelInfoItem.Minimun.Variable.DataTypeIsEnabled = false;
            modelChannelInfoItem.Maximun.Variable.DataTypeIsEnabled = false;
        }

        /// <summary>
        /// Serial counterpart of SycnNonSerialChannels. It uses the same resize-then-copy steps,
        /// but items take Id from the channel's ChannelId and Address as the channel's address
        /// string instead of an abbreviation.
        /// </summary>
        private void SycnSerialChannels(DataSampleChannelInfoCollection channelInfo, TrendChartChannelItemInfoCollection modelChannelInfo ,int i)
        {
            if (channelInfo.Count > modelChannelInfo.Count)
            {
                int sub = channelInfo.Count - modelChannelInfo.Count;
                for (int j = 0; j < sub; j++)
                {
                    var channel = channelInfo[modelChannelInfo.Count];
                    AddChannelItemInfoToCollection(channel, Model.DataSourceChannelInfoCollection[i]);
                }
            }
            if (channelInfo.Count < modelChannelInfo.Count)
            {
                int sub = modelChannelInfo.Count - channelInfo.Count;
                for (int j = 0; j < sub; j++)
                {
                    modelChannelInfo.RemoveAt(channelInfo.Count);
                }
            }
            //和采样配置的通道个数匹配后，同步每个通道配置参数
            if (channelInfo.Count == modelChannelInfo.Count)
            {
                for (int j = 0; j < channelInfo.Count; j++)
                {
                    TrendChartChannelItemInfo infoItem = Model.DataSourceChannelInfoCollection[i].ChannelItemInfoCollection[j];
                    var channelInfoItem = channelInfo[j];

                    infoItem.Id = channelInfoItem.ChannelId;
                    infoItem.Address = channelInfoItem.Address;
                    infoItem.DataType = DataTypeCollection.GetDataTypeName(channelInfoItem.ChannelType);
                    infoItem.WordCount = channelInfoItem.WordCount;
                    infoItem.Note = channelInfoItem.Comment;
                    infoItem.Minimun.Variable.DataTypeIsEnabled = true;
                    infoItem.Maximun.Variable.DataTypeIsEnabled = true;
                    infoItem.Minimun.Variable.DataType = channelInfoItem.ChannelType;
                    infoItem.Maximun.Variable.DataType = channelInfoItem.ChannelType;
                    infoItem.Minimun.Variable.DataTypeIsEnabled = false;
                    infoItem.Maximun.Variable.DataTypeIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Adds an entry for one sample and fills it with that sample's serial or non-serial
        /// channels. Model.EachPipeNum is overwritten by each call, so after InitChannelInfo it
        /// holds the last sample's value until DataSamplesCount recomputes it for the selection.
        /// </summary>
        private void AddDataSourceChannelInfoToCollection(DataSampleInfo dataSampleInfo)
        {
            var trendChartDataSourceChannelInfo =
                Model.DataSourceChannelInfoCollection.AddNew();
            // The SeqId stored here is the link that the stale-entry removal and Locate use to
            // find a sample's entry.
            trendChartDataSourceChannelInfo.DataSourceId = dataSampleInfo.SeqId;

            if (dataSampleInfo.PropertyInfo.UseSerialAddress)
            {
                Model.EachPipeNum = dataSampleInfo.ChannelConfigInfo.EachPipeNum;

                foreach (var channel in dataSampleInfo.ChannelConfigInfo.ChannelInfos)
                {
                    AddChannelItemInfoToCollection(channel, trendChartDataSourceChannelInfo);
                }
            }
            else
            {
                Model.EachPipeNum = dataSampleInfo.NonSerialInfo.EachPipeNum;

                // Non-serial channels get Ids 1, 2, 3… in list order, matching the renumbering in
                // SycnNonSerialChannels.
                int index = 0;
                foreach (var channel in dataSampleInfo.NonSerialInfo.ChannelInfos)
                {
                    index++;
                    AddNonSerialChannelItemInfoToCollection(channel, trendChartDataSourceChannelInfo, index);
                }
            }
        }

        /// <summary>
        /// Appends one item built from a serial channel. As with non-serial channels, IsUse starts
        /// off only for Bit channels.
        /// </summary>
        private void AddChannelItemInfoToCollection(DataSampleChannelInfo dataSampleChannelInfo,
            TrendChartDataSourceChannelInfo trendChartDataSampleChannelInfo)
        {
            var modelChannelInfoItem = trendChartDataSampleChannelInfo.ChannelItemInfoCollection.AddNew();
            modelChannelInfoItem.Id = dataSampleChannelInfo.ChannelId;
            modelChannelInfoItem.IsUse = dataSampleChannelInfo.ChannelType != DataType.Bit;
            modelChannelInfoItem.Address = dataSampleChannelInfo.Address;
            modelChannelInfoItem.DataType = DataTypeCollection.GetDataTypeName(dataSampleChannelInfo.ChannelType);
            modelChannelInfoItem.WordCount = dataSampleChannelInfo.WordCount;
            modelChannelInfoItem.Note = dataSampleChannelInfo.Comment;
            modelChannelInfoItem.Minimun.Variable.DataTypeIsEnabled = true;
            modelChannelInfoItem.Maximun.Variable.DataTypeIsEnabled = true;
            modelChannelInfoItem.Minimun.Variable.DataType = dataSampleChannelInfo.ChannelType;
            modelChannelInfoItem.Maximun.Variable.DataType = dataSampleChannelInfo.ChannelType;
            modelChannelInfoItem.Minimun.Variable.DataTypeIsEnabled = false;
            modelChannelInfoItem.Maximun.Variable.DataTypeIsEnabled = false;
        }

        /// <summary>
        /// Opens the data sampling settings dialog for the selected sample with its own undo
        /// transaction. It needs SelectedDataSourceId of at least 1, because it indexes
        /// DataSampleInfos at that value minus one.
        /// </summary>
        public void ModifyItem()
        {
            var dataSampleInfo = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos[SelectedDataSourceId - 1];

            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            var vm = new DataSampleConfigDetailViewModel(dataSampleInfo)
            {
                HandlesUndo = true,
                IsUndoTransactionIsolated = true
            };
            // Opens the dialog on page 1 for serial-address samples and on page 2 otherwise.
            vm.SelectedItem = dataSampleInfo.PropertyInfo.UseSerialAddress ? vm.Items[1] : vm.Items[2];

            var result = windowManager.ShowDialog(vm,
                settings: ViewSettingsProvider.GetWindowSettings("DataSampleSettingsView"));

            // A false or null dialog result skips the sync and save.
            if (true == result)
            {
                // Channel entries are resynced before the configuration is saved, and the summary
                // properties are re-read afterwards.
                AdjustDataSampleConfig();
                FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.Save();
                NotifyOfPropertyChange(() => SelectedDataSamplePropertyInfo);
                UpdateChannelInfo();
            }
        }

        public HistoryDataSourceCollection DataSourceCollection
        {
            get { return HistoryDataSourceCollection.Fetch(); }
        }

        /// <summary>
        /// True when at least one history data source exists.
        /// </summary>
        public bool IsDataSourceNull
        {
            get { return DataSourceCollection != null && DataSourceCollection.Count > 0; }
        }

        public ChannelDotMarkSizeCollection DotMarkSizeCollection { get; set; }

        /// <summary>
        /// Order matters in this setter. The SeqId is stored into the model first, so
        /// UpdateChannelInfo and SelectionChanged read the new source; then the row resets to 0 and
        /// the list is published.
        /// </summary>
        public int SelectedDataSourceId
        {
            get { return _selectedDataSourceId; }
            set
            {
                _selectedDataSourceId = value;
                Model.DataSourceSeqId = value;
                UpdateChannelInfo();
                SelectionChanged();
                NotifyOfPropertyChange(() => SelectedDataSourceId);
                NotifyOfPropertyChange(()=>IsDataSourceNull);
                PublishChannelCollectionChangedEvent();
            }
        }

        /// <summary>
        /// The selected sample's property settings, indexed by SeqId minus one. It is null when
        /// nothing is selected or the history source list is empty, and every summary string below
        /// derives from it.
        /// </summary>
        public DataSamplePropertyInfo SelectedDataSamplePropertyInfo
        {
            get
            {
                if (SelectedDataSourceId > 0 &&
                    DataSourceCollection != null &&
                    DataSourceCollection.Count > 0)
                {
                    return
                        FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.DataSampleInfos[
                            SelectedDataSourceId - 1].PropertyInfo;
                }
                return null;
            }
        }

        public TrendChartChannelItemInfoCollection SelectedChannelSetItemCollection
        {
            // Derived on each read from the selected entry rather than stored, so it always
            // follows SelectedDataSourceId. It is null when the selection is 0 or beyond the entry
            // count.
            get
            {
                if (SelectedDataSourceId > 0 &&
                    Model.DataSourceChannelInfoCollection != null &&
                    Model.DataSourceChannelInfoCollection.Count >= SelectedDataSourceId)
                {
                    return
                        Model.DataSourceChannelInfoCollection[SelectedDataSourceId - 1].
                            ChannelItemInfoCollection;
                }
                return null;
            }
            // Publishes the assigned list to other parts through the event aggregator before
            // notifying bindings.
            set
            {
                _selectedChannelSetItemCollection = value;

                EventAggregator.Publish(new ChannelItemInfoCollectionChangedMessage
                {
                    ChannelItemInfoCollection = _selectedChannelSetItemCollection
                });

                NotifyOfPropertyChange(() => SelectedChannelSetItemCollection);
                NotifyOfPropertyChange(()=> IsDataSourceNull);
            }
        }

        public TrendChartChannelItemInfo SelectedChannelSetItemInfo
        {
            // When rows exist, the item at SelectedIndex replaces the cached one on every read, so
            // a value set through the setter lasts only while the collection is empty or the index
            // is negative.
            get
            {
                if (SelectedIndex >= 0 && SelectedChannelSetItemCollection != null &&
                    SelectedChannelSetItemCollection.Count > 0)
                {
                    _selectedChannelSetItemInfo = SelectedChannelSetItemCollection[SelectedIndex];

                    return _selectedChannelSetItemInfo;
                }
                return _selectedChannelSetItemInfo;
            }
            // A negative SelectedIndex is raised to 0. The IsSelectedChannelSetItemInfoChanging
            // flag stays true only for the duration of the notification, so listeners can tell
            // that the change came through this setter.
            set
            {
                _selectedChannelSetItemInfo = value;
                if (SelectedIndex < 0)
                {
                    SelectedIndex = 0;
                    NotifyOfPropertyChange(() => SelectedIndex);
                }
                IsSelectedChannelSetItemInfoChanging = true;
                NotifyOfPropertyChange(() => SelectedChannelSetItemInfo);
                IsSelectedChannelSetItemInfoChanging = false;
            }
        }

        public bool IsSelectedChannelSetItemInfoChanging
        {
            get { return _isSelectedChannelSetItemInfoChanging; }
            set
            {
                // Skips the notification when the value does not change.
                if (value == _isSelectedChannelSetItemInfoChanging)
                    return;
                _isSelectedChannelSetItemInfoChanging = value;
                NotifyOfPropertyChange(() => IsSelectedChannelSetItemInfoChanging);
            }
        }

        /// <summary>
        /// The setter notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        /// <summary>
        /// Re-raises every summary property, which are all computed on read, so bindings pick up
        /// values for the newly selected sample.
        /// </summary>
        private void UpdateChannelInfo()
        {
            NotifyOfPropertyChange(() => TriggerType);
            NotifyOfPropertyChange(() => DataSamplesCount);
            NotifyOfPropertyChange(() => PauseAddress);
            NotifyOfPropertyChange(() => ClearAddress);
            NotifyOfPropertyChange(() => HistoryData);
            NotifyOfPropertyChange(() => MaxItems);
            NotifyOfPropertyChange(() => IsAutoStop);
            NotifyOfPropertyChange(() => SelectedDataSamplePropertyInfo);
        }

        /// <summary>
        /// Sampling mode text immediately followed by the cycle or trigger address, without a
        /// separator.
        /// </summary>
        public string TriggerType
        {
            get
            {
                if (SelectedDataSamplePropertyInfo != null)
                {
                    return SelectedDataSamplePropertyInfo.DataSampleModeString + SelectedDataSamplePropertyInfo.CycleOrTriggerAddress;
                }
                return null;
            }
        }

        /// <summary>
        /// Reading this also writes Model.EachPipeNum from the selected sample's serial or
        /// non-serial configuration. It returns the value as invariant-culture text, or null when
        /// nothing is selected.
        /// </summary>
        public string DataSamplesCount
        {
            get
            {
                if (SelectedDataSourceId > 0 &&
                    DataSourceCollection != null &&
                    DataSourceCollection.Count > 0)
                {
                    var config = FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo;

                    if (config.DataSampleInfos[SelectedDataSourceId - 1].PropertyInfo.UseSerialAddress)
                    {
                        Model.EachPipeNum = config.DataSampleInfos[SelectedDataSourceId - 1].ChannelConfigInfo.EachPipeNum;
                    }
                    else
                    {
                        Model.EachPipeNum = config.DataSampleInfos[SelectedDataSourceId - 1].NonSerialInfo.EachPipeNum;
                    }

                    return Model.EachPipeNum.ToString(CultureInfo.InvariantCulture);
                }
                return null;
            }
        }

        /// <summary>
        /// Shows the "not used" resource text when pause control is off, otherwise the pause
        /// address abbreviation, and null without a selection.
        /// </summary>
        public string PauseAddress
        {
            get
            {
                if (SelectedDataSamplePropertyInfo != null)
                {
                    if (!SelectedDataSamplePropertyInfo.IsPauseControl)
                    {
                        return
                            StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}"); ;
                    }

                    return SelectedDataSamplePropertyInfo.PauseAddress.Abbreviation;
                }

                return null;
            }
        }

        /// <summary>
        /// Same rules as PauseAddress, applied to the clear control and its address.
        /// </summary>
        public string ClearAddress
        {
            get
            {
                if (SelectedDataSamplePropertyInfo != null)
                {
                    if (!SelectedDataSamplePropertyInfo.IsClearControl)
                    {
                        return
                            StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.NoUse}"); ;
                    }

                    return SelectedDataSamplePropertyInfo.ClearAddress.Abbreviation;
                }
                return null;
            }
        }

        /// <summary>
        /// Prefixes "HMI" or "SD" with the saved-to resource text, returns the unsaved text for
        /// UnSave and an empty string for any other target, and returns null without a selection.
        /// </summary>
        public string HistoryData
        {
            get
            {
                if (SelectedDataSamplePropertyInfo != null)
                {
                    var no =
                        StringParser.Parse(
                            "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.UnSaveTo}");
                    var yes =
                        StringParser.Parse(
                            "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.SaveTo}");
                    switch (SelectedDataSamplePropertyInfo.HistoryDataSaveInfo.Target)
                    {
                        case HistoryDataSaveTarget.HMI:
                            return yes + "HMI";
                        case HistoryDataSaveTarget.UnSave:
                            return no;
                        case HistoryDataSaveTarget.SD:
                            return yes + "SD";
                    }
                    return "";
                }
                return null;
            }
        }

        /// <summary>
        /// The history store's MaxMemory as invariant-culture text, or null without a selection.
        /// </summary>
        public string MaxItems
        {
            get
            {
                if (SelectedDataSamplePropertyInfo == null)
                {
                    return null;
                }
                else
                {
                    return
                        SelectedDataSamplePropertyInfo.HistoryDataSaveInfo.MaxMemory.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public bool IsAutoStop
        {
            // False when nothing is selected.
            get { return SelectedDataSamplePropertyInfo != null && SelectedDataSamplePropertyInfo.HistoryDataSaveInfo.IsAutoSuspend; }
            set
            {
            }
        }

        /// <summary>
        /// Keeps the created view in _view as well as returning it.
        /// </summary>
        protected override object CreateView()
        {
            _view = new TrendChartChannelView();
            return _view;
        }

        /// <summary>
        /// Republishes the selected list whenever the changed child is that list or its current
        /// item, so listeners see edits made inside the grid.
        /// </summary>
        void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject == SelectedChannelSetItemCollection ||
                e.ChildObject == SelectedChannelSetItemInfo)
            {
                EventAggregator.Publish(new ChannelItemInfoCollectionChangedMessage
                {
                    ChannelItemInfoCollection = SelectedChannelSetItemCollection
                });
            }
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor. The project-wide Saved subscription
        /// would otherwise keep this view model referenced by the project's configuration.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
            FsProjectService.CurrentProject.HMIConfigInfo.DataSampleConfigInfo.Saved -= DataSampleConfigInfo_Saved;
            Model.ChildChanged -= Model_ChildChanged;
        }

        public string HelpContextKey => "TrendChartChannels";

        #region locating

        /// <summary>
        /// Consumes a leading ChannelSettingsInfo frame, finds the entry whose SeqId matches the
        /// model's DataSourceSeqId, and when that entry has channels applies a following index
        /// frame as the selected row. Every path ends by delegating the remaining context to the
        /// base implementation.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token,
            Action<Error> errorCallback)
        {
            if (locatingContext.Peek() is IdentityLocationFrame &&
                ((IdentityLocationFrame) locatingContext.Peek()) ==
                TrendChartLocationTable.ChannelSettingsInfo)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();

                var dataSourceChannel = Model.DataSourceChannelInfoCollection?
                    .FirstOrDefault(t => t.DataSourceId == Model.DataSourceSeqId);
                if (dataSourceChannel == null)
                {
                    return base.Locate(locatingContext, token, errorCallback);
                }

                if (dataSourceChannel.ChannelItemInfoCollection.ToList().Any())
                {
                    if (locatingContext.HasFrame)
                    {
                        // Assumes that the next frame is an IndexLocationFrame. Its index is
                        // applied without a range check.
                        int index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                        SelectedIndex = index;
                    }

                    return base.Locate(locatingContext, token, errorCallback);
                }
            }

            return base.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}

/*
 * Edits the sampling channels of one data sample configuration. It keeps each channel's word
 * count, register abbreviation, bit offset and pipe number, the starting address's total word
 * count, and the add and delete button states in step with the channel list. The constructor
 * applies the rules, word counts and channel cap once. OnViewOpened then subscribes to the
 * starting address, the channel collection, its children and the model, and OnViewClosed removes
 * the same handlers. Each handler re-runs only the update routines that the changed property
 * affects.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel;

    using Csla;
    using Csla.Core;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using FenviDor.Hmi.Services;

    using ICSharpCode.Core;

    using Torvoto.Presentation.Services;
    using FenviDor.Locating;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;
    using StringParser = FenviDor.Services.Fs.StringParser;
    using FenviDor.View;
    using System.Threading.Tasks;
    using FenviDor.Hmi;

    /// <summary>
    /// 数据采样通道页面编辑器
    /// </summary>
    public class DataSampleChannelViewModel : ScreenBase<DataSampleChannelSettingInfo>
    {
        #region Fields

        /// <summary>
        /// 一行通道是否被选择，如果一行通道被选中，则删除按钮才可用
        /// </summary>
        private bool _channelRowSelected;

        /// <summary>
        /// Shared starting-address settings received from the constructor. Its StartingAddress is
        /// observed while the view is open and receives the summed word count of all channels.
        /// </summary>
        private readonly DataSamplePropertyInfo _dataSamplePropertyInfo;

        /// <summary>
        /// 可以增加通道
        /// </summary>
        private bool _canAdd;

        /// <summary>
        /// 可以增加字数
        /// </summary>
        private bool _canAddWord;

        /// <summary>
        /// 通道数量的最大数
        /// </summary>
        private int _maxChannels;

        /// <summary>
        /// Sets the channel cap to 1 when the starting address's device resolves to a PLC that the
        /// tag library reports as a tag device, and to 400 in every other case, including a null
        /// project or PLC id. Under a cap of 1 the list is forced to exactly one channel. In every
        /// case any channels past the 400th are trimmed.
        /// </summary>
        private void InitMaxChannels()
        {
            var project = HmiServices.ProjectService.CurrentProject;
            int? plcId = project?.Services.DeviceService.GetPLCIdByDeviceId(_dataSamplePropertyInfo.StartingAddress.DeviceId);
            // For example, a device with no PLC id gives plcId null, so the cap is 400.
            MaxChannels = plcId != null && project?.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value) == true ? 1 : 400;
            if (MaxChannels == 1)
            {
                if (Model.ChannelInfos.Any())
                {
                    // The first channel is cloned before Clear, and the clone is added back as the
                    // only item.
                    var model = Model.ChannelInfos.First().Clone();
                    Model.ChannelInfos.Clear();
                    Model.ChannelInfos.Add(model);
                }
                else
                {
                    Model.ChannelInfos.AddNew();
                }
            }

            // The loop runs once per original item but removes only when i is greater than 399.
            // For 403 channels, i = 400, 401 and 402 each remove the last item, leaving 400.
            if (Model.ChannelInfos.Count > 400)
            {
                var originCount = Model.ChannelInfos.Count;
                for (int i = 0; i < originCount; i++)
                {
                    if (i > 399)
                    {
                        Model.ChannelInfos.RemoveAt(Model.ChannelInfos.Count - 1);
                    }
                }
            }
            // CanAdd and CanAddWord are computed in their getters, so bindings are told to read
            // them again after the list or cap may have changed.
            NotifyOfPropertyChange(() => this.CanAdd);
            NotifyOfPropertyChange(() => this.CanAddWord);
        }

        /// <summary>
        /// 视图可以见
        /// </summary>
        private bool _isVisible;

        #endregion

        #region Ctor

        /// <summary>
        /// Order matters here. The channel rules are checked first, then the starting address's
        /// data type is hidden because type and word count follow the address. The total word count
        /// and string word-count choices are computed next, and the cap is applied last.
        /// </summary>
        public DataSampleChannelViewModel(DataSampleChannelSettingInfo info, DataSamplePropertyInfo dataSamplePropertyInfo)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleView_Channel}");
            this.Model = info;
            _dataSamplePropertyInfo = dataSamplePropertyInfo;
            this.Model.CheckChannelInfosRule();
            //这里数据类型和字数的设置，都要以‘地址’的作为起始位
            _dataSamplePropertyInfo.StartingAddress.DataTypeIsVisible = false;


            UpdateStartingAddressWordCount();
            UpdateWordCountDataSource();
            InitMaxChannels();
        }

        #endregion

        /// <summary>
        /// The getter requires at least one channel and a selected row. The setter ignores its
        /// value and only raises a change notification.
        /// </summary>
        public bool CanDeleteChannel
        {
            get { return this.Model.ChannelInfos.Count > 0 && _channelRowSelected; }
            set { this.NotifyOfPropertyChange(() => this.CanDeleteChannel); }
        }

        /// <summary>
        /// True while the channel count is below MaxChannels. For example, with a cap of 1 and one
        /// channel it is false. The setter only stores into _canAdd and notifies; the getter never
        /// reads that field.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                return Model.ChannelInfos.Count < MaxChannels;
            }

            set
            {
                if (value == _canAdd)
                {
                    return;
                }
                _canAdd = value;
                NotifyOfPropertyChange(() => CanAdd);
            }
        }

        /// <summary>
        /// True while the summed OccupiedWordCount of all channels is at most 65535. For example, a
        /// total of exactly 65535 still yields true.
        /// </summary>
        public bool CanAddWord
        {
            get
            {
                return Model.ChannelInfos.Sum(p => p.OccupiedWordCount) <= 65535;
            }
            set { 
                if(value == _canAddWord)
                {
                    return;
                }

                _canAddWord = value;
                NotifyOfPropertyChange(() => _canAddWord);
            }
        }

        /// <summary>
        /// Set only by InitMaxChannels, to 1 or 400. A notification is raised only when the value
        /// actually changes.
        /// </summary>
        public int MaxChannels
        {
            get { return _maxChannels; }
            set
            {
                if (value == _maxChannels)
                {
                    return;
                }
                _maxChannels = value;

                NotifyOfPropertyChange(() => MaxChannels);
            }
        }

        /// <summary>
        /// 视图可以见
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set 
            {
                if (value == _isVisible) 
                {
                    return;
                }

                _isVisible = value;
                this.NotifyOfPropertyChange(() => this.IsVisible);
            }
        }

        /// <summary>
        /// 当没有通道的时候，显示提示信息
        /// </summary>
        public Visibility ChannelMessageVisibility
        {
            // Hidden, unlike Collapsed, keeps the message's layout space. Because the value is
            // computed, AddChannel and DeleteChannel raise its notification themselves.
            get
            {
                if (Model.ChannelInfos.Count == 0)
                    return Visibility.Visible;

                return Visibility.Hidden;
            }
        }


        #region Implementation of ViewModelBase<DataSampleSettingInfo>
        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns>视图实例</returns>
        protected override object CreateView()
        {
            return new DataSampleChannelView();
        }

        /// <summary>
        /// Each subscription here is matched by a removal in OnViewClosed, so reopening the view
        /// does not stack handlers.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this._dataSamplePropertyInfo.StartingAddress.PropertyChanged += this.StartingAddress_PropertyChanged;
            this.Model.ChannelInfos.CollectionChanged += this.ChannelInfos_CollectionChanged;
            this.Model.ChannelInfos.ChildChanged += this.ChannelInfos_ChildChanged;
            this.Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this._dataSamplePropertyInfo.StartingAddress.PropertyChanged -= this.StartingAddress_PropertyChanged;
            this.Model.ChannelInfos.CollectionChanged -= this.ChannelInfos_CollectionChanged;
            this.Model.ChannelInfos.ChildChanged -= this.ChannelInfos_ChildChanged;
            this.Model.PropertyChanged -= Model_PropertyChanged;
        }

        /// <summary>
        /// A change to the pipe number per channel moves channel positions, so addresses are
        /// recomputed before the total word count is pushed.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DataSampleChannelSettingInfo.EachPipeNumProperty.Name)
            {
                UpdateChannelAddressInfo();
                UpdateStartingAddressWordCount();
            }
        }

        /// <summary>
        /// A device change re-applies the channel cap. A main address or tag name change recomputes
        /// channel addresses. Any property except WordCount pushes the total word count again, so
        /// the handler never reacts to a WordCount change by setting the word count. The string
        /// word-count choices are refreshed for every change.
        /// </summary>
        private void StartingAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DeviceIdProperty.Name)
            {
                InitMaxChannels();
            }
            if (e.PropertyName == AddressInfo.MainAddressProperty.Name || e.PropertyName == AddressInfo.TagNameProperty.Name)
            {
                this.UpdateChannelAddressInfo();
            }

            if (e.PropertyName != AddressInfo.WordCountProperty.Name)
            {
                this.UpdateStartingAddressWordCount();
            }
            this.UpdateWordCountDataSource();
        }

        /// <summary>
        /// Changes without PropertyChangedArgs are ignored. A channel type change also refreshes
        /// the string word-count choices, because a channel may have become or stopped being a
        /// string. An OccupiedWordCount change only re-evaluates the 65535-word limit.
        /// </summary>
        private void ChannelInfos_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == DataSampleChannelInfo.ChannelTypeProperty.Name)
            {
                this.UpdateChannelAddressInfo();
                this.UpdateStartingAddressWordCount();
                this.UpdateWordCountDataSource();
            }

            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == DataSampleChannelInfo.WordCountProperty.Name)
            {
                UpdateChannelAddressInfo();
                this.UpdateStartingAddressWordCount();
            }
            if(e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == DataSampleChannelInfo.OccupiedWordCountProperty.Name)
            {
                NotifyOfPropertyChange(() => this.CanAddWord);
            }
        }

        /// <summary>
        /// Runs on every add, remove or clear, including those made inside InitMaxChannels once the
        /// view is open.
        /// </summary>
        void ChannelInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Model.CheckChannelInfosRule();
        }
        #endregion

        #region Channels

        /// <summary>
        /// 通道的增加
        /// </summary>
        public void AddChannel(object sender)
        {
            // The sender is expected to be the channels DataGrid. The as cast yields null for any
            // other sender.
            var channelInfo = DataSampleChannelInfo.CreateAsChild();
            this.Model.ChannelInfos.Add(channelInfo);
            var grid = sender as DataGrid;
            // Selecting the new last row and setting the flag enables deletion right away.
            grid.SelectedIndex = this.Model.ChannelInfos.Count - 1;
            this._channelRowSelected = true;
            //滚动条置底
            grid.ScrollIntoView(this.Model.ChannelInfos[this.Model.ChannelInfos.Count - 1], grid.Columns[0]);
            // Only the new channel is refreshed from a layout computed over the whole list.
            // Earlier channels keep their values.
            UpdateChannelAddressInfo(channelInfo);
            UpdateStartingAddressWordCount();
            NotifyOfPropertyChange(() => this.CanDeleteChannel);
            NotifyOfPropertyChange(() => this.ChannelMessageVisibility);
            NotifyOfPropertyChange(() => this.CanAdd);
            NotifyOfPropertyChange(() => this.CanAddWord);
        }

        /// <summary>
        /// 通道的删除
        /// </summary>
        public void DeleteChannel(object sender)
        {
            // The sender is expected to be the channels DataGrid. A selected channel is removed
            // only after the user confirms.
            var dataGrid = sender as DataGrid;

            DataSampleChannelInfo channelInfo = dataGrid.SelectedItem as DataSampleChannelInfo;
            if (channelInfo != null)
            {
                string message = StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSampleViewModel_DeleteWarning}");
                string title = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleViewModel_MessageCaption}");
                // No is the default button, so pressing Enter keeps the channel.
                var result = Torvoto.Presentation.Services.MessageService.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No, false);
                if (result == MessageBoxResult.Yes)
                {
                    this.Model.ChannelInfos.Remove(channelInfo);
                    _channelRowSelected = false;
                    // Every channel is recomputed because the removal changes the list that
                    // GetRegAbbreviation lays out.
                    UpdateChannelAddressInfo();
                    UpdateStartingAddressWordCount();
                    NotifyOfPropertyChange(() => this.CanDeleteChannel);
                    NotifyOfPropertyChange(() => this.ChannelMessageVisibility);
                    NotifyOfPropertyChange(() => this.CanAdd);
                    NotifyOfPropertyChange(() => this.CanAddWord);
                }
            }
            else
            {
                //如果切换视图，则通道是没有被选中的
                _channelRowSelected = false;
                // With no selected item the delete state is reset, and the user is told to select
                // a channel first.
                NotifyOfPropertyChange(() => this.CanDeleteChannel);
                FenviDor.Services.Fs.MessageService.ShowMessage("${res:FenviDor.HMIConfiguration.NewDataSampleView_MustSelectedChannel}", null);
            }
        }

        /// <summary>
        /// 选择当前变化
        /// </summary>
        public void CurrentSelectionChanged(object sender)
        {
            // Any selection change marks a row as selected, even when the change clears the
            // selection.
            _channelRowSelected = true;
            NotifyOfPropertyChange(() => this.CanDeleteChannel);
        }
        #endregion

        #region Implementation of ISupportCustomPropertyInfo
        /// <summary>
        /// Non-string channels get the fixed word count of their type, while string channels keep
        /// their chosen count. The types and counts then go, as parallel lists, to
        /// GetRegAbbreviation, which also fills eachPipeNumbers and bitOffsets. If any result is
        /// null, empty or shorter than the channel list, nothing is refreshed and every channel
        /// keeps its old values.
        /// </summary>
        private void UpdateChannelAddressInfo()
        {
            foreach (var item in this.Model.ChannelInfos)
            {
                if(item.ChannelType != DataType.String)
                {
                    item.WordCount = item.ChannelType.GetWordCount();
                }
            }
            var channelTypes = this.Model.ChannelInfos.Select(c => c.ChannelType).ToList();

            var channelWordCounts = this.Model.ChannelInfos.Select(c => c.WordCount).ToList();
            
            var eachPipeNumbers = new List<int>();
            var bitOffsets = new List<uint>();

            List<string> regAbbreviation = this._dataSamplePropertyInfo.StartingAddress.GetRegAbbreviation(channelTypes, channelWordCounts, this.Model.EachPipeNum, 100, eachPipeNumbers, bitOffsets);

            int channelCount = this.Model.ChannelInfos.Count;
            if (regAbbreviation == null ||
                bitOffsets.Count < channelCount ||
                eachPipeNumbers.Count < channelCount ||
                !regAbbreviation.Any() ||
                regAbbreviation.Count < channelCount)
            {
                return;
            }

            foreach (var channel in this.Model.ChannelInfos)
            {
                // The result lists are indexed by ChannelId minus 1, so ids must run from 1 upward
                // in list order. For example, ChannelId 3 reads index 2.
                int zeroBasedChannelId = channel.ChannelId - 1;
                // 对于变量标签设备的数组标签，需要特殊处理
                if (this._dataSamplePropertyInfo.StartingAddress.IsVariableTagDeviceAndTagIsArray)
                {
                    // For array tags on a variable-tag device, the bit offset is appended to the
                    // abbreviation text. For example, abbreviation A with offset 2 becomes A2.
                    regAbbreviation[zeroBasedChannelId] = $"{regAbbreviation[zeroBasedChannelId]}{bitOffsets[zeroBasedChannelId]}";
                }

                channel.Refresh(bitOffsets[zeroBasedChannelId],
                    regAbbreviation[zeroBasedChannelId],
                    eachPipeNumbers[zeroBasedChannelId]);
            }
        }


        /// <summary>
        /// Computes the same layout over the whole list, since a channel's position depends on the
        /// channels before it, but refreshes only the given channel.
        /// </summary>
        private void UpdateChannelAddressInfo(DataSampleChannelInfo channelInfo)
        {
            if(channelInfo.ChannelType != DataType.String)
            {
                channelInfo.WordCount = channelInfo.ChannelType.GetWordCount();
            }
            var channelTypes = this.Model.ChannelInfos.Select(c => c.ChannelType).ToList();

            var channelWordCounts = this.Model.ChannelInfos.Select(c => c.WordCount).ToList();

            var eachPipeNumbers = new List<int>();
            var bitOffsets = new List<uint>();

            List<string> regAbbreviation = this._dataSamplePropertyInfo.StartingAddress.GetRegAbbreviation(channelTypes, channelWordCounts, this.Model.EachPipeNum, 100, eachPipeNumbers, bitOffsets);
            
            int channelCount = this.Model.ChannelInfos.Count;
            if (regAbbreviation == null ||
                bitOffsets.Count < channelCount ||
                eachPipeNumbers.Count < channelCount ||
                !regAbbreviation.Any() ||
                regAbbreviation.Count < channelCount)
            {
                return;
            }

            int zeroBasedChannelId = channelInfo.ChannelId - 1;
            channelInfo.Refresh(bitOffsets[zeroBasedChannelId],
                regAbbreviation[zeroBasedChannelId],
                eachPipeNumbers[zeroBasedChannelId]);
        }
        #endregion
        #region ==数据字数计算（按位算字）==
        /// <summary>
        /// Sums the words each channel occupies. For example, channels occupying 2, 1 and 4 give 7.
        /// With no channels nothing is pushed, so the starting address keeps its previous word
        /// count.
        /// </summary>
        private void UpdateStartingAddressWordCount()
        {
            int sumWordCount = 0;
            foreach (var item in Model.ChannelInfos)
            {
                sumWordCount += item.OccupiedWordCount;
            }

            if (Model.ChannelInfos.Count > 0)
            {
                this._dataSamplePropertyInfo.StartingAddress.SetWordCount(sumWordCount);
            }
        }
        #endregion

        /// <summary>
        /// String channels get their word-count choices according to whether the address register
        /// is byte-wide. A null RegInfo is treated as not byte-wide.
        /// </summary>
        private void UpdateWordCountDataSource()
        {
            var is8Bit = false;
            if (this._dataSamplePropertyInfo.StartingAddress.RegInfo != null)
            {
                is8Bit = this._dataSamplePropertyInfo.StartingAddress.RegInfo.AddressWidth ==
                         AddressWidthType.Byte;
            }
            foreach (var item in this.Model.ChannelInfos)
            {
                if (item.ChannelType == DataType.String)
                {
                    item.SetWordCountCollection(is8Bit);
                }
            }
        }

        /// <summary>
        /// An identity frame already at the front ends the request at once. Otherwise an index
        /// frame and then an identity frame are dequeued, and the index frame is not used. The
        /// address frame ends here, because the view's own Locate maps it to the channels grid,
        /// while every other frame goes to the base implementation.
        /// </summary>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (locatingContext.CurrentFrame is IdentityLocationFrame)
            {
                return FenviDor.TaskExtensions.FromResult();
            }

            var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();
            var currentFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (currentFrame == DataSampleConfigLocationTable.Address)
            {
                return FenviDor.TaskExtensions.FromResult();
            }

            return base.Locate(locatingContext, token, errorCallback);
        }
    }
}

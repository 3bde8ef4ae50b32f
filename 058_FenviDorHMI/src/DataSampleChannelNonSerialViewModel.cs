/*
 * Backs the non-serial data sample channel editor, where each channel in the model's ChannelInfos
 * list is a bit or word address item. The getters of CanAdd, CanAddWord, CanDeleteChannel and
 * ChannelMessageVisibility compute their values from the model, so the add, delete and
 * address-type methods refresh them by raising property changes. While the view is open, handlers
 * on the channel list re-run the list rule check and refresh these flags after collection or
 * word-count changes, and OnViewClosed detaches them again. Locate reads an index frame and an
 * identity frame to select a channel and pass the rest of the context to that channel's address
 * selector.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Csla.Core;
    using FenviDor.Asynchronous;
    using FenviDor.HMI.Controls;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using FenviDor.View;

    /// <summary>
    ///     非串行数据采样通道 ViewModel。
    /// </summary>
    public class DataSampleChannelNonSerialViewModel : ScreenBase<DataSampleChannelNonSerialInfo>
    {
        #region 常量和字段

        private bool _isVisible;
        private bool _canAdd;
        private bool _canAddWord;
        private bool _canDeleteChannel;
        private int _index;
        private Visibility _channelMessageVisibility;
        /// <summary>
        /// Upper bound used by CanAdd. With the default of 300, adding stops once the list holds
        /// 300 channels.
        /// </summary>
        private int _maxChannels = 300;

        #endregion

        #region 构造函数和析构函数

        /// <summary>
        ///     初始化 <see cref="DataSampleChannelNonSerialViewModel" /> 类的新实例。
        /// </summary>
        /// <param name="info"> 数据模型。 </param>
        public DataSampleChannelNonSerialViewModel(DataSampleChannelNonSerialInfo info)
        {
            DisplayName = StringParser.Parse("${res:DataSample_NonSerialChannel}");
            Model = info;
            // Runs the model's channel-list rule check on the loaded channels. The
            // collection-changed handler repeats it after every later change while the view is
            // open.
            Model.CheckChannelInfosRule();
            // Visible only when the list is empty, which is the same result the
            // ChannelMessageVisibility getter computes.
            ChannelMessageVisibility = Model.ChannelInfos.Count == 0 ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     是否可见。
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }

            set
            {
                if (value == _isVisible)
                {
                    return;
                }

                _isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        /// <summary>
        ///     最大通道数。
        /// </summary>
        public int MaxChannels
        {
            get
            {
                return _maxChannels;
            }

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
        ///     通道数未达到最大通道数时可以添加。
        /// </summary>
        public bool CanAdd
        {
            get
            {
                // The test is strictly less than, so with MaxChannels at 300 a list of 299 allows
                // one more add and a list of 300 allows none.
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
        ///     所有通道占用的字数不超过 65535 时可以添加。
        /// </summary>
        public bool CanAddWord
        {
            get
            {
                // Sums OccupiedWordCount over every channel. A total equal to 65535 still allows
                // adding, for example two channels using 65000 and 535 words.
                return Model.ChannelInfos.Sum(p => p.OccupiedWordCount) <= 65535;
            }

            set
            {
                if (value == _canAddWord)
                {
                    return;
                }

                _canAddWord = value;
                NotifyOfPropertyChange(() => CanAddWord);
            }
        }

        /// <summary>
        ///     选中索引大于等于 0 时可以删除通道。
        /// </summary>
        public bool CanDeleteChannel
        {
            get
            {
                // Derived from Index, so the Index setter raises this property too. An index of -1
                // means nothing is selected, which disables deletion.
                return Index >= 0;
            }

            set
            {
                if (value == _canDeleteChannel)
                {
                    return;
                }

                _canDeleteChannel = value;
                NotifyOfPropertyChange(() => CanDeleteChannel);
            }
        }

        /// <summary>
        ///     选中通道的索引。
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }

            set
            {
                if (value == _index)
                {
                    return;
                }

                _index = value;
                NotifyOfPropertyChange(() => Index);
                // CanDeleteChannel reads Index, so bindings to it must be told whenever Index
                // changes.
                NotifyOfPropertyChange(() => CanDeleteChannel);
            }
        }

        /// <summary>
        ///     没有通道时显示提示信息。
        /// </summary>
        public Visibility ChannelMessageVisibility
        {
            get
            {
                // Reads the live count rather than the stored field, so raising the property
                // change after list edits is enough to refresh it.
                if (Model.ChannelInfos.Count != 0)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }

            set
            {
                if (value == _channelMessageVisibility)
                {
                    return;
                }

                _channelMessageVisibility = value;
                NotifyOfPropertyChange(() => ChannelMessageVisibility);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     选中位地址类型。
        /// </summary>
        public void BitChecked()
        {
            // Word is passed as the type to fall back to. If the user keeps the existing channels,
            // the model's address type is set back to Word.
            RefreshChannels(AddressType.Word);
        }

        /// <summary>
        ///     选中字地址类型。
        /// </summary>
        public void WordChecked()
        {
            // Mirrors BitChecked: declining the warning restores Bit.
            RefreshChannels(AddressType.Bit);
        }

        /// <summary>
        ///     添加位通道。
        /// </summary>
        public void AddBitChannel()
        {
            // Each new item is created as a child with the bit address type and appended to the
            // end of the list.
            var channel = DataSampleChannelNonSerialItemInfo.CreateAsChild(AddressType.Bit);
            Model.ChannelInfos.Add(channel);
            // Both limits depend on the list contents, so both are raised again after the add.
            NotifyOfPropertyChange(() => CanAddWord);
            NotifyOfPropertyChange(() => CanAdd);
        }

        /// <summary>
        ///     添加字通道。
        /// </summary>
        public void AddWordChannel()
        {
            var channel = DataSampleChannelNonSerialItemInfo.CreateAsChild(AddressType.Word);
            Model.ChannelInfos.Add(channel);
            NotifyOfPropertyChange(() => CanAddWord);
            NotifyOfPropertyChange(() => CanAdd);
        }

        /// <summary>
        ///     确认后删除选中的通道。
        /// </summary>
        public void DeleteChannel()
        {
            // Returns without asking when no channel is selected.
            if (!CanDeleteChannel)
            {
                return;
            }

            string message = StringParser.Parse("${res:FenviDor.HMIConfiguration.DataSampleViewModel_DeleteWarning}");
            string caption = StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleViewModel_MessageCaption}");
            if (!MessageService.AskQuestion(message, caption))
            {
                return;
            }

            // The selected position is captured before the item is removed, and the selection then
            // moves one step up. Deleting index 3 selects 2, while deleting index 0 leaves Index
            // at -1, which disables further deletes.
            int index = Index;
            var channel = Model.ChannelInfos[Index];
            Model.ChannelInfos.Remove(channel);
            Index = index - 1;
            NotifyOfPropertyChange(() => CanAdd);
            NotifyOfPropertyChange(() => CanDeleteChannel);
            NotifyOfPropertyChange(() => CanAddWord);
        }

        /// <summary>
        ///     定位。
        /// </summary>
        /// <param name="locatingContext"> 定位上下文。 </param>
        /// <param name="token"> 任务停止令牌。 </param>
        /// <param name="errorCallback"> 错误定位时的回调方法。 </param>
        /// <returns> The <see cref="Task" />. </returns>
        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // When the current frame is an identity frame there is no work to do here, so a
            // completed task is returned.
            if (locatingContext.CurrentFrame is IdentityLocationFrame)
            {
                return FenviDor.TaskExtensions.FromResult();
            }

            // Takes the channel index first, then the identity frame that names the field within
            // that channel. Both frames are removed from the context before the comparison, so
            // base.Locate receives the context without them.
            int index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            if (locatingContext.Dequeue<IdentityLocationFrame>() == DataSampleConfigLocationTable.NonSerialAddress)
            {
                // Selects the channel in the list, then hands the rest of the context to an
                // address selector built on that channel's address.
                Index = index;
                return (new AddressSelectorViewModel(Model.ChannelInfos[index].Address)).Locate(locatingContext, token, errorCallback);
            }

            return base.Locate(locatingContext, token, errorCallback);
        }

        protected override object CreateView()
        {
            return new DataSampleChannelNonSerialView();
        }

        protected override void OnViewOpened()
        {
            // Handlers are attached before the base call and before each channel runs its own rule
            // check. OnViewClosed removes them, so every open and close pair leaves no extra
            // subscription.
            Model.ChannelInfos.CollectionChanged += ChannelInfos_CollectionChanged;
            Model.ChannelInfos.ChildChanged += ChannelInfos_ChildChanged;
            base.OnViewOpened();
            foreach (var channel in Model.ChannelInfos)
            {
                channel.CheckRule();
            }
        }

        protected override void OnViewClosed()
        {
            Model.ChannelInfos.CollectionChanged -= ChannelInfos_CollectionChanged;
            Model.ChannelInfos.ChildChanged -= ChannelInfos_ChildChanged;
            base.OnViewClosed();
        }

        private void RefreshChannels(AddressType restoreAddressType)
        {
            // With an empty list nothing can be lost, so the new address type is kept without a
            // prompt.
            if (Model.ChannelInfos.Count > 0)
            {
                var result = Torvoto.Presentation.Services.MessageService.Show(
                    StringParser.Parse("${res:DataSample_NonSerialAddressTypeWarnning}"),
                    StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    // While the view is open, clearing raises CollectionChanged, which re-runs the
                    // list rule check and shows the empty-list message.
                    Model.ChannelInfos.Clear();
                }
                else
                {
                    // Puts the previous address type back on the model so it matches the channels
                    // that were kept.
                    Model.AddressType = restoreAddressType;
                }
            }

            // Raised in both branches because clearing changes the word total and the count.
            NotifyOfPropertyChange(() => CanAddWord);
            NotifyOfPropertyChange(() => CanAdd);
        }

        private void ChannelInfos_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Only a change to a channel's occupied word count affects the word total behind
            // CanAddWord. Other child property changes are ignored.
            if (e.PropertyChangedArgs.PropertyName == DataSampleChannelNonSerialItemInfo.OccupiedWordCountProperty.Name)
            {
                NotifyOfPropertyChange(() => CanAddWord);
            }
        }

        private void ChannelInfos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Re-validates the list and refreshes the empty-list message after any add, remove or
            // clear.
            Model.CheckChannelInfosRule();
            NotifyOfPropertyChange(() => ChannelMessageVisibility);
        }

        #endregion
    }
}

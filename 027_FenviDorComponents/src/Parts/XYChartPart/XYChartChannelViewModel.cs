/*
 * View model for the channel tab of an XY chart editor: it keeps the model's channel list at a
 * chosen size, tracks the selected channel, and keeps each address's word count and data type in
 * step with the channel settings and the chart's data point. Lowering ChannelNumber parks removed
 * channels on a stack, so raising it again restores them. That stack exists only between
 * OnViewOpened and OnViewClosed, which also attach and detach the child-change handler. Word
 * counts are recomputed from that handler and from DataPointChangedMessage.
 */
namespace FenviDor.Components.Parts.XYChartPart
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
    using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
    using FenviDor.Locating;
    using View;
    using ICSharpCode.Core;
    using FenviDor.Models.HMI;

    public class XYChartChannelViewModel : ScreenBase<XYChartChannelInfo>, IHandle<DataPointChangedMessage>
    {
        /// <summary>
        /// True only while the CurrentChannel change notification is being raised, so bound views
        /// can tell a selection switch from an edit.
        /// </summary>
        private bool _isCurrentChannelChanging;

        /// <summary>
        /// Channels removed by lowering ChannelNumber, with the last removed on top. It is created
        /// in OnViewOpened and set to null in OnViewClosed, so ChannelNumber may only be changed
        /// while the view is open.
        /// </summary>
        private Stack<ChannelSettingInfo> tempModelStack;

        public XYChartChannelViewModel(XYChartChannelInfo info, XYChartInfo mainInfo)
        {
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPart.XYChartChannel.DisplayName}");
            Model = info;
            MainModel = mainInfo;
            // The model must hold at least one channel here, or the index throws.
            CurrentChannel = Model.ChannelSettingInfos[0];
            ChannelNumber = Model.ChannelSettingInfos.Count;
        }

        public XYChartInfo MainModel { get; private set; }

        public DataTypeCollection DataTypeCollection
        {
            get
            {
                return DataTypeCollection.Fetch();
            }
        }

        public bool IsCurrentChannelChanging
        {
            get { return _isCurrentChannelChanging; }
            set
            {
                if (value == _isCurrentChannelChanging)
                {
                    return;
                }

                _isCurrentChannelChanging = value;
                NotifyOfPropertyChange(() => IsCurrentChannelChanging);
            }
        }

        int _ChannelNumber;
        ChannelSettingInfo _CurrentChannel = new ChannelSettingInfo();

        public ChannelSettingInfo CurrentChannel
        {
            get
            {
                return _CurrentChannel;
            }
            set
            {
                if (_CurrentChannel == value)
                {
                    return;
                }

                // A null selection falls back to the first channel, or stays null when the list is
                // empty.
                _CurrentChannel = value ?? (Model.ChannelSettingInfos.Count > 0 ? Model.ChannelSettingInfos[0] : null);

                IsCurrentChannelChanging = true;
                NotifyOfPropertyChange(() => CurrentChannel);
                IsCurrentChannelChanging = false;

                // The X address's type is set to Binary, then Bit, then back to its old value.
                // Passing through two different types guarantees at least one real change even
                // when the current type is Binary or Bit, and the stored type ends unchanged.
                if (CurrentChannel.XAddress != null)
                {
                    var dt = CurrentChannel.XAddress.DataType;
                    CurrentChannel.XAddress.DataType = DataType.Binary;
                    CurrentChannel.XAddress.DataType = DataType.Bit;
                    CurrentChannel.XAddress.DataType = dt;
                }

            }
        }

        /// <summary>
        /// Bound as a double but stored truncated to int, so 2.7 becomes 2.
        /// </summary>
        public double ChannelNumber
        {
            get
            {
                return _ChannelNumber;
            }
            set
            {
                if (_ChannelNumber == (int)value)
                {
                    return;
                }

                _ChannelNumber = (int)value;

                NotifyOfPropertyChange(() => ChannelNumber);

                // If the count drops from 3 to 1, channel 3 and then channel 2 are pushed. Raising
                // it back to 3 pops channel 2 and then channel 3, so the original order returns.
                // New blank channels are added only once the stack is empty.
                while (_ChannelNumber > Model.ChannelSettingInfos.Count)
                {
                    if (tempModelStack.Count > 0)
                    {
                        var item = tempModelStack.Pop();
                        Model.ChannelSettingInfos.Insert(Model.ChannelSettingInfos.Count, item);
                    }
                    else
                    {
                        Model.ChannelSettingInfos.AddNew();
                    }
                }

                while (_ChannelNumber < Model.ChannelSettingInfos.Count)
                {
                    var item = Model.ChannelSettingInfos[Model.ChannelSettingInfos.Count - 1];
                    Model.ChannelSettingInfos.Remove(item);
                    tempModelStack.Push(item);
                }
            }
        }

        protected override object CreateView()
        {
            return new XYChartChannelView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            tempModelStack = new Stack<ChannelSettingInfo>();

            Model.ChannelSettingInfos.ChildChanged += this.ChannelSettingInfos_ChildChanged;
        }

        void ChannelSettingInfos_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Channel number, Y-address use and data type all change how many words the addresses
            // span, so counts are recomputed from the chart's current data point.
            if (e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.ChannelNumberProperty.Name ||
                e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.UseYAddressProperty.Name ||
                e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.DataTypeProperty.Name)
            {
                RefreshWordCount(MainModel.NormalInfo.DataPoint);
            }
            else if (e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.UseXProjectionProperty.Name &&
                CurrentChannel.UseXProjection)
            {
                CurrentChannel.UseYProjection = false;
            }
            else if (e.PropertyChangedArgs.PropertyName == ChannelSettingInfo.UseYProjectionProperty.Name &&
                CurrentChannel.UseYProjection)
            {
                CurrentChannel.UseXProjection = false;
            }
            else if (e.PropertyChangedArgs.PropertyName == "MainAddress")
            {
                var temp = CurrentChannel.UseYAddress;
                CurrentChannel.UseYAddress = !CurrentChannel.UseYAddress;
                CurrentChannel.UseYAddress = temp;
            }

            // This runs after any branch: a changed AddressInfo child is forced to the current
            // channel's data type.
            var address = e.ChildObject as AddressInfo;

            if (address != null && address.DataType != CurrentChannel.DataType)
            {
                address.DataType = CurrentChannel.DataType;
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            tempModelStack = null;
            Model.ChannelSettingInfos.ChildChanged -= this.ChannelSettingInfos_ChildChanged;
        }

        public void Handle(DataPointChangedMessage message)
        {
            RefreshWordCount(message.DataPoint);
        }

        /// <summary>
        /// With a constant point count, each address spans its type's word count times that
        /// constant. For a type of 2 words and a constant of 10, the X and Y addresses each get 20.
        /// Without a Y address, the X address holds both coordinates and gets 40.
        /// </summary>
        private void RefreshWordCount(XyDataInfo dataPoint)
        {
            if (dataPoint.Type == Hmi.NumberType.Constant)
            {
                foreach (var item in Model.ChannelSettingInfos)
                {
                    if (item.UseYAddress)
                    {
                        item.XAddress.SetWordCount(item.XAddress.DataType.GetWordCount() * System.Convert.ToInt32(dataPoint.Constant));
                        item.YAddress.SetWordCount(item.YAddress.DataType.GetWordCount() * System.Convert.ToInt32(dataPoint.Constant));
                    }
                    else
                    {
                        item.XAddress.SetWordCount(item.XAddress.DataType.GetWordCount() * System.Convert.ToInt32(dataPoint.Constant) * 2);
                    }
                }
            }
            else
            {
                foreach (var item in Model.ChannelSettingInfos)
                {
                    // For a non-constant count, the fixed count is cleared and the DataType rule
                    // is re-run, so the count falls back to the address's own rules. Y addresses
                    // are touched only when used.
                    item.XAddress.WordCountIsSet = false;
                    item.XAddress.CheckRules(AddressInfo.DataTypeProperty);

                    if (item.UseYAddress)
                    {
                        item.YAddress.WordCountIsSet = false;
                        item.YAddress.CheckRules(AddressInfo.DataTypeProperty);
                    }
                }
            }
        }

        public string HelpContextKey
        {
            get { return "XYChartChannels"; }
        }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            // The first frame names the target. If it is the channel list, the next frame's index
            // selects that channel (an out-of-range index throws), and the base class consumes the
            // remaining frames.
            var current = locatingContext.Dequeue<IdentityLocationFrame>();

            if (current == XYChartChannelLocationTable.ChannelSettingInfos)
            {
                var index = locatingContext.Dequeue<IndexLocationFrame>();
                CurrentChannel = Model.ChannelSettingInfos[index.Index];
            }

            return base.Locate(locatingContext, token, errorCallback);
        }


        public string Describe
        {
            get { return ""; }
        }
    }
}

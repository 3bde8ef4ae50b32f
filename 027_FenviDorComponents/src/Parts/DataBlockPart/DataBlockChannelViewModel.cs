/*
 * Edits the channel list of a data block part. CurrentChannel selects one channel item, and
 * ChannelNumber adds or removes items at the end of the model's collection until its count
 * matches. The model's IsAutoAddress value is copied onto every item. While the view is open it
 * watches the model and the collection, and a resize or any child change publishes a
 * DataBlockChannelsChangedMessage with the collection. DataBlockNormalViewModel uses that message
 * to resize its cursor data area. Locate consumes a Collection frame and an index and selects that
 * channel before passing on.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Presentation.Behaviors;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.Components.Parts.DataBlockPart
{
    public class DataBlockChannelViewModel : ScreenBase<DataBlockChannelInfo>
    {
        private bool _isCurrentChannelChanging;
        /// <summary>
        /// Placeholder item used until the constructor assigns the model's first channel.
        /// </summary>
        private DataBlockChannelItemInfo _CurrentChannel = new DataBlockChannelItemInfo();
        private int _ChannelNumber;

        public DataBlockChannelViewModel(DataBlockChannelInfo info)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockChannelView.Name}");

            Model = info;
            // Indexing [0] requires the model to hold at least one channel item.
            CurrentChannel = Model.ChannelItemInfoCollection[0];
            // The field starts at 0, so the setter runs with a new value. Its loops change nothing
            // because the count already matches, but the channels-changed message is still
            // published.
            ChannelNumber = Model.ChannelItemInfoCollection.Count;
        }

        /// <summary>
        /// Subscribed only while the view is open. It keeps every item's IsAutoAddress equal to the
        /// model's whenever that model property changes.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DataBlockChannelInfo.IsAutoAddressProperty.Name)
            {
                foreach (DataBlockChannelItemInfo item in Model.ChannelItemInfoCollection)
                {
                    item.IsAutoAddress = Model.IsAutoAddress;
                }
            }
        }

        public DataTypeCollection DataTypeCollection
        {
            get
            {
                return DataTypeCollection.Fetch(DataTypeCase.OnlyWord);
            }
        }

        /// <summary>
        /// True only while the CurrentChannel change notification is being raised, so handlers of
        /// that notification can tell a channel switch from other edits.
        /// </summary>
        public bool IsCurrentChannelChanging
        {
            get { return _isCurrentChannelChanging; }
            set
            {
                if (value == _isCurrentChannelChanging) return;
                _isCurrentChannelChanging = value;
                NotifyOfPropertyChange(() => IsCurrentChannelChanging);
            }
        }

        public DataBlockChannelItemInfo CurrentChannel
        {
            get { return _CurrentChannel; }
            set
            {
                if (_CurrentChannel == value)
                    return;
                // With an empty collection the field stays unchanged, but the notification below
                // is still raised. A null value falls back to the first channel.
                if (Model.ChannelItemInfoCollection.Count > 0)
                    _CurrentChannel = value ?? Model.ChannelItemInfoCollection[0];
                IsCurrentChannelChanging = true;
                NotifyOfPropertyChange(() => CurrentChannel);
                IsCurrentChannelChanging = false;
            }
        }

        /// <summary>
        /// Exposed as double while stored as int. The casts truncate, so 3.7 is stored as 3, and a
        /// value that truncates to the current count is ignored.
        /// </summary>
        public double ChannelNumber
        {
            get { return _ChannelNumber; }
            set
            {
                if (_ChannelNumber == (int) value) return;
                _ChannelNumber = (int) value;
                NotifyOfPropertyChange(() => ChannelNumber);

                // Example: going from 2 to 4 runs AddNew twice. After each add, all items are
                // resynced so the new item takes the model's IsAutoAddress.
                while (_ChannelNumber > Model.ChannelItemInfoCollection.Count)
                {
                    Model.ChannelItemInfoCollection.AddNew();
                    foreach (DataBlockChannelItemInfo item in Model.ChannelItemInfoCollection)
                    {
                        item.IsAutoAddress = Model.IsAutoAddress;
                    }
                }

                // Items are removed from the end, so the first channels and their settings are
                // kept.
                while (_ChannelNumber < Model.ChannelItemInfoCollection.Count)
                {
                    Model.ChannelItemInfoCollection.RemoveAt(Model.ChannelItemInfoCollection.Count - 1);
                }

                // Published after the collection has reached its final size, so receivers see the
                // resized list.
                EventAggregator.Publish(new DataBlockChannelsChangedMessage {Channels = Model.ChannelItemInfoCollection});
            }
        }

        protected override object CreateView()
        {
            return new DataBlockChannelView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Both handlers are removed again in OnViewClosed, so the model raises no events into
            // this view model while the view is closed.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChannelItemInfoCollection.ChildChanged += ChannelItemInfoCollection_ChildChanged;
        }

        private void ChannelItemInfoCollection_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            EventAggregator.Publish(new DataBlockChannelsChangedMessage {Channels = Model.ChannelItemInfoCollection});
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChannelItemInfoCollection.ChildChanged -= ChannelItemInfoCollection_ChildChanged;
        }

        #region IHelpContext Members

        public string HelpContextKey
        {
            get { return "LineChartChannels"; }
        }

        #endregion

        #region ILocatableViewModel Members

        public override Task Locate(LocatingContext locatingContext, CancellationToken token,
            System.Action<Error> errorCallback)
        {
            // Dequeue consumes the identity frame. For Collection, the following index frame is
            // consumed too and that channel becomes current, and the remaining frames go to
            // base.Locate.
            LocationFrame param = locatingContext.Dequeue<IdentityLocationFrame>();
            if (param == DataBlockChannelLocationTable.Collection)
            {
                IndexLocationFrame index = locatingContext.Dequeue<IndexLocationFrame>();
                CurrentChannel = Model.ChannelItemInfoCollection[index.Index];
                return base.Locate(locatingContext, token, errorCallback);
            }
            else
            {
                return base.Locate(locatingContext, token, errorCallback);
            }
        }

        #endregion
    }
}

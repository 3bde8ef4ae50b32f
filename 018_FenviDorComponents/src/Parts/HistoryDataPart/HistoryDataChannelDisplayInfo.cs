/*
 * Keeps the per-channel display settings of a history data part as a CSLA child object and
 * converts them to and from HistoryDataChannelDisplayInfoDto. FetchAsChild goes through the data
 * portal to Child_Fetch, which first upgrades pre-version-2 DTOs and then builds the channel list.
 * Save writes the list back and stamps version 2, so a saved DTO is not upgraded again on its next
 * load. The channel list can stay null after a fetch, so Save and Handle check it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    [Serializable]
    public class HistoryDataChannelDisplayInfo : XmlModelBase<HistoryDataChannelDisplayInfo>, IHistoryDataChannelDisplayModel, IHandle<DataSampleDataTypeChangedMessage>
    {
        #region Constructors

        private HistoryDataChannelDisplayInfo()
        {
        }

        #endregion

        #region Factory Methods

        public static HistoryDataChannelDisplayInfo CreateAsChild()
        {
            return DataPortal.CreateChild<HistoryDataChannelDisplayInfo>();
        }

        [UsedImplicitly]
        [Obfuscation]
        protected override void Child_Create()
        {
            // BypassPropertyChecks sets the child property without running property authorization
            // and rule checks, so a new instance starts with an empty, non-null channel list.
            using (BypassPropertyChecks)
            {
                SimpleHistoryDataChannels = SimpleHistoryDataChannelCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        public static HistoryDataChannelDisplayInfo FetchAsChild(HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            return DataPortal.FetchChild<HistoryDataChannelDisplayInfo>(historyDataChannelDisplayInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        void Child_Fetch(HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            // This upgrade for DTOs stored before version 2 changes the input DTO itself before it
            // is read.
            if (historyDataChannelDisplayInfoDto.Version < 2)
            {
                if (historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels != null)
                {
                    foreach (SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto in historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels)
                    {
                        // Only Binary and String channels keep their stored IsDisplayDataType
                        // flag. For example, a version 1 channel of another type that was saved
                        // with the flag true is loaded with it false.
                        if (simpleHistoryDataChannelInfoDto.DataType != DataTypeDto.Binary && simpleHistoryDataChannelInfoDto.DataType != DataTypeDto.String)
                        {
                            simpleHistoryDataChannelInfoDto.IsDisplayDataType = false;
                        }
                    }
                }
            }

            using (BypassPropertyChecks)
            {
                // When the DTO has no channel list, the property is left unset and stays null.
                if (historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels != null)
                {
                    SimpleHistoryDataChannels = SimpleHistoryDataChannelCollection.FetchAsChild(historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels);
                }
            }
        }

        #endregion

        #region Methods

        public void Save(HistoryDataChannelDisplayInfoDto historyDataChannelDisplayInfoDto)
        {
            if (SimpleHistoryDataChannels != null)
            {
                // Entries are appended to an existing DTO list, and what it already holds is kept.
                if (historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels == null)
                {
                    historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels = new List<SimpleHistoryDataChannelInfoDto>();
                }
                SimpleHistoryDataChannels.Save(historyDataChannelDisplayInfoDto.SimpleHistoryDataChannels);
            }

            // The version is set even when there is no channel list, which marks the DTO as
            // already upgraded for Child_Fetch.
            historyDataChannelDisplayInfoDto.Version = 2;
        }

        #endregion

        #region Dependency Properties

        public static readonly PropertyInfo<SimpleHistoryDataChannelCollection> SimpleHistoryDataChannelsProperty = RegisterProperty<SimpleHistoryDataChannelCollection>(c => c.SimpleHistoryDataChannels, RelationshipTypes.Child);
        public SimpleHistoryDataChannelCollection SimpleHistoryDataChannels
        {
            get { return GetProperty(SimpleHistoryDataChannelsProperty); }
            set { SetProperty(SimpleHistoryDataChannelsProperty, value); }
        }

        #endregion

        #region Implementation of IHistoryDataChannelDisplayModel

        /// <summary>
        /// This returns the same collection through the interface, so it is null when the list was
        /// never set.
        /// </summary>
        IEnumerable<ISimpleHistoryDataChannelModel> IHistoryDataChannelDisplayModel.SimpleHistoryDataChannels { get { return SimpleHistoryDataChannels; } }

        #endregion

        #region IHandle<DataSampleDataTypeChangedMessage> Members

        public void Handle(DataSampleDataTypeChangedMessage message)
        {
            // The message is handled only when this object sits under a HistoryDataInfo. Any other
            // parent, or no parent, ignores it.
            var historyDataInfo = Parent as HistoryDataInfo;
            if (historyDataInfo != null)
            {
                // The message applies only if it names the data sample that the parent's normal
                // settings use as their data source.
                if (SimpleHistoryDataChannels != null && historyDataInfo.HistoryDataNormalInfo.DataSourceId == message.DataSampleId)
                {
                    var simpleHistoryDataChannelInfo = SimpleHistoryDataChannels.FirstOrDefault(t => t.ChannelId == message.ChannelId);
                    if (simpleHistoryDataChannelInfo != null)
                    {
                        // Removing the entry and inserting at the saved index keeps the channel
                        // order. For example, with channels A, B, C and a message for B, B is at
                        // index 1, so its replacement goes back to index 1, giving A, B', C.
                        int index = SimpleHistoryDataChannels.IndexOf(simpleHistoryDataChannelInfo);
                        SimpleHistoryDataChannels.Remove(simpleHistoryDataChannelInfo);
                        // Only the first matching channel is replaced, by a new entry built from
                        // the message's channel id, data type and address. The old entry is not
                        // edited.
                        var newSimpleHistoryDataChannelInfo = SimpleHistoryDataChannelInfo.CreateAsChild(message.ChannelId, message.DataType, message.ChannelAddress);
                        SimpleHistoryDataChannels.Insert(index, newSimpleHistoryDataChannelInfo);
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Represents one pie chart channel as a CSLA child object that holds a channel id and a dictionary
 * of texts keyed by int. Instances come from the DataPortal factories, which route to Child_Create
 * for a new channel or Child_Fetch to load from a dto, and Save writes the values back into a dto.
 */
using System.Collections.Generic;
using Csla;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Model;
namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartChannelItemModel: ModelBase<PieChartChannelItemModel>, IPieChartChannelItem
    {
        private static readonly PropertyInfo<int> ChannelIdProperty = RegisterProperty<int>(c => c.ChannelId);
        public int ChannelId {
            get { return GetProperty(ChannelIdProperty); }
            set
            {
                SetProperty(ChannelIdProperty, value);
            }
        }

        private static readonly PropertyInfo<Dictionary<int, string>> ChannelTextProperty = RegisterProperty<Dictionary<int, string>>(c => c.ChannelText);
        public Dictionary<int, string> ChannelText {
            get { return GetProperty(ChannelTextProperty); }
            set
            {
                SetProperty(ChannelTextProperty, value);
            }
        }

        /// <summary>
        /// Explicit interface implementation gives IPieChartChannelItem callers a read-only view of
        /// the same dictionary.
        /// </summary>
        Dictionary<int, string> IPieChartChannelItem.ChannelText
        {
            get { return ChannelText; }
        }

        public static PieChartChannelItemModel CreateAsChild(int channelId)
        {
            // DataPortal.CreateChild calls Child_Create with channelId.
            return DataPortal.CreateChild<PieChartChannelItemModel>(channelId);
        }

        public static PieChartChannelItemModel FetchAsChild(PieChartChannelItemDto pieChartChannelItemDto)
        {
            return DataPortal.FetchChild<PieChartChannelItemModel>(pieChartChannelItemDto);
        }

        /// <summary>
        /// Only the id is set, so ChannelText stays unset for a newly created channel.
        /// </summary>
        private void Child_Create(int channelId)
        {
            using (BypassPropertyChecks)
            {
                ChannelId = channelId;
            }
        }

        private void Child_Fetch(PieChartChannelItemDto pieChartChannelItemDto)
        {
            using (BypassPropertyChecks)
            {
                ChannelId = pieChartChannelItemDto.ChannelId;
                // The dto's dictionary reference is taken as is, so later edits to it are seen
                // through both objects.
                ChannelText = pieChartChannelItemDto.ChannelText;
            }
        }

        public void Save(PieChartChannelItemDto dto)
        {
            if (dto == null)
            {
                dto = new PieChartChannelItemDto();
            }

            // Writes into the dto the caller passed in, sharing the ChannelText dictionary
            // reference with it.
            dto.ChannelId = ChannelId;
            dto.ChannelText = ChannelText;
        }
    }
}

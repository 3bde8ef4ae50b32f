/*
 * Groups the channel items that belong to one data source, keyed by an integer DataSourceId that
 * TrendChartChannelModel matches against its DataSourceSeqId. Load and Save map the group and each
 * of its items to and from transfer objects. Each item is delegated to TrendChartChannelItemModel,
 * so its own version upgrades run per item.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    [Serializable]
    public class TrendChartDataSourceChannelModel : ModelBaseModel, ITrendChartDataSourceChannelModel
    {
        #region ITrendChartDataSourceChannelModel

        /// <summary>
        /// Returns the concrete list typed as the interface's item sequence; a null list yields
        /// null.
        /// </summary>
        IEnumerable<ITrendChartChannelItemModel> ITrendChartDataSourceChannelModel.ChannelItemInfoCollection
        {
            get { return ChannelItemInfoCollection; }
        }

        #endregion

        public int DataSourceId { get; set; }

        public List<TrendChartChannelItemModel> ChannelItemInfoCollection { get; set; }

        [NotNull]
        public static TrendChartDataSourceChannelModel Load(
            [NotNull] TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            if (trendChartDataSourceChannelInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartDataSourceChannelInfoDto));
            }
            var model = new TrendChartDataSourceChannelModel();
            model.LoadCore(trendChartDataSourceChannelInfoDto);
            return model;
        }

        private void LoadCore(TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            DataSourceId = trendChartDataSourceChannelInfoDto.DataSourceId;
            // A missing item collection leaves the property null rather than an empty list.
            if (trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection != null)
            {
                ChannelItemInfoCollection =
                    trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection.Select(TrendChartChannelItemModel.Load)
                        .ToList();
            }
        }

        /// <summary>
        /// Unlike the item and channel models, Save stamps no version here. Each item is saved into
        /// a fresh DTO and the DTO's list is replaced, so items removed from the model disappear
        /// from it; a null model list leaves the DTO's list untouched.
        /// </summary>
        public void Save(TrendChartDataSourceChannelInfoDto trendChartDataSourceChannelInfoDto)
        {
            if (trendChartDataSourceChannelInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartDataSourceChannelInfoDto));
            }
            trendChartDataSourceChannelInfoDto.DataSourceId = DataSourceId;
            if (ChannelItemInfoCollection != null)
            {
                trendChartDataSourceChannelInfoDto.ChannelItemInfoCollection =
                    ChannelItemInfoCollection.Select(t =>
                                                     {
                                                         var channelItemInfoDto = new TrendChartChannelItemInfoDto();
                                                         t.Save(channelItemInfoDto);
                                                         return channelItemInfoDto;
                                                     }).ToList();
            }
        }
    }
}

/*
 * Holds a trend chart's data-source channel entries. It is filled from DTOs through the data
 * portal's child fetch, and Save writes it back out to DTOs. AddTrendChartDataSourceItems copies
 * entries from a temporary set into new children. For each channel it looks up the source's sample
 * info by sequence id and takes the channel's data type and comment from the serial or the
 * non-serial channel list, depending on the sample's addressing mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using FenviDor.HMI;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Hmi;
using Torvoto.Annotations;

namespace FenviDor.Components.Parts.TrendChartPart
{
    [Serializable]
    public class TrendChartDataSourceChannelInfoCollection : XmlModelList<TrendChartDataSourceChannelInfoCollection, TrendChartDataSourceChannelInfo>
    {
        #region 构造 & 初始化 & 加载

        /// <summary>
        /// Being private, this constructor means instances come from CreateAsChild or FetchAsChild,
        /// which go through the data portal.
        /// </summary>
        private TrendChartDataSourceChannelInfoCollection()
        {

        }

        public static TrendChartDataSourceChannelInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TrendChartDataSourceChannelInfoCollection>();
        }

        public static TrendChartDataSourceChannelInfoCollection FetchAsChild(IEnumerable<TrendChartDataSourceChannelInfoDto> trendChartDataSourceChannelInfoDtoList)
        {
            return DataPortal.FetchChild<TrendChartDataSourceChannelInfoCollection>(trendChartDataSourceChannelInfoDtoList);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(IEnumerable<TrendChartDataSourceChannelInfoDto> trendChartDataSourceChannelInfoDtoList)
        {
            if (trendChartDataSourceChannelInfoDtoList == null)
            {
                throw new ArgumentNullException("trendChartDataSourceChannelInfoDtoList");
            }

            foreach (var trendChartDataSourceChannelInfoDto in trendChartDataSourceChannelInfoDtoList)
            {
                Add(TrendChartDataSourceChannelInfo.FetchAsChild(trendChartDataSourceChannelInfoDto));   
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// This appends to the caller's collection without clearing it, adding one new DTO per
        /// child in list order.
        /// </summary>
        public void Save(ICollection<TrendChartDataSourceChannelInfoDto> trendChartDataSourceChannelInfoDtoList)
        {
            if (trendChartDataSourceChannelInfoDtoList == null)
            {
                throw new ArgumentNullException("trendChartDataSourceChannelInfoDtoList");
            }

            foreach (var trendChartDataSourceChannelInfo in this)
            {
                var dto = new TrendChartDataSourceChannelInfoDto();
                trendChartDataSourceChannelInfo.Save(dto);
                trendChartDataSourceChannelInfoDtoList.Add(dto);
            }
        }

        /// <summary>
        /// 添加趋势表数据源
        /// </summary>
        public void AddTrendChartDataSourceItems(DataSampleInfoCollection dataSampleInfos, IEnumerable<TrendChartDataSourceChannelInfo> tempChannelInfos)
        {
            foreach (var tempChannelInfo in tempChannelInfos)
            {
                // The entry is added before any channel is checked, so it stays in the list even
                // when every one of its channels is skipped.
                var item = AddNew();
                item.DataSourceId = tempChannelInfo.DataSourceId;
                foreach (TrendChartChannelItemInfo channelInfo in tempChannelInfo.ChannelItemInfoCollection)
                {
                    // First throws InvalidOperationException when no sample has a SeqId equal to
                    // the entry's DataSourceId.
                    DataSampleInfo sampleInfo = dataSampleInfos.First(t => t.SeqId == tempChannelInfo.DataSourceId);
                    var isSerial = sampleInfo.PropertyInfo.UseSerialAddress;
                    var channnels = sampleInfo.ChannelConfigInfo.ChannelInfos;
                    var channelNotUses = sampleInfo.NonSerialInfo.ChannelInfos;
                    // Channel ids are treated as 1-based counts. With 4 channels, id 5 is skipped,
                    // while id 4 passes and, on the non-serial path, reads index 3.
                    if (isSerial && channnels.Count < channelInfo.Id)
                    {
                        continue;
                    }
                    if (!isSerial && channelNotUses.Count < channelInfo.Id)
                    {
                        continue;
                    }

                    var newItem = item.ChannelItemInfoCollection.AddNew();
                    newItem.Id = channelInfo.Id;
                    newItem.IsUse = channelInfo.IsUse;
                    newItem.Address = channelInfo.Address;
                    // Serial addressing finds the channel by matching ChannelId, while non-serial
                    // addressing indexes the list by position.
                    DataType dataType = isSerial
                        ? channnels.First(t => t.ChannelId == channelInfo.Id).ChannelType
                        : channelNotUses[channelInfo.Id - 1].ChannelType;
                    // The item stores the type's name, while the minimum and maximum variables
                    // below keep the DataType value itself.
                    newItem.DataType = DataTypeCollection.GetDataTypeName(dataType);
                    newItem.Note = isSerial ? channnels.First(t => t.ChannelId == channelInfo.Id).Comment 
                        : channelNotUses[channelInfo.Id - 1].Comment;
                    newItem.WordCount = channelInfo.WordCount;
                    // DataType is set on both variables while DataTypeIsEnabled is true, and the
                    // flag is cleared afterwards. Both therefore end up with the channel's type
                    // and the flag off.
                    newItem.Minimun.Variable.DataTypeIsEnabled = true;
                    newItem.Maximun.Variable.DataTypeIsEnabled = true;
                    newItem.Minimun.Variable.DataType = dataType;
                    newItem.Maximun.Variable.DataType = dataType;
                    newItem.Minimun.Variable.DataTypeIsEnabled = false;
                    newItem.Maximun.Variable.DataTypeIsEnabled = false;
                }
            }
        } 

        #endregion
    }
}

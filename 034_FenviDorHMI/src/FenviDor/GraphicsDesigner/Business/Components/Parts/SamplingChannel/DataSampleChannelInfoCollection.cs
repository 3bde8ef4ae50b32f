/*
 * Keeps the ordered list of channels belonging to one data sample. After every collection change
 * it renumbers each channel's ChannelId to its 1-based position. When a reversible transaction is
 * open, it also publishes a collection-changed message for the owning DataSampleInfo. Fetching
 * adds one channel per DTO, and Save appends one new DTO per channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.HMI;

namespace FenviDor.GraphicsDesigner.Business.Components.Parts.SamplingChannel
{
    [Serializable]
    public class DataSampleChannelInfoCollection : XmlModelList<DataSampleChannelInfoCollection, DataSampleChannelInfo>
    {
        private DataSampleChannelInfoCollection()
        {
        }

        /// <summary>
        /// 创建数据采样中的通道集合
        /// </summary>
        /// <returns> 数据采样中的通道集合 </returns>
        public static DataSampleChannelInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<DataSampleChannelInfoCollection>();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Renumbering runs on every change. For example, removing the second of three channels
            // leaves the other two with ids 1 and 2.
            RefreshChannelId();

            // A change made with no current transaction, or after it has finished, is renumbered
            // but not announced.
            if (Reversible.Transaction.Current == null || Reversible.Transaction.Current.IsFinished) return;

            // The message needs the owning sample's Id, so a collection not attached under a
            // DataSampleInfo sends nothing.
            var dataSampleInfo = (Parent as DataSampleChannelSettingInfo)?.Parent as DataSampleInfo;
            if (dataSampleInfo == null) return;

            EventAggregator.Publish(new DataSampleChannelCollectionChangedMessage
            {
                DataSampleId = dataSampleInfo.Id
            });
        }

        private void RefreshChannelId()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ChannelId = i + 1;
            }
        }

        /// <summary>
        /// 根据DTO加载数据
        /// </summary>
        /// <param name="dataSampleChannelInfoDtoList"> 需要加载的DTO </param>
        /// <returns> 传入的类型 </returns>
        public static DataSampleChannelInfoCollection FetchAsChild(
            IEnumerable<DataSampleChannelInfoDto> dataSampleChannelInfoDtoList)
        {
            return DataPortal.FetchChild<DataSampleChannelInfoCollection>(dataSampleChannelInfoDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<DataSampleChannelInfoDto> dataSampleChannelInfoDtoList)
        {
            if (dataSampleChannelInfoDtoList == null)
                throw new ArgumentNullException("dataSampleChannelInfoDtoList");

            // Channels are added in DTO order, which sets their position and therefore their
            // renumbered ids.
            foreach (var dataSampleChannelInfoDto in dataSampleChannelInfoDtoList)
            {
                Add(DataSampleChannelInfo.FetchAsChild(dataSampleChannelInfoDto));
            }
        }

        /// <summary>
        /// 保存传入的DTO
        /// </summary>
        /// <param name="dataSampleChannelInfoDtoList"> 需要保存的DTO </param>
        public void Save(ICollection<DataSampleChannelInfoDto> dataSampleChannelInfoDtoList)
        {
            if (dataSampleChannelInfoDtoList == null)
                throw new ArgumentNullException("dataSampleChannelInfoDtoList");

            foreach (var dataSampleChannelInfo in this)
            {
                var dataSampleChannelInfoDto = new DataSampleChannelInfoDto();
                dataSampleChannelInfo.Save(dataSampleChannelInfoDto);
                // Entries already in the list are kept, so saving twice into the same list gives
                // each channel twice.
                dataSampleChannelInfoDtoList.Add(dataSampleChannelInfoDto);
            }
        }
    }
}

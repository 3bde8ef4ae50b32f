using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using Csla;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    ///     数据采样非串口通道信息模型
    /// </summary>
    [Serializable]
    public class DataSampleChannelNonSerialModel : ModelBaseModel, IDataSampleChannelNonSerialModel
    {
        /// <summary>
        /// Gets or sets the each pipe number.
        /// </summary>
        public int EachPipeNum { get; set; }

        /// <summary>
        /// 通道信息项模型集合
        /// </summary>
        /// <value>
        /// The channel information.
        /// </value>
        public List<DataSampleChannelNonSerialItemModel> ChannelInfos { get; set; }

        /// <summary>
        /// Gets the type of the address.
        /// </summary>
        /// <value>
        /// The type of the address.
        /// </value>
        public AddressType AddressType { get; set; }

        /// <summary>
        /// Gets the channel infos.
        /// </summary>
        /// <value>
        /// The channel infos.
        /// </value>
        IEnumerable<IDataSampleChannelNonSerialItemModel> IDataSampleChannelNonSerialModel.ChannelInfos
            => ChannelInfos;

        /// <summary>
        /// Loads the specified dto.
        /// 数据采样非串口通道信息模型
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <returns>
        /// selecteritem
        /// </returns>
        /// <exception cref="ArgumentNullException">dto</exception>
        [NotNull]
        public static DataSampleChannelNonSerialModel Load(DataSampleChannelNonSerialInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            DataSampleChannelNonSerialModel selecteritem = new DataSampleChannelNonSerialModel();
            selecteritem.LoadCore(dto);
            return selecteritem;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="dto">The dto.</param>
        private void LoadCore(DataSampleChannelNonSerialInfoDto dto)
        {
            // Data saved before version 1 is treated as having a Serial address type.
            if (dto.Version < 1)
            {
                // This changes the incoming DTO in place, before the type is converted below.
                dto.AddressType = AddressTypeDto.Word;
            }

            EachPipeNum = dto.EachPipeNum;
            // When the DTO has no channel list, ChannelInfos stays null. Consumers that enumerate
            // it, such as the checker and the address provider, would then fail.
            if (dto.ChannelInfos != null)
            {
                // 选择操作
                ChannelInfos = dto.ChannelInfos.Select(DataSampleChannelNonSerialItemModel.Load).ToList();
            }

            AddressType = dto.AddressType.FromDto();
        }

        /// <summary>
        /// Saves the specified dto.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <exception cref="ArgumentNullException">dto</exception>
        public void Save(DataSampleChannelNonSerialInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            dto.EachPipeNum = EachPipeNum;
            // A null ChannelInfos leaves the DTO's existing list untouched rather than clearing
            // it.
            if (ChannelInfos != null)
            {
                // 选择操作
                dto.ChannelInfos = ChannelInfos.Select(t =>
                {
                    // A fresh item DTO is created for each channel, so stale items from an earlier
                    // save are never reused.
                    var item = new DataSampleChannelNonSerialItemDto();
                    t.Save(item);
                    return item;
                }).ToList();
            }

            dto.AddressType = AddressType.ToDto();
            dto.Version = 1;
        }
    }
}

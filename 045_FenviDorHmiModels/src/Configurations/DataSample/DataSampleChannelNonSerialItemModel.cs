using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using Csla;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    /// <summary>
    /// 数据采样非串口通道信息项模型
    /// </summary>
    [Serializable]
    public class DataSampleChannelNonSerialItemModel : ModelBaseModel, IDataSampleChannelNonSerialItemModel
    {
        /// <summary>
        /// 地址
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public AddressModel Address { get; set; }

        /// <summary>
        /// Gets or sets the new address.
        /// </summary>
        /// <value>
        /// The new address.
        /// </value>
        public AddressData NewAddress { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public DataType ChannelType { get; set; }

        /// <summary>
        /// 字数
        /// </summary>
        public int WordCount { get; set; }

        /// <summary>
        /// 占用字数
        /// </summary>
        /// <value>
        /// The occupied word count.
        /// </value>
        public int OccupiedWordCount { get; set; }

        /// <summary>
        /// 注解
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        IWritableAddress IDataSampleChannelNonSerialItemModel.Address => Address;

        /// <summary>
        /// 数据采样非串口通道信息项模型
        /// </summary>
        /// <param name="itemInfoDto">The item information dto.</param>
        /// <returns>
        /// selecteditem
        /// </returns>
        /// <exception cref="ArgumentNullException">itemInfoDto</exception>
        [NotNull]
        public static DataSampleChannelNonSerialItemModel Load(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            if (itemInfoDto == null)
            {
                throw new ArgumentNullException("itemInfoDto");
            }

            DataSampleChannelNonSerialItemModel selecteditem = new DataSampleChannelNonSerialItemModel();
            selecteditem.LoadCore(itemInfoDto);
            return selecteditem;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="itemInfoDto">The item information dto.</param>
        private void LoadCore(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            // Data saved before version 1 stored a serial address's word count only as
            // OccupiedWordCount, so that count is copied onto the address before it is loaded.
            if (itemInfoDto.Version < 1)
            {
                if (itemInfoDto.Address.AddressType == AddressTypeDto.Word)
                {
                    // The DTO passed in is changed by this step, so the caller's object keeps the
                    // upgraded value.
                    itemInfoDto.Address.WordCount = itemInfoDto.OccupiedWordCount;
                }
            }

            // A null Address in the DTO is not checked here, so it would fail in this step or in
            // ToNewAddress.
            Address = AddressModel.Load(itemInfoDto.Address);
            // NewAddress is built from the same DTO, after the legacy word count has been patched
            // in.
            NewAddress = new AddressData(itemInfoDto.Address.ToNewAddress());

            ChannelType = itemInfoDto.ChannelType.FromDto();
            WordCount = itemInfoDto.WordCount;

            OccupiedWordCount = itemInfoDto.OccupiedWordCount;
            Comment = itemInfoDto.Comment;
        }

        /// <summary>
        /// 数据采样非串口通道信息项模型
        /// </summary>
        /// <param name="itemInfoDto">The item information dto.</param>
        /// <exception cref="ArgumentNullException">itemInfoDto</exception>
        public void Save(DataSampleChannelNonSerialItemDto itemInfoDto)
        {
            if (itemInfoDto == null)
            {
                throw new ArgumentNullException("itemInfoDto");
            }

            // When Address is null, the DTO's existing address is left unchanged rather than
            // cleared.
            if (Address != null)
            {
                // An existing address DTO is reused, so its fields are overwritten in place
                // instead of being replaced.
                if (itemInfoDto.Address == null)
                {
                    itemInfoDto.Address = new AddressInfoDto();
                }
                Address.Save(itemInfoDto.Address);
            }

            itemInfoDto.ChannelType = ChannelType.ToDto();
            itemInfoDto.WordCount = WordCount;

            itemInfoDto.OccupiedWordCount = OccupiedWordCount;
            itemInfoDto.Comment = Comment;
            // The version is always written as 1, so the legacy word-count fix in LoadCore never
            // runs again on this data.
            itemInfoDto.Version = 1;
        }
    }
}

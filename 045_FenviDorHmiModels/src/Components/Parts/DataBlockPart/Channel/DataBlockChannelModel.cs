/*
 * Holds a data block channel's settings, an auto-address flag and a list of channel items, and
 * copies them to and from DataBlockChannelInfoDto. Load builds a new model from a DTO, converting
 * each item DTO with DataBlockChannelItemModel.Load. Save writes back into an existing DTO,
 * creating a fresh item DTO for each item. Through IDataBlockChannelModel the item list is exposed
 * as a sequence that the address providers, checker and location manager read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel
{
    [Serializable]
    public class DataBlockChannelModel : ModelBaseModel, IDataBlockChannelModel
    {
        // 是否自动地址
        public bool IsAutoAddress { get; set; }

        // 地址
        public List<DataBlockChannelItemModel> ChannelItemInfoCollection { get; set; }

        #region IDataBlockModel接口实现

        IEnumerable<IDataBlockChannelItemModel> IDataBlockChannelModel.ChannelItemInfoCollection
        {
            // Returns the same list instance, not a copy, so later changes to the list are seen
            // through the interface. It is null whenever ChannelItemInfoCollection is null.
            get { return ChannelItemInfoCollection; }
        }

        #endregion


        /// <summary>
        /// 加载数据
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="dataBlockChannelInfoDto"/> is Null.</exception>
        [NotNull]
        public static DataBlockChannelModel Load(DataBlockChannelInfoDto dataBlockChannelInfoDto)
        {
            if (dataBlockChannelInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockChannelInfoDto");
            }

            var dataBlockChannelModel = new DataBlockChannelModel();
            dataBlockChannelModel.LoadCore(dataBlockChannelInfoDto);
            return dataBlockChannelModel;
        }

        private void LoadCore(DataBlockChannelInfoDto dataBlockChannelInfoDto)
        {
            IsAutoAddress = dataBlockChannelInfoDto.IsAutoAddress;
            if (dataBlockChannelInfoDto.ChannelItemInfoCollection != null)
            {
                ChannelItemInfoCollection = (from i in dataBlockChannelInfoDto.ChannelItemInfoCollection
                                             select DataBlockChannelItemModel.Load(i)).ToList();
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="dataBlockChannelInfoDto"/> is Null.</exception>
        public void Save(DataBlockChannelInfoDto dataBlockChannelInfoDto)
        {
            if (dataBlockChannelInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockChannelInfoDto");
            }

            dataBlockChannelInfoDto.IsAutoAddress = IsAutoAddress;
            // When the model has no item list, the DTO's collection is not touched, so a DTO
            // loaded with a null collection saves back unchanged. Otherwise the DTO's list is
            // replaced outright; three items give a new list of three fresh DTOs.
            if (ChannelItemInfoCollection != null)
            {
                dataBlockChannelInfoDto.ChannelItemInfoCollection = (from t in ChannelItemInfoCollection
                                                                     select new Func<DataBlockChannelItemInfoDto>(() =>
                                                                                                               { 
                                                                                                                // The immediately invoked lambda lets the query
                                                                                                                // create an empty DTO, have the item fill it through
                                                                                                                // Save, and yield it.
                                                                                                                var d = new DataBlockChannelItemInfoDto(); 
                                                                                                                t.Save(d); 
                                                                                                                return d; 
                                                                                                               })()).ToList();
            }
        }
    }
}

/*
 * Holds a per-pipe column count and the list of channel models for one sampling configuration, and
 * converts both to and from their DTO. Load rejects a null DTO and delegates to LoadCore, which
 * copies EachPipeNum and turns each channel DTO into a model through DataSampleChannelModel.Load.
 * Save builds a new channel DTO for each model and lets that model fill it. The interface member
 * exposes the same list typed as IEnumerable of IDataSampleChannelModel.
 */
namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torvoto.Annotations;
    using FenviDor.HMI;
    using FenviDor.Hmi.Configurations.DataSample;

    /// <summary>
    /// 数据采样通道配置编辑模型。
    /// </summary>
    [Serializable]
    public class DataSampleChannelSettingModel : ModelBaseModel, IDataSampleChannelSettingModel
    {
        # region 属性

        /// <summary>
        /// 获取或设置每管道列数。
        /// </summary>
        public Int32 EachPipeNum { get; set; }

        /// <summary>
        /// 获取或设置数据采样通道列表。
        /// </summary>
        public List<DataSampleChannelModel> ChannelInfos { get; set; }

        /// <summary>
        /// 获取只读的数据采样通道列表。
        /// </summary>
        IEnumerable<IDataSampleChannelModel> IDataSampleChannelSettingModel.ChannelInfos
        {
            get
            {
                // This returns the same list object, not a copy. It is null whenever ChannelInfos
                // is null, for example after loading a DTO that had no channels.
                return this.ChannelInfos;
            }
        }

        # endregion

        # region 公共静态方法

        /// <summary>
        /// 加载数据采样通道配置。
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">数据对象。</param>
        /// <returns>数据采样通道配置。</returns>
        [NotNull]
        public static DataSampleChannelSettingModel Load(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            if (dataSampleChannelSettingInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleChannelSettingInfoDto");
            }

            DataSampleChannelSettingModel ret = new DataSampleChannelSettingModel();
            ret.LoadCore(dataSampleChannelSettingInfoDto);
            return ret;
        }

        /// <summary>
        /// 核心加载方法。
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">数据采样通道配置数据传输对象。</param>
        private void LoadCore(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            EachPipeNum = dataSampleChannelSettingInfoDto.EachPipeNum;

            // A null channel list leaves ChannelInfos null rather than empty. A null entry inside
            // the list makes DataSampleChannelModel.Load throw ArgumentNullException.
            if (dataSampleChannelSettingInfoDto.ChannelInfos != null)
            {
                this.ChannelInfos = dataSampleChannelSettingInfoDto.ChannelInfos.Select(DataSampleChannelModel.Load).ToList();
            }
        }

        # endregion

        # region 公共非静态方法

        /// <summary>
        /// 保存数据采样通道配置。
        /// </summary>
        /// <param name="dataSampleChannelSettingInfoDto">数据传输对象。</param>
        public void Save(DataSampleChannelSettingInfoDto dataSampleChannelSettingInfoDto)
        {
            if (dataSampleChannelSettingInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleChannelSettingInfoDto");
            }

            dataSampleChannelSettingInfoDto.EachPipeNum = EachPipeNum;

            // When the model has no list, the DTO's existing ChannelInfos is left as it is.
            // Otherwise it is replaced by a new list, so three channel models give three fresh
            // DTOs in the same order.
            if (this.ChannelInfos != null)
            {
                dataSampleChannelSettingInfoDto.ChannelInfos = this.ChannelInfos.Select(
                    t =>
                    {
                        DataSampleChannelInfoDto infoDto = new DataSampleChannelInfoDto();
                        t.Save(infoDto);
                        return infoDto;
                    }).ToList();
            }
        }

        # endregion
    }
}

/*
 * Maps one sampling channel between its DTO and an editable, serializable model. Load rejects a
 * null DTO and builds a new model through LoadCore, which copies each field and converts the
 * channel type with FromDto. Save does the reverse: it writes into a DTO the caller supplies and
 * converts the type back with ToDto. EachPipeNum has a private setter, so only loading changes it,
 * and Save writes the same value back.
 */
using System;
using Torvoto.Annotations;
using FenviDor.HMI;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    using FenviDor.Hmi.Configurations.DataSample;

    /// <summary>
    /// 数据采样通道编辑模型。
    /// </summary>
    [Serializable]
    public class DataSampleChannelModel : ModelBaseModel, IDataSampleChannelModel
    {
        # region 属性

        /// <summary>
        /// 获取或设置通道ID。
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// 获取或设置地址。
        /// </summary>
        public String Address { get; set; }

        /// <summary>
        /// 获取或设置通道类型。
        /// </summary>
        public DataType ChannelType { get; set; }

        /// <summary>
        /// 获取每个管道采样列数。
        /// </summary>
        public Int32 EachPipeNum { get; private set; }

        /// <summary>
        /// 获取或设置字数。
        /// </summary>
        public Int32 WordCount { get; set; }

        /// <summary>
        /// 获取或设置占用字数。
        /// </summary>
        public Int32 OccupiedWordCount { get; set; }

        /// <summary>
        /// 获取或设置注释。
        /// </summary>
        public String Comment { get; set; }

        /// <summary>
        /// 获取或设置主地址。
        /// </summary>
        public UInt32 MainAddress { get; set; }

        # endregion

        # region 公共静态方法

        /// <summary>
        /// 加载数据采样通道编辑模型。
        /// </summary>
        /// <param name="dataSampleChannelInfoDto">数据采样通道数据传输对象。</param>
        /// <returns>数据采样通道编辑模型。</returns>
        [NotNull]
        public static DataSampleChannelModel Load(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            if (dataSampleChannelInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleChannelInfoDto");
            }

            // LoadCore is private and is called only from here, so it always fills a newly
            // constructed model and never one that is already being edited.
            DataSampleChannelModel ret = new DataSampleChannelModel();
            ret.LoadCore(dataSampleChannelInfoDto);
            return ret;
        }

        /// <summary>
        /// 核心加载方法。
        /// </summary>
        /// <param name="dataSampleChannelInfoDto">数据采样通道数据传输对象。</param>
        private void LoadCore(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            ChannelId = dataSampleChannelInfoDto.ChannelId;
            Address = dataSampleChannelInfoDto.Address;
            // The DTO value goes through FromDto instead of being assigned directly, and Save
            // pairs it with ToDto. When a channel type is added, both conversions must be extended
            // together.
            ChannelType = dataSampleChannelInfoDto.ChannelType.FromDto();
            WordCount = dataSampleChannelInfoDto.WordCount;
            OccupiedWordCount = dataSampleChannelInfoDto.OccupiedWordCount;
            Comment = dataSampleChannelInfoDto.Comment;
            // This is the only place EachPipeNum is set, because its setter is private.
            EachPipeNum = dataSampleChannelInfoDto.EachPipeNum;
        }

        # endregion

        # region 公共非静态方法

        /// <summary>
        /// 保存数据采样通道编辑模型。
        /// </summary>
        /// <param name="dataSampleChannelInfoDto">数据采样通道数据传输对象。</param>
        public void Save(DataSampleChannelInfoDto dataSampleChannelInfoDto)
        {
            if (dataSampleChannelInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleChannelInfoDto");
            }

            // Save fills the DTO it is given in place instead of creating one. The caller owns
            // that DTO, and any DTO member not assigned below keeps its earlier value.
            dataSampleChannelInfoDto.ChannelId = ChannelId;
            dataSampleChannelInfoDto.Address = Address;
            dataSampleChannelInfoDto.ChannelType = ChannelType.ToDto();
            dataSampleChannelInfoDto.WordCount = WordCount;
            dataSampleChannelInfoDto.OccupiedWordCount = OccupiedWordCount;
            dataSampleChannelInfoDto.Comment = Comment;
            dataSampleChannelInfoDto.EachPipeNum = EachPipeNum;
        }

        # endregion
    }
}

/*
 * One data sample entry: an id plus three optional parts (channel settings, non-serial channel
 * info and sampling properties), each handled by its own model. Load upgrades an old DTO before
 * reading it, then loads each part only when the DTO carries it, so a missing part stays null in
 * the model. Save produces a new DTO stamped with version 1 and fills only the parts that are set,
 * letting each part model write into its own part DTO.
 */
namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.HMI;
    using FenviDor.Hmi.Configurations.DataSample;

    /// <summary>
    /// 数据采样编辑模型。
    /// </summary>
    [Serializable]
    public class DataSampleModel : ModelBaseModel, IDataSampleModel
    {
        # region 属性

        /// <summary>
        /// 获取或设置编号。
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 获取或设置数据采样通道配置。
        /// </summary>
        /// <value>数据采样通道配置。</value>
        public DataSampleChannelSettingModel ChannelConfigInfo { get; set; }

        /// <summary>
        /// 获取或设置非序列地址。
        /// </summary>
        public DataSampleChannelNonSerialModel NonSerialInfo { get; set; }

        /// <summary>
        /// 获取或设置数据采样属性。
        /// </summary>
        /// <value>数据采样属性。</value>
        public DataSamplePropertyModel PropertyInfo { get; set; }

        /// <summary>
        /// 获取数据采样通道配置。
        /// </summary>
        /// <value>数据采样通道配置。</value>
        IDataSampleChannelSettingModel IDataSampleModel.ChannelConfigInfo
        {
            get
            {
                return this.ChannelConfigInfo;
            }
        }

        /// <summary>
        /// 获取数据采样属性。
        /// </summary>
        /// <value>数据采样属性。</value>
        IDataSamplePropertyModel IDataSampleModel.PropertyInfo
        {
            get
            {
                return this.PropertyInfo;
            }
        }

        /// <summary>
        /// 获取非序列模型。
        /// </summary>
        IDataSampleChannelNonSerialModel IDataSampleModel.NonSerialInfo
        {
            get
            {
                return this.NonSerialInfo;
            }
        }

        # endregion

        # region 公共静态方法

        /// <summary>
        /// 加载数据采样编辑模型。
        /// </summary>
        /// <param name="dataSampleInfoDto">数据采样数据传输对象。</param>
        /// <returns>数据采样编辑模型。</returns>
        [NotNull]
        public static DataSampleModel Load(DataSampleInfoDto dataSampleInfoDto)
        {
            if (dataSampleInfoDto == null)
            {
                throw new ArgumentNullException("dataSampleInfoDto");
            }

            DataSampleModel ret = new DataSampleModel();
            ret.LoadCore(dataSampleInfoDto);
            return ret;
        }

        /// <summary>
        /// 核心加载方法。
        /// </summary>
        /// <param name="dataSampleInfoDto">数据采样编辑数据传输对象。</param>
        private void LoadCore(DataSampleInfoDto dataSampleInfoDto)
        {
            // A DTO below version 1 gets a default non-serial part with EachPipeNum 1 and an empty
            // item list, so the NonSerialInfo check further down then loads a model for it. The
            // default is written into the caller's DTO and replaces any NonSerialInfo a version 0
            // DTO already held.
            if (dataSampleInfoDto.Version < 1)
            {
                dataSampleInfoDto.NonSerialInfo = new DataSampleChannelNonSerialInfoDto
                    {
                        EachPipeNum = 1 ,
                        ChannelInfos = new System.Collections.Generic.List<DataSampleChannelNonSerialItemDto>()
                    };
            }

            Id = dataSampleInfoDto.Id;

            // Each part is loaded only when present. A null part leaves the matching property
            // null, and the matching part in a later Save is skipped.
            if (dataSampleInfoDto.ChannelConfigInfo != null)
            {
                ChannelConfigInfo = DataSampleChannelSettingModel.Load(dataSampleInfoDto.ChannelConfigInfo);
            }

            if (dataSampleInfoDto.PropertyInfo != null)
            {
                PropertyInfo = DataSamplePropertyModel.Load(dataSampleInfoDto.PropertyInfo);
            }

            if (dataSampleInfoDto.NonSerialInfo != null)
            {
                NonSerialInfo = DataSampleChannelNonSerialModel.Load(dataSampleInfoDto.NonSerialInfo);
            }
        }

        # endregion

        # region 公共非静态方法

        /// <summary>
        /// 保存数据采样编辑模型。
        /// </summary>
        /// <returns>数据采样编辑数据传输对象。</returns>
        [NotNull]
        public DataSampleInfoDto Save()
        {
            // Writing Version 1 means LoadCore skips its upgrade step when this DTO is read back,
            // so the saved NonSerialInfo, or its absence, is kept as it is.
            DataSampleInfoDto ret = new DataSampleInfoDto()
                {
                    Id = Id,
                    Version = 1
                };

            if (this.ChannelConfigInfo != null)
            {
                // The part DTO is created only if the new DTO lacks one; the part model then fills
                // it in place through its own Save.
                if (ret.ChannelConfigInfo == null)
                {
                    ret.ChannelConfigInfo = new DataSampleChannelSettingInfoDto();
                }

                this.ChannelConfigInfo.Save(ret.ChannelConfigInfo);
            }

            if (this.PropertyInfo != null)
            {
                if (ret.PropertyInfo == null)
                {
                    ret.PropertyInfo = new DataSamplePropertyInfoDto();
                }

                this.PropertyInfo.Save(ret.PropertyInfo);
            }

            // With NonSerialInfo null the field stays unset, and because the version is 1, reading
            // it back gives a model whose NonSerialInfo is null rather than the version 0 default.
            if (this.NonSerialInfo != null)
            {
                if (ret.NonSerialInfo == null)
                {
                    ret.NonSerialInfo = new DataSampleChannelNonSerialInfoDto();
                }

                this.NonSerialInfo.Save(ret.NonSerialInfo);
            }

            return ret;
        }

        # endregion
    }
}

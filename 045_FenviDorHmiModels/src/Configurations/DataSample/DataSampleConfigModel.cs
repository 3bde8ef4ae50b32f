/*
 * Top-level data sampling configuration, kept in a single file whose fixed relative path
 * RelativeFileName returns. Loading reads the file with DataContractSerializerHelper.LoadDto into
 * a DataSampleConfigInfoDto and then builds one DataSampleModel per entry. Saving goes the other
 * way: the parameterless Save builds a new DTO, and Save(String) writes it through SaveDto. Each
 * DataSampleModel converts its own parts, so this class only walks the list.
 */
namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torvoto.Annotations;
    using Torvoto;
    using FenviDor.HMI;
    using FenviDor.Hmi.Configurations.DataSample;
    using FenviDor.Utility;

    /// <summary>
    /// 数据采样配置编辑模型。
    /// </summary>
    [Serializable]
    public class DataSampleConfigModel : ModelBaseModel, IDataSampleConfigModel
    {
        # region 属性

        /// <summary>
        /// 获取数据采样配置编辑模型的相对文件名。
        /// </summary>
        public String RelativeFileName
        {
            get
            {
                // A constant relative path with backslash separators. Load and Save in this class
                // take the full file name from the caller and do not read this property.
                return @"HMI\System\DataSampleConfigInfo.cfg";
            }
        }

        /// <summary>
        /// 获取或设置数据采样编辑模型列表。
        /// </summary>
        public List<DataSampleModel> DataSampleInfos { get; set; }

        /// <summary>
        /// 获取只读的数据采样编辑模型列表。
        /// </summary>
        IEnumerable<IDataSampleModel> IDataSampleConfigModel.DataSampleInfos
        {
            get
            {
                return this.DataSampleInfos;
            }
        }

        # endregion

        # region 公共静态方法

        /// <summary>
        /// 加载数据采样配置编辑模型。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        /// <returns>数据采样编辑模型。</returns>
        [NotNull]
        public static DataSampleConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // FileName is cast to a string path. The deserialized DTO then goes
            // through the same path as the DTO overload.
            return Load(DataContractSerializerHelper.LoadDto<DataSampleConfigInfoDto>((String)fileName));
        }

        /// <summary>
        /// 加载数据采样配置编辑模型。
        /// </summary>
        /// <param name="dto">数据传输对象。</param>
        /// <returns>数据采样编辑模型。</returns>
        [NotNull]
        public static DataSampleConfigModel Load(DataSampleConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            DataSampleConfigModel ret = new DataSampleConfigModel();
            ret.LoadCore(dto);
            return ret;
        }

        /// <summary>
        /// 核心加载方法。
        /// </summary>
        /// <param name="dto">数据采样配置数据传输对象。</param>
        private void LoadCore(DataSampleConfigInfoDto dto)
        {
            // A DTO without a list leaves DataSampleInfos null rather than empty. A null item in
            // the list makes DataSampleModel.Load throw.
            if (dto.DataSampleInfos != null)
            {
                this.DataSampleInfos = dto.DataSampleInfos.Select(DataSampleModel.Load).ToList();
            }
        }

        # endregion

        # region 公共非静态方法

        /// <summary>
        /// 保存数据采样配置。
        /// </summary>
        /// <returns>数据采样配置数据传输对象。</returns>
        [NotNull]
        public DataSampleConfigInfoDto Save()
        {
            DataSampleConfigInfoDto ret = new DataSampleConfigInfoDto();

            if (this.DataSampleInfos != null)
            {
                // Each sample builds its own new DTO through DataSampleModel.Save, which stamps it
                // with version 1. A null model list yields a DTO whose DataSampleInfos is not
                // assigned.
                ret.DataSampleInfos = this.DataSampleInfos.Select(t => t.Save()).ToList();
            }

            return ret;
        }

        /// <summary>
        /// 保存数据采样配置。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        public void Save(String fileName)
        {
            // Every call builds a fresh DTO and hands it straight to SaveDto, so no state is kept
            // between saves.
            DataContractSerializerHelper.SaveDto(this.Save(), fileName);
        }

        # endregion
    }
}

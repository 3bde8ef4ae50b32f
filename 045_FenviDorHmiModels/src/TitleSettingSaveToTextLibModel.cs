namespace FenviDor.Hmi.Models
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 标题设定写入文本库 设置 的Model
    /// </summary>
    [Serializable]
    public class TitleSettingSaveToTextLibModel : ModelBaseModel
    {
        /// <summary>
        /// 写入文本库的文本名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Load 标题设定写入文本库 设置 from DTO.
        /// </summary>
        /// <param name="titleSettingSaveToTextLibInfoDto">
        /// 标题设定写入文本库 设置 DTO. 
        /// </param>
        /// <returns>
        /// 标题设定写入文本库 设置 Model
        /// </returns>
        [NotNull]
        public static TitleSettingSaveToTextLibModel Load(
            TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            if (titleSettingSaveToTextLibInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingSaveToTextLibInfoDto");
            }

            var rst = new TitleSettingSaveToTextLibModel();
            rst.LoadCore(titleSettingSaveToTextLibInfoDto);
            return rst;
        }

        /// <summary>
        /// A null or empty name is copied as it is; nothing checks it.
        /// </summary>
        private void LoadCore(TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            this.Name = titleSettingSaveToTextLibInfoDto.Name;
        }

        /// <summary>
        /// 保存 标题设定写入文本库 设置 to DTO.
        /// </summary>
        /// <param name="titleSettingSaveToTextLibInfoDto">
        /// 标题设定写入文本库 设置 DTO. 
        /// </param>
        public void Save(TitleSettingSaveToTextLibInfoDto titleSettingSaveToTextLibInfoDto)
        {
            if (titleSettingSaveToTextLibInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingSaveToTextLibInfoDto");
            }

            // The record passed in is written in place and no version is stamped.
            titleSettingSaveToTextLibInfoDto.Name = this.Name;
        }
    } // class TitleSettingSaveToTextLibModel
} // namespace FenviDor.Hmi.Models

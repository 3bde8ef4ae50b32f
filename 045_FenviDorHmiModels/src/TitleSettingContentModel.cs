/*
 * Holds one title text entry (its language number, label text and optional font) and converts it
 * to and from TitleSettingContentInfoDto. Load rejects a null record, and LoadCore copies the
 * fields, building a FontModel only when the record carries font data. Save writes back into a
 * record supplied by the caller, reusing its font record when present. The explicit interface
 * member exposes the font as IFontModel.
 */
namespace FenviDor.Hmi.Models
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 标题设定 内容 的Model
    /// </summary>
    [Serializable]
    public class TitleSettingContentModel : ModelBaseModel, ITitleSettingContentModel
    {
        /// <summary>
        /// 　当前文字资料 语言表示 　初始值： 1
        /// </summary>
        public int LanguageSN
        {
            get;
            set;
        }

        /// <summary>
        /// 　标题文字 
        /// </summary>
        public string LabelContent
        {
            get;
            set;
        }

        /// <summary>
        /// 　详细设定
        /// </summary>
        public FontModel FontInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 详细设定
        /// </summary>
        IFontModel ITitleSettingContentModel.FontInfo
        {
            // Returns null when the loaded record had no font data.
            get { return this.FontInfo; }
        }

        /// <summary>
        /// Load 标题设定 内容 from DTO.
        /// </summary>
        /// <param name="titleSettingContentInfoDto">
        /// 标题设定 内容 DTO. 
        /// </param>
        /// <returns>
        /// 标题设定 内容 Model
        /// </returns>
        [NotNull]
        public static TitleSettingContentModel Load(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            // Checked here, so LoadCore reads the record without its own null test.
            if (titleSettingContentInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingContentInfoDto");
            }

            var rst = new TitleSettingContentModel();
            rst.LoadCore(titleSettingContentInfoDto);
            return rst;
        }

        private void LoadCore(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            this.LanguageSN = titleSettingContentInfoDto.LanguageSN;

            this.LabelContent = titleSettingContentInfoDto.LabelContent;

            // Without font data the model's FontInfo stays null instead of holding a default font.
            if (titleSettingContentInfoDto.FontInfo != null)
            {
                this.FontInfo = FontModel.Load(titleSettingContentInfoDto.FontInfo);
            }
        }

        /// <summary>
        /// 保存 标题设定 内容 to DTO.
        /// </summary>
        /// <param name="titleSettingContentInfoDto">
        /// 标题设定 内容 DTO. 
        /// </param>
        public void Save(TitleSettingContentInfoDto titleSettingContentInfoDto)
        {
            if (titleSettingContentInfoDto == null)
            {
                throw new ArgumentNullException("titleSettingContentInfoDto");
            }

            titleSettingContentInfoDto.LanguageSN = this.LanguageSN;

            titleSettingContentInfoDto.LabelContent = this.LabelContent;

            // A null model font leaves the record's FontInfo as it was. Otherwise the existing
            // FontInfoDto is filled in place, and a new one is made only when the record has none.
            if (this.FontInfo != null)
            {
                if (titleSettingContentInfoDto.FontInfo == null)
                {
                    titleSettingContentInfoDto.FontInfo = new FontInfoDto();
                }

                this.FontInfo.Save(titleSettingContentInfoDto.FontInfo);
            }
        }
    } // class TitleSettingContentModel
} // namespace FenviDor.Hmi.Models

/*
 * Models font templates: FontTemplateConfigModel just holds a list of them, while
 * FontTemplateModel copies ten font settings field by field from and to FontTemplateInfoDto. Load
 * creates a fresh model from a DTO, and Save writes into a DTO the caller already owns. The model
 * keeps the font type in its DTO enum form and exposes it to IFontTemplateModel users as FontType
 * through a cast.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.HMI;
using FenviDor.Hmi.Font;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示字体模板配置模型
    /// </summary>
    [Serializable]
    public class FontTemplateConfigModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 字体模板集合
        /// </summary>
        public List<FontTemplateModel> FontTemplateInfos { get; set; }
        #endregion
    }

    /// <summary>
    /// 字体模板模型
    /// </summary>
    [Serializable]
    public class FontTemplateModel : ModelBaseModel, IFontTemplateModel
    {
        #region 属性

        /// <summary>
        /// 序号
        /// </summary>
        public int SN { get; set; }

        /// <summary>
        /// 获取字体类型
        /// </summary>
        FontType IFontTemplateModel.FontType { get { return (FontType)FontType; } }

        /// <summary>
        /// 显示字体
        /// </summary>
        public string DisplayFontDescription { get; set; }

        /// <summary>
        /// 字体描述
        /// </summary>
        public string FontDescription { get; set; }

        /// <summary>
        /// 字体类型
        /// </summary>
        public FontTypeDto FontType { get; set; }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 字体是否粗体
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// 字体是否斜体
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// 字体是否下划线
        /// </summary>
        public bool IsUnderline { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// 字体显示名称
        /// </summary>
        public string FontDisplayName { get; }

        #endregion

        #region 方法

        /// <summary>
        /// 从 <paramref name="fontTemplateInfoDto"/> 加载模型实例
        /// </summary>
        /// <param name="fontTemplateInfoDto">字体模板数据传输对象</param>
        /// <returns>加载得到的实例</returns>
        /// <exception cref="ArgumentNullException"><paramref name="fontTemplateInfoDto"/> 为空</exception>
        [NotNull]
        public static FontTemplateModel Load(
            [NotNull] FontTemplateInfoDto fontTemplateInfoDto)
        {
            if (fontTemplateInfoDto == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDto");
            }
            // The new instance is filled by LoadCore, which skips the null check because this
            // method has already made it.
            var instance = new FontTemplateModel();
            instance.LoadCore(fontTemplateInfoDto);
            return instance;
        }

        private void LoadCore(FontTemplateInfoDto fontTemplateInfoDto)
        {
            // Fields are copied one to one; SN, the size and the colour string pass through
            // unchanged, with no range or format checks.
            SN = fontTemplateInfoDto.SN;
            DisplayFontDescription = fontTemplateInfoDto.DisplayFontDescription;
            FontDescription = fontTemplateInfoDto.FontDescription;
            // FontType stays in its FontTypeDto form here; callers using IFontTemplateModel get it
            // cast to FontType by its underlying value, so the two enums must keep matching
            // numbers.
            FontType = fontTemplateInfoDto.FontType;
            FontName = fontTemplateInfoDto.FontName;
            FontSize = fontTemplateInfoDto.FontSize;
            IsBold = fontTemplateInfoDto.IsBold;
            IsItalic = fontTemplateInfoDto.IsItalic;
            IsUnderline = fontTemplateInfoDto.IsUnderline;
            FontColor = fontTemplateInfoDto.FontColor;
        }

        /// <summary>
        /// 将此实例保存到 <paramref name="fontTemplateInfoDto"/>
        /// </summary>
        /// <param name="fontTemplateInfoDto">字体模板数据传输对象</param>
        /// <exception cref="ArgumentNullException"><paramref name="fontTemplateInfoDto"/> 为空</exception>
        public void Save(FontTemplateInfoDto fontTemplateInfoDto)
        {
            // Save needs an existing DTO and overwrites its fields in place instead of creating a
            // new one.
            if (fontTemplateInfoDto == null)
            {
                throw new ArgumentNullException("fontTemplateInfoDto");
            }
            // The same ten values that LoadCore reads are written back, so a Load followed by a
            // Save round-trips them; FontDisplayName is not part of the copy.
            fontTemplateInfoDto.SN = SN;
            fontTemplateInfoDto.DisplayFontDescription = DisplayFontDescription;
            fontTemplateInfoDto.FontDescription = FontDescription;
            fontTemplateInfoDto.FontType = FontType;
            fontTemplateInfoDto.FontName = FontName;
            fontTemplateInfoDto.FontSize = FontSize;
            fontTemplateInfoDto.IsBold = IsBold;
            fontTemplateInfoDto.IsItalic = IsItalic;
            fontTemplateInfoDto.IsUnderline = IsUnderline;
            fontTemplateInfoDto.FontColor = FontColor;
        }
        #endregion
    }
}

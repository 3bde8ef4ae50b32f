/*
 * Represents one font definition: type, monospacing, name, size, bold and italic flags, colour,
 * alignment and an advanced-settings child. The DTO constructor first upgrades DTOs older than
 * Version 1. For those, a vector font with one fixed name is renamed to the current project's
 * library font name, and the passed DTO is changed in place. It then copies every field, with
 * FromDto converting the enum values. SaveTo and ToNewFontDto build the reverse DTO and always
 * stamp Version 1, so a saved font never goes through the rename again. The Advanced child is
 * always built and saved.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Font
{
    /// <summary>
    /// 新字体
    /// </summary>
    [Serializable]
    public class NewFontData : ReversableBusinessBase<NewFontData>, INewFontInfo
    {
        #region Properties

        /// <summary>
        /// 字体类型
        /// </summary>
        public FontType FontType
        {
            get { return GetProperty(FontTypeProperty); }
            set { SetProperty(FontTypeProperty, value); }
        }

        /// <summary>
        /// 单双字节
        /// </summary>
        public bool IsMonospaced
        {
            get { return GetProperty(IsMonospacedProperty); }
            set { SetProperty(IsMonospacedProperty, value); }
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName
        {
            get { return GetProperty(FontNameProperty); }
            set { SetProperty(FontNameProperty, value); }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double FontSize
        {
            get { return GetProperty(FontSizeProperty); }
            set { SetProperty(FontSizeProperty, value); }
        }

        /// <summary>
        /// 粗体
        /// </summary>
        public bool IsBold
        {
            get { return GetProperty(IsBoldProperty); }
            set { SetProperty(IsBoldProperty, value); }
        }

        /// <summary>
        /// 斜体
        /// </summary>
        public bool IsItalic
        {
            get { return GetProperty(IsItalicProperty); }
            set { SetProperty(IsItalicProperty, value); }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public FontAlignment Alignment
        {
            get { return GetProperty(AlignmentProperty); }
            set { SetProperty(AlignmentProperty, value); }
        }


        /// <summary>
        /// 高级字体数据
        /// </summary>
        public NewFontAdvancedSettingsData Advanced
        {
            get { return GetProperty(AdvancedProperty); }
            set { SetProperty(AdvancedProperty, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// 转成作动器字体
        /// </summary>
        /// <returns>变成dto返回</returns>
        public NewFontDto ToNewFontDto()
        {
            // Forwards to SaveTo, so both calls give an identical DTO, including the Version stamp
            // and the nested advanced settings.
            return SaveTo();
        }

        /// <summary>
        /// Exposes the Advanced child through the interface as the same instance, so interface
        /// callers read the values this object holds.
        /// </summary>
        INewFontAdvancedSettingsInfo INewFontInfo.Advanced
        {
            get { return Advanced; }

            set
            {

            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontData()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontData([NotNull] NewFontDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            // Only DTOs with Version below 1 take this path. For example, a Version 0 vector DTO
            // with the matched name and a library name "X" from the project comes out named "X". A
            // Version 1 DTO with the same name is left unchanged.
            if (dto.Version < 1)
            {
                // 如果是老版本，才需要修正, 其他都不处理
                // 字体库中的字体,如果是微软雅黑, 修改为指定的值, MQ2008字体库的,需要变成@Arial Unicode MS, 其他的保留不变(包括离线的)
                // 取得新字体库
                string libFontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();

                // Only vector (library) fonts named exactly "Microsoft YaHei" are renamed, and only when a
                // current project supplies a library font name. With no project the ?. chain gives
                // null and the name is kept. A null FontName would throw here.
                if (dto.FontType == FontTypeDto.Vector && dto.FontName.Equals("Microsoft YaHei") && !string.IsNullOrEmpty(libFontName))
                {
                    // Writes into the caller's DTO, not into a copy, so the object passed in also
                    // carries the new name after construction.
                    dto.FontName = libFontName;
                }
            }




            using (BypassPropertyChecks)
            {
                // FontType and Alignment go through FromDto because the DTO uses its own enum
                // types. SaveTo maps them back with ToDto.
                FontType = dto.FontType.FromDto();
                IsMonospaced = dto.IsMonospaced;
                FontName = dto.FontName;
                FontSize = dto.FontSize;
                IsBold = dto.IsBold;
                IsItalic = dto.IsItalic;
                FontColor = dto.FontColor;
                Alignment = dto.Alignment.FromDto();
                // Advanced is always built, and the advanced-settings constructor throws
                // ArgumentNullException when dto.Advanced is null.
                Advanced = new NewFontAdvancedSettingsData(dto.Advanced);
            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        [NotNull]
        public NewFontDto SaveTo()
        {
            // The result always has Version 1, so a DTO written here skips the name upgrade in the
            // constructor when it is loaded again.
            return new NewFontDto
                   {
                       FontType = FontType.ToDto(),
                       IsMonospaced = IsMonospaced,
                       FontName = FontName,
                       FontSize = FontSize,
                       IsBold = IsBold,
                       IsItalic = IsItalic,
                       FontColor = FontColor,
                       Alignment = Alignment.ToDto(),
                       Version = 1,
                       Advanced = Advanced.SaveTo()
                   };
        }

        #endregion

        #region Fields

        /// <summary>
        /// 字体类型
        /// </summary>
        public static readonly PropertyInfo<FontType> FontTypeProperty = RegisterProperty<FontType>(c => c.FontType);

        /// <summary>
        /// 单双字节
        /// </summary>
        public static readonly PropertyInfo<bool> IsMonospacedProperty = RegisterProperty<bool>(c => c.IsMonospaced);

        /// <summary>
        /// 字体名称
        /// </summary>
        public static readonly PropertyInfo<string> FontNameProperty = RegisterProperty<string>(c => c.FontName);

        /// <summary>
        /// 字体大小
        /// </summary>
        public static readonly PropertyInfo<double> FontSizeProperty = RegisterProperty<double>(c => c.FontSize);

        /// <summary>
        /// 粗体
        /// </summary>
        public static readonly PropertyInfo<bool> IsBoldProperty = RegisterProperty<bool>(c => c.IsBold);

        /// <summary>
        /// 斜体
        /// </summary>
        public static readonly PropertyInfo<bool> IsItalicProperty = RegisterProperty<bool>(c => c.IsItalic);

        /// <summary>
        /// 字体颜色
        /// </summary>
        public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);

        /// <summary>
        /// 对齐方式
        /// </summary>
        public static readonly PropertyInfo<FontAlignment> AlignmentProperty =
            RegisterProperty<FontAlignment>(c => c.Alignment);


        /// <summary>
        /// 高级字体数据
        /// </summary>
        public static readonly PropertyInfo<NewFontAdvancedSettingsData> AdvancedProperty =
            RegisterProperty<NewFontAdvancedSettingsData>(c => c.Advanced, RelationshipTypes.LazyLoad);

        #endregion
    }
}

/*
 * Describes one named entry in the font style library: a style name paired with a full
 * NewFontData. The DTO constructor builds the font from dto.Font, which passes through
 * NewFontData's old-version name upgrade. SaveTo writes the name and the font back.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Font;
using FenviDor.FontStyleLibrary;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.FontStyleLibrary
{
    /// <summary>
    /// 字体风格对象, 没有IOC的需要自己注册依赖关系
    /// </summary>
    [Serializable]
    public class FontStyleItemData : ReversableBusinessBase<FontStyleItemData>
    {
        #region  Properties

        /// <summary>
        /// 字体样式名
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        ///  字体
        /// </summary>
        public NewFontData Font
        {
            get { return GetProperty(FontProperty); }
            set { SetProperty(FontProperty, value); }
        }
   
        #endregion
        
        #region  Methods

        /// <summary>
        /// 构造函数
        /// </summary>
        public FontStyleItemData()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FontStyleItemData([NotNull] FontStyleItemDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                Name = dto.Name;
                // The font is always built, so a DTO with a null Font fails here with the
                // ArgumentNullException from NewFontData.
                Font = new NewFontData(dto.Font); 
            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        [NotNull]
        public FontStyleItemDto SaveTo()
        {
            // Name is copied as it is, and Font is saved through NewFontData.SaveTo, which stamps
            // Version 1.
            return new FontStyleItemDto
            {
                Name = this.Name,
                Font = this.Font.SaveTo(),
            };
        }
        #endregion

        #region Fields

        /// <summary>
        /// 字体样式名
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        ///  字体
        /// </summary>
        public static readonly PropertyInfo<NewFontData> FontProperty =
            RegisterProperty<NewFontData>(c => c.Font);

        
        #endregion      
    }
}

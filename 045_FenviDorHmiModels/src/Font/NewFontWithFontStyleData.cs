/*
 * Pairs a font with an optional named font style. UseFontStyle selects which one applies,
 * FontStyleName names the style, and Font holds a NewFontData that may be absent. The DTO
 * constructor and SaveTo each copy the flag and the name, and convert Font only when it is
 * present. A null font survives a round trip as null and does not cause an error.
 * NewFontWithFontStyleChecker and the location manager read this model through
 * INewFontWithFontStyleData.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Models.Font
{
    /// <summary>
    /// 新字体与风格数据
    /// </summary>
    [Serializable]
    public class NewFontWithFontStyleData : ReversableBusinessBase<NewFontWithFontStyleData>, INewFontWithFontStyleData
    {
        #region Properties

        /// <summary>
        /// 使用字体风格
        /// </summary>
        public bool UseFontStyle
        {
            get { return GetProperty(UseFontStyleProperty); }
            set { SetProperty(UseFontStyleProperty, value); }
        }

        /// <summary>
        /// 字体风格名字
        /// </summary>
        public string FontStyleName
        {
            get { return GetProperty(FontStyleNameProperty); }
            set { SetProperty(FontStyleNameProperty, value); }
        }


        /// <summary>
        /// 新字体数据
        /// </summary>
        [CanBeNull]
        public NewFontData Font
        {
            get { return GetProperty(FontProperty); }
            set { SetProperty(FontProperty, value); }
        }
        /// <summary>
        /// The interface exposes Font read-only, as the same NewFontData instance, which may be
        /// null.
        /// </summary>
        INewFontInfo INewFontWithFontStyleData.Font
        {
            get { return Font; }
        }
        /// <summary>
        /// 更新属性通知
        /// </summary>
        public void NotifyPropertyChange()
        {
           // Runs the framework's changed-property handling for UseFontStyle, with rule checks and
           // change notification, without assigning a new value. Code that depends on the flag can
           // then re-evaluate after other changes.
           PropertyHasChanged(UseFontStyleProperty);
        }
        #endregion

        #region Method

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontWithFontStyleData()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontWithFontStyleData([NotNull] NewFontWithFontStyleDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                UseFontStyle = dto.UseFontStyle;
                FontStyleName = dto.FontStyleName;
                // The font is optional. Without dto.Font, Font stays unset, and NewFontData's
                // null-argument check is never reached.
                if (dto.Font != null)
                {
                    Font = new NewFontData(dto.Font);                    
                }
                

            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        [NotNull]
        public NewFontWithFontStyleDto SaveTo()
        {
            var dto = new NewFontWithFontStyleDto
                      {
                          UseFontStyle = UseFontStyle,
                          FontStyleName = FontStyleName,                          
                      };
            
            // This matches the constructor: with no font, dto.Font is left unassigned, so the
            // saved DTO again has no font.
            if (Font != null)
            {
                dto.Font = Font.SaveTo();
            }
            return dto;
        }

        #endregion

        #region Fields

        /// <summary>
        /// 使用字体风格
        /// </summary>
        public static readonly PropertyInfo<bool> UseFontStyleProperty =
            RegisterProperty<bool>(c => c.UseFontStyle);

        /// <summary>
        /// 字体风格名字
        /// </summary>
        public static readonly PropertyInfo<string> FontStyleNameProperty =
            RegisterProperty<string>(c => c.FontStyleName);


        /// <summary>
        /// 新字体数据
        /// </summary>
        public static readonly PropertyInfo<NewFontData> FontProperty =
            RegisterProperty<NewFontData>(c => c.Font);

        #endregion
    }
}

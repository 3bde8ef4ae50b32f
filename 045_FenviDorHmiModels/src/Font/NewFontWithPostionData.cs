/*
 * Combines a font-with-style object and a font position into one unit, both registered as child
 * properties. The DTO constructor builds each part from its own sub-DTO, and SaveTo writes both
 * back. The interface exposes the style part as INewFontWithFontStyleData.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Font
{
    /// <summary>
    /// 带位置的新字体数据
    /// </summary>
    [Serializable]
    public class NewFontWithPostionData : ReversableBusinessBase<NewFontWithPostionData>, INewFontWithPostion
    {
        #region Properties
        /// <summary>
        /// 新字体与风格数据
        /// </summary>
        public NewFontWithFontStyleData FontWithStyle
        {
            get { return GetProperty(FontWithStyleProperty); }
            set { SetProperty(FontWithStyleProperty, value); }
        }

        /// <summary>
        /// 字体位置数据
        /// </summary>
        public NewFontPostionData FontPostion
        {
            get { return GetProperty(FontPostionProperty); }
            set { SetProperty(FontPostionProperty, value); }
        }

        #endregion

        #region Method
        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        public NewFontWithPostionDto SaveTo()
        {
            // Both children are saved unconditionally, and each saves its own nested data. The
            // font inside FontWithStyle is written only when present.
            return new NewFontWithPostionDto
            {
                FontWithStyle = FontWithStyle.SaveTo(),
                FontPostion = FontPostion.SaveTo()

            };
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontWithPostionData([NotNull] NewFontWithPostionDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            using (BypassPropertyChecks)
            {
                // NewFontWithFontStyleData throws ArgumentNullException when dto.FontWithStyle is
                // null, so a DTO without that part cannot be loaded.
                FontWithStyle = new NewFontWithFontStyleData(dto.FontWithStyle) ; 
                FontPostion = new NewFontPostionData(dto.FontPostion);
            }
        }
        #endregion

        #region  INewFontWithFontStyleData接口实现
        /// <summary>
        /// 新字体与风格数据
        /// </summary>
        public INewFontWithFontStyleData FontWithStyleData
        {
            // Returns the same FontWithStyle instance, typed as the interface, for readers that
            // only need the style flag, the style name and the font.
            get { return FontWithStyle; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// 新字体与风格数据
        /// </summary>
        public static readonly PropertyInfo<NewFontWithFontStyleData> FontWithStyleProperty =
            RegisterProperty<NewFontWithFontStyleData>(c => c.FontWithStyle, RelationshipTypes.LazyLoad);

        /// <summary>
        /// 字体位置
        /// </summary>
        public static readonly PropertyInfo<NewFontPostionData> FontPostionProperty =
            RegisterProperty<NewFontPostionData>(c => c.FontPostion, RelationshipTypes.LazyLoad);

        #endregion



    }
}

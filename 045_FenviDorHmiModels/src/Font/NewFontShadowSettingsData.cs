/*
 * Holds a font shadow's colour and its X and Y offsets as managed properties. The DTO constructor
 * and SaveTo copy these three values in each direction, unchanged. NewFontAdvancedSettingsData
 * builds and saves this object only while its UseShadow flag is true.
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
    /// 字体阴影
    /// </summary>
    [Serializable]
    public class NewFontShadowSettingsData : ReversableBusinessBase<NewFontShadowSettingsData>, INewFontShadowSettingsInfo
    {
        #region Properties

        /// <summary>
        /// 字体阴影颜色
        /// </summary>
        public string ShadowColor
        {
            get { return GetProperty(ShadowColorProperty); }
            set { SetProperty(ShadowColorProperty, value); }
        }

        /// <summary>
        /// 阴影偏移位置X
        /// </summary>
        public int ShadowOffsetX
        {
            get { return GetProperty(ShadowOffsetXProperty); }
            set { SetProperty(ShadowOffsetXProperty, value); }
        }

        /// <summary>
        /// 阴影偏移位置Y
        /// </summary>
        public int ShadowOffsetY
        {
            get { return GetProperty(ShadowOffsetYProperty); }
            set { SetProperty(ShadowOffsetYProperty, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontShadowSettingsData()
        {
            // A new shadow defaults to the colour string "Black" with both offsets at 0. This
            // assignment is a normal SetProperty call, not one inside BypassPropertyChecks.
            ShadowColor = "Black";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontShadowSettingsData([NotNull] NewFontShadowSettingsDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            // The DTO values are taken as they are. A null or empty ShadowColor in the DTO stays
            // that way, and the "Black" default of the parameterless constructor does not apply.
            using (BypassPropertyChecks)
            {
                ShadowColor = dto.ShadowColor;
                ShadowOffsetX = dto.ShadowOffsetX;
                ShadowOffsetY = dto.ShadowOffsetY;
            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        [NotNull]
        public NewFontShadowSettingsDto SaveTo()
        {
            // Returns the three current values with no conversion, so loading this DTO with the
            // constructor above gives back the same colour and offsets.
            return new NewFontShadowSettingsDto
                   {
                       ShadowColor = ShadowColor,
                       ShadowOffsetX = ShadowOffsetX,
                       ShadowOffsetY = ShadowOffsetY
                   };
        }

        #endregion

        #region Fields

        /// <summary>
        /// 字体阴影颜色
        /// </summary>
        public static readonly PropertyInfo<string> ShadowColorProperty =
            RegisterProperty<string>(c => c.ShadowColor);

        /// <summary>
        /// 阴影偏移位置X
        /// </summary>
        public static readonly PropertyInfo<int> ShadowOffsetXProperty =
            RegisterProperty<int>(c => c.ShadowOffsetX);

        /// <summary>
        /// 阴影偏移位置Y
        /// </summary>
        public static readonly PropertyInfo<int> ShadowOffsetYProperty =
            RegisterProperty<int>(c => c.ShadowOffsetY);
        
        #endregion
    }
}

/*
 * Holds the optional text settings for a font: horizontal scaling, line and word spacing, and an
 * optional shadow. Each value is stored as a registered managed property. The DTO constructor and
 * SaveTo are the two directions of one round trip. UseShadow decides in both directions whether
 * the nested NewFontShadowSettingsData is built or written. A DTO with UseShadow false therefore
 * loads and saves with no shadow, whatever shadow data it carried.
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
    /// 高级字体数据
    /// </summary>
    [Serializable]
    public class NewFontAdvancedSettingsData : ReversableBusinessBase<NewFontAdvancedSettingsData>, INewFontAdvancedSettingsInfo
    {
        #region Properties

        /// <summary>
        /// 使用水平缩放
        /// </summary>
        public bool UseHorizontalScaling
        {
            get { return GetProperty(UseHorizontalScalingProperty); }
            set { SetProperty(UseHorizontalScalingProperty, value); }
        }

        /// <summary>
        /// 水平缩放, 单位是百分比, -100~100, UseHorizontalScaling为true是才起效果. 负数标识翻转, 正数朝右, 0没有效果, 相当于丢弃改属性设置!
        /// </summary>
        public int HorizontalScaling
        {
            get { return GetProperty(HorizontalScalingProperty); }
            set { SetProperty(HorizontalScalingProperty, value); }
        }

        /// <summary>
        /// 行距, 单位pixel
        /// </summary>
        public int LineSpace
        {
            get { return GetProperty(LineSpaceProperty); }
            set { SetProperty(LineSpaceProperty, value); }
        }

        /// <summary>
        /// 词距, 单位pixel
        /// </summary>
        public int WordSpace
        {
            get { return GetProperty(WordSpaceProperty); }
            set { SetProperty(WordSpaceProperty, value); }
        }

        /// <summary>
        /// 使用阴影
        /// </summary>
        public bool UseShadow
        {
            get { return GetProperty(UseShadowProperty); }
            set { SetProperty(UseShadowProperty, value); }
        }

        /// <summary>
        /// 阴影设置
        /// </summary>
        public NewFontShadowSettingsData Shadow
        {
            get { return GetProperty(ShadowProperty); }
            set { SetProperty(ShadowProperty, value); }
        }

        /// <summary>
        /// The interface view returns the same Shadow instance this object holds, typed as
        /// INewFontShadowSettingsInfo, so reads through the interface see live values.
        /// </summary>
        INewFontShadowSettingsInfo INewFontAdvancedSettingsInfo.Shadow
        {
            get { return Shadow; }

            set
            {

            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontAdvancedSettingsData()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public NewFontAdvancedSettingsData([NotNull] NewFontAdvancedSettingsDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            // Copies the DTO values inside BypassPropertyChecks, so loading does not run the
            // framework's property-level rule and authorization checks the way a normal assignment
            // would.
            using (BypassPropertyChecks)
            {
                UseHorizontalScaling = dto.UseHorizontalScaling;
                HorizontalScaling = dto.HorizontalScaling;
                LineSpace = dto.LineSpace;
                WordSpace = dto.WordSpace;
                UseShadow = dto.UseShadow;
                // The shadow is built only when UseShadow is set. For example, a DTO with
                // UseShadow false and a filled Shadow leaves this object's Shadow unset, and that
                // shadow data is dropped.
                if (dto.UseShadow)
                {
                    Shadow = new NewFontShadowSettingsData(dto.Shadow);
                }
            }
        }

        /// <summary>
        /// 保存到Dto对象
        /// </summary>
        [NotNull]
        public NewFontAdvancedSettingsDto SaveTo()
        {
            var dto = new NewFontAdvancedSettingsDto
                      {
                          UseHorizontalScaling = UseHorizontalScaling,
                          HorizontalScaling = HorizontalScaling,
                          LineSpace = LineSpace,
                          WordSpace = WordSpace,
                          UseShadow = UseShadow
                      };
            // This mirrors the constructor: dto.Shadow is written only when UseShadow is true. A
            // DTO saved with UseShadow false therefore carries no shadow for the next load.
            if (UseShadow)
            {
                dto.Shadow = Shadow.SaveTo();
            }
            return dto;
        }

        #endregion

        #region Fields

        /// <summary>
        /// 使用水平缩放
        /// </summary>
        public static readonly PropertyInfo<bool> UseHorizontalScalingProperty =
            RegisterProperty<bool>(c => c.UseHorizontalScaling);

        /// <summary>
        /// 水平缩放, 单位是百分比, -100~100, UseHorizontalScaling为true是才起效果. 负数标识翻转, 正数朝右, 0没有效果, 相当于丢弃改属性设置!
        /// </summary>
        public static readonly PropertyInfo<int> HorizontalScalingProperty =
            RegisterProperty<int>(c => c.HorizontalScaling);

        /// <summary>
        /// 行距, 单位pixel
        /// </summary>
        public static readonly PropertyInfo<int> LineSpaceProperty = RegisterProperty<int>(c => c.LineSpace);

        /// <summary>
        /// 词距, 单位pixel
        /// </summary>
        public static readonly PropertyInfo<int> WordSpaceProperty = RegisterProperty<int>(c => c.WordSpace);

        /// <summary>
        /// 使用阴影
        /// </summary>
        public static readonly PropertyInfo<bool> UseShadowProperty = RegisterProperty<bool>(c => c.UseShadow);

        /// <summary>
        /// 阴影设置
        /// </summary>
        public static readonly PropertyInfo<NewFontShadowSettingsData> ShadowProperty =
            RegisterProperty<NewFontShadowSettingsData>(c => c.Shadow, RelationshipTypes.LazyLoad);
        
        #endregion
    }
}

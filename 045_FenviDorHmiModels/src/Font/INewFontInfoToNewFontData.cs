/*
 * Converts an INewFontInfo into a NewFontData. It copies the source values into a new NewFontDto
 * and wraps that DTO. Alignment and FontType go through their ToDto conversions, and the other
 * top-level values are copied as they are. The nested advanced and shadow settings are built only
 * when the source has them.
 */
namespace FenviDor.Hmi.Models.Font
{
    using FenviDor.Font;
    using FenviDor.Hmi.Font;


    public class INewFontInfoToNewFontData
    {
        /// <summary>
        /// Static helper that needs no instance. Each call builds a fresh DTO, so the result shares
        /// no settings objects with the source.
        /// </summary>
        public static NewFontData ToNewFontData(INewFontInfo newFontInfo)
        {
            // A null source does not throw. It yields data built from NewFontDto.Default().
            if (newFontInfo == null) { return new NewFontData(FenviDor.Font.NewFontDto.Default()); }

            var dto = new FenviDor.Font.NewFontDto
            {
                Alignment = newFontInfo.Alignment.ToDto(),
                FontColor = newFontInfo.FontColor,
                FontName = newFontInfo.FontName,
                FontSize = newFontInfo.FontSize,
                FontType = newFontInfo.FontType.ToDto(),
                IsBold = newFontInfo.IsBold,
                IsItalic = newFontInfo.IsItalic,
                IsMonospaced = newFontInfo.IsMonospaced
            };

            // When Advanced is null, nothing is assigned to dto.Advanced here, and the DTO keeps
            // its own initial value.
            if (newFontInfo.Advanced != null)
            {
                dto.Advanced = new NewFontAdvancedSettingsDto
                {
                    HorizontalScaling = newFontInfo.Advanced.HorizontalScaling,
                    LineSpace = newFontInfo.Advanced.LineSpace,
                    UseHorizontalScaling = newFontInfo.Advanced.UseHorizontalScaling,
                    UseShadow = newFontInfo.Advanced.UseShadow,
                    WordSpace = newFontInfo.Advanced.WordSpace
                };

                // Shadow sits inside Advanced, so it is copied only when both Advanced and Shadow
                // are non-null.
                if (newFontInfo.Advanced.Shadow != null)
                {
                    dto.Advanced.Shadow = new NewFontShadowSettingsDto
                    {
                        ShadowColor = newFontInfo.Advanced.Shadow.ShadowColor,
                        ShadowOffsetX = newFontInfo.Advanced.Shadow.ShadowOffsetX,
                        ShadowOffsetY = newFontInfo.Advanced.Shadow.ShadowOffsetY
                    };
                }
            }

            return new NewFontData(dto);
        }
    }
}

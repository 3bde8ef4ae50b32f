/*
 * Converts an editor font description into the TFont structure used in build output. The single
 * extension method first picks the effective font: a named font style, the object's own font, or a
 * default. It wraps that font in an adapter and copies the ID, color, size, spacing, scaling and
 * shadow values into TFont fields. Style options are packed into the _flag bit mask using the
 * private constants. Font and shadow colors both go through ColorHelper with the project's
 * AdjustedColor and the current model's BGR setting.
 */
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Font;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Font;
using System;

namespace FontConversion
{
    static class FontInfoConverter
    {
        /// <summary>
        /// Goes into the brush's own _flag field, not TFont._flag, so sharing the value 1 with
        /// PLC_ITALIC causes no clash.
        /// </summary>
        private const uint PLC_BRUSH_VALID = 1u;

        private const uint PLC_ITALIC = 1u;
        private const uint PLC_BOLD = 2u;
        private const uint PLC_UNDERLINE = 4u;

        /// <summary>
        /// Zero-valued bits such as left alignment and Windows font mark the default state; OR-ing
        /// them leaves the flag unchanged.
        /// </summary>
        private const uint PLC_LEFT_ALIGN = 0u;
        private const uint PLC_MID_ALIGN = 16u;
        private const uint PLC_RIGHT_ALIGN = 32u;

        private const uint PLC_WINDOWSFONT = 0u;
        private const uint PLC_STROKEFONT = 256u;

        private const uint PLC_HORZ_SCALING = 4096u;
        private const uint PLC_FONT_USE_SHADOW = 8192u;
        private const uint PLC_SCL_VERT = 16384u;

        /// <summary>
        /// 글꼴 정보를 TFont 구조체로 변환합니다.
        /// </summary>
        public static TFont ToBuildFont(this object fontInfo, object context)
        {
            // fontInfo must be a NewFontWithFontStyleData and context a BuildContext, or the casts
            // below throw InvalidCastException.
            var result = new TFont();
            var fontInfoAdapter = default(NewFontInfoToEditableFontInfoAdapter);
            var wordFontInfo = default(INewFontInfo);
            var services = (StudioServiceContainer)((BuildContext)context).Services;

            // When a style is in use, its font data replaces the object's own font.
            if (((NewFontWithFontStyleData)fontInfo).UseFontStyle == true)
                wordFontInfo = new NewFontData(((IReadonlyFontStyleLibraryService)services.GetFontStyleService()).GetNewFontDataByFontStyleName(((NewFontWithFontStyleData)fontInfo).FontStyleName).ToNewFontDto());
            else
            {
                wordFontInfo = ((NewFontWithFontStyleData)fontInfo).Font;
                // A missing font falls back to NewFontDto.Default(), so the adapter always
                // receives data.
                if (wordFontInfo == null)
                    wordFontInfo = new NewFontData(NewFontDto.Default());
            }

            fontInfoAdapter = new NewFontInfoToEditableFontInfoAdapter(wordFontInfo);


            result._id = ((FontIdResolver)services.GetHmiLibraryService()).qWM5CfiZWq(fontInfoAdapter.FontName, fontInfoAdapter.FontType);
            result._brh._flag = PLC_BRUSH_VALID;

            // The same adjusted color and BGR choice are applied to both the font color and the
            // shadow color.
            var adjustedColor = ((HMIProjectModel)((IModelHolder)services.GetHmiProjectBuilder()).Model).AdjustedColor;
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();
            var fontColor = ColorHelper.ToColor(fontInfoAdapter.FontColor,
                adjustedColor,
                useBgr);

            // The brush's background and pattern both take the font color.
            result._brh._bk = fontColor;
            result._brh._pat = fontColor;


            // Convert.ToUInt16 throws OverflowException for negative values or values above 65535,
            // and the same holds for the spacing and scaling values below.
            result._size = System.Convert.ToUInt16(fontInfoAdapter.FontSize);

            result._rowSpace = System.Convert.ToUInt16(fontInfoAdapter.LineSpace);
            result._colSpace = System.Convert.ToUInt16(fontInfoAdapter.WordSpace);

            result._sclVal = System.Convert.ToUInt16(fontInfoAdapter.HorizontalScaling);

            // The scaling value is copied even when scaling is off; only this bit says whether it
            // applies.
            result._flag |= fontInfoAdapter.HorizontalScalingIsEnabled ? PLC_HORZ_SCALING : 0u;

            if (fontInfoAdapter.ShadowEffectIsEnabled == true)
                result._flag |= PLC_FONT_USE_SHADOW;

            // The shadow color and offsets are written even when the shadow bit is not set.
            result._shd._c = ColorHelper.ToColor(fontInfoAdapter.ShadowColor, adjustedColor, useBgr);
            // Offsets must fit in Int16, from -32768 to 32767, or the conversion throws.
            result._shd.Offset._x = System.Convert.ToInt16(fontInfoAdapter.ShadowOffsetX);
            result._shd.Offset._y = System.Convert.ToInt16(fontInfoAdapter.ShadowOffsetY);


            // Only Vertical sets a bit; Horizontal and any unknown value leave the flag unchanged.
            var orientation = (FontOrientation)fontInfoAdapter.Orientation;
            switch (orientation)
            {
                case FontOrientation.Vertical:
                    result._flag |= PLC_SCL_VERT;
                    break;
                case FontOrientation.Horizontal:
                default:
                    break;
            }

            var alignment = fontInfoAdapter.Alignment;
            switch (alignment)
            {
                case FontAlignment.Right:
                    result._flag |= PLC_RIGHT_ALIGN;
                    break;
                case FontAlignment.Mid:
                    result._flag |= PLC_MID_ALIGN;
                    break;
                case FontAlignment.Left:
                default:
                    result._flag |= PLC_LEFT_ALIGN;
                    break;
            }

            var fontType = fontInfoAdapter.FontType;
            switch (fontType)
            {
                // BitMap and unknown types set no bit, which gives the same flag as Window.
                case FontType.Stroke:
                    result._flag |= PLC_STROKEFONT;
                    break;
                case FontType.Window:
                    result._flag |= PLC_WINDOWSFONT;
                    break;
                case FontType.BitMap:
                default:
                    break;
            }

            // For example, a bold, italic, mid-aligned stroke font with shadow gives 2 | 1 | 16 |
            // 256 | 8192 = 8467.
            if (fontInfoAdapter.IsBold == true)
                result._flag |= PLC_BOLD;

            if (fontInfoAdapter.IsItalic == true)
                result._flag |= PLC_ITALIC;

            if (fontInfoAdapter.IsUnderline == true)
                result._flag |= PLC_UNDERLINE;

            return result;
        }
    }
}

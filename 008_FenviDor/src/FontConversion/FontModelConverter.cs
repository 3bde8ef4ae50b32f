/*
 * Converts a read-only font description into a FontItem for a build. Style, alignment, font kind,
 * scaling, shadow and orientation choices are packed as bits into one Flags word. The font name
 * and type are resolved to an id through the build context's font lookup. Colours pass through
 * ColorHelper using the project's adjusted colour and the local device's reverse-colour setting.
 * The arguments must be an IReadonlyFont and a BuildContext, or the casts throw
 * InvalidCastException.
 */
using System;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Font;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
namespace FontConversion
{
    static class FontModelConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FontItem ToFontModel(this object font, object context)
        {
            var readonlyFont = (FenviDor.Hmi.Font.IReadonlyFont)font;
            var services = (BuildServices)((Options.BuildContext)context).Services;
            FontItem item = new FontItem();
            // Each enabled style sets its own bit: italic 1, bold 2, underline 4. For example,
            // bold plus underline gives Flags 6.
            if (readonlyFont.IsItalic)
            {
                item.Flags |= 1u;
            }
            if (readonlyFont.IsBold)
            {
                item.Flags |= 2u;
            }
            if (readonlyFont.IsUnderline)
            {
                item.Flags |= 4u;
            }
            // Left adds no bits, so left alignment is the case with neither 16 nor 32 set. An
            // alignment not listed here also leaves Flags unchanged.
            switch (readonlyFont.Alignment)
            {
                case FontAlignment.Left:
                    {
                        item.Flags |= 0u;
                        break;
                    }
                case FontAlignment.Right:
                    {
                        item.Flags |= 16u;
                        break;
                    }
                case FontAlignment.Center:
                    {
                        item.Flags |= 32u;
                        break;
                    }
            }
            // Standard and TrueType fonts both leave the font-kind bits clear, and only bitmap
            // fonts add 256.
            switch (readonlyFont.FontType)
            {
                case FontType.标准字体:
                    {
                        item.Flags |= 0u;
                        break;
                    }
                case FontType.TureType字体:
                    {
                        break;
                    }
                case FontType.位图字体:
                    {
                        item.Flags |= 256u;
                        break;
                    }
            }
            // Horizontal scaling, shadow and vertical orientation add 4096, 8192 and 16384. Each
            // bit is independent of the others.
            if (readonlyFont.HorizontalScalingIsEnabled)
            {
                item.Flags |= 4096u;
            }
            if (readonlyFont.ShadowEffectIsEnabled)
            {
                item.Flags |= 8192u;
            }
            if (readonlyFont.Orientation == FontOrientation.垂直)
            {
                item.Flags |= 16384u;
            }
            // The lookup receives both the font name and its type.
            item.FontId = ((FontLookup)services.Fonts).GetFontId(readonlyFont.FontName, readonlyFont.FontType);
            // Convert.ToUInt16 throws OverflowException for negative values or values over 65535
            // instead of wrapping them.
            item.FontSize = Convert.ToUInt16(readonlyFont.FontSize);
            // The adjusted colour and the reverse flag are read once here and reused for the fore,
            // back and shadow colours.
            int adjustedColor = ((FenviDor.Hmi.Models.Device.HMIProjectModel)((ModelWrapper)services.Project).Model).AdjustedColor;
            ((BorderColors)item.Colors).ColorMode = 1u;
            bool reverseColor = ((FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)services.Project).GetLocalDevice()).ReverseColor;
            ((BorderColors)item.Colors).ForeColor = Torvoto.Presentation.ColorHelper.ToColor(readonlyFont.FontColor, adjustedColor, reverseColor);
            ((BorderColors)item.Colors).BackColor = Torvoto.Presentation.ColorHelper.ToColor(readonlyFont.FontColor, adjustedColor, reverseColor);
            // The same overflow rule applies to scaling and spacing, and the shadow offsets below
            // use the Int16 range.
            item.HorizontalScaling = Convert.ToUInt16(readonlyFont.HorizontalScaling);
            item.LineSpace = Convert.ToUInt16(readonlyFont.LineSpace);
            item.WordSpace = Convert.ToUInt16(readonlyFont.WordSpace);
            ((ItemDescriptor)((ShadowHolder)item.Shadow).GetOffset()).X = Convert.ToInt16(readonlyFont.ShadowOffsetX);
            ((ItemDescriptor)((ShadowHolder)item.Shadow).GetOffset()).Y = Convert.ToInt16(readonlyFont.ShadowOffsetY);
            ((ShadowHolder)item.Shadow).Color = Torvoto.Presentation.ColorHelper.ToColor(readonlyFont.ShadowColor, adjustedColor, reverseColor);
            return item;
        }
    }
}

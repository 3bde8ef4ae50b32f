/*
 * Packs a font's style, metrics and colours into a ComponentItem for the device.
 * BuildFontAttributes ORs one bit per style option into Flags. It resolves a numeric font code
 * from the font name and type through the font resolver in the build context's services, and
 * converts sizes and spacings to 16-bit integers. Colours go through ColorHelper.ToColor using the
 * project's adjusted colour value and the local device's reverse-colour setting, both fetched from
 * the same services. Every helper casts its untyped argument, so font must be an IReadonlyFont and
 * context a BuildContext.
 */
namespace FontRecords
{
    using System;

    using BO4KWHv4wYnp9PFXu3p;
    using G9qDtIZOAAqVQinmGI0;
    using H3gyBDo73G4TihXbP0E;
    using KELugi6uFfP6jIEFQU;
    using kXn7GPxZJFP1EEBkmG6;
    using LGnB2Ox4LAwB2B8mO4n;
    using lTsn6CdeqbGVaKwAyCx;

    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Device;

    /// <summary>
    /// Converts a font into device font attributes.
    /// </summary>
    internal static class FontAttributeBuilder
    {
        /// <summary>
        /// Builds the font attributes of a font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <param name="context">The build context.</param>
        /// <returns>The result.</returns>
        public static ComponentItem BuildFontAttributes(this
            object font,
            object context)
        {
            var result = new ComponentItem();

            // Each style bit is set independently: italic 1, bold 2, underline 4; for example, a
            // bold underlined font has Flags 6 before alignment is considered.
            if (IsItalic(font))
            {
                result.Flags |= 1u;
            }

            if (IsBold(font))
            {
                result.Flags |= 2u;
            }

            if (IsUnderline(font))
            {
                result.Flags |= 4u;
            }

            // Left adds no bit, so left and any alignment not listed here both leave the alignment
            // bits clear; center sets 16 and right sets 32, giving a bold centered font 2 | 16 =
            // 18.
            switch (GetAlignment(font))
            {
                case FontAlignment.Left:
                    result.Flags |= 0u;
                    break;
                case FontAlignment.Center:
                    result.Flags |= 16u;
                    break;
                case FontAlignment.Right:
                    result.Flags |= 32u;
                    break;
            }

            // GetFontType is read again below for the font code lookup; here only the vector type
            // adds bit 256.
            if (GetFontType(font) == FontType.Vector)
            {
                result.Flags |= 256u;
            }

            // These three bits record whether scaling, shadow and vertical orientation are
            // enabled; the scaling amount and shadow offsets are still written further down,
            // whatever these flags say.
            if (HasHorizontalScaling(font))
            {
                result.Flags |= 4096u;
            }

            if (HasShadowEffect(font))
            {
                result.Flags |= 8192u;
            }

            if (GetOrientation(font) == FontOrientation.Vertical)
            {
                result.Flags |= 16384u;
            }

            // The resolver gets both the font name, cast to string, and the font type, so the code
            // is looked up per name and type pair.
            result.FontCode = ResolveFontCode(GetDeviceProperty(GetServices(context)),
                GetFontName(font),
                GetFontType(font));

            // Convert.ToUInt16 rounds the double size to the nearest integer, with halves going to
            // the even value, so 12.5 becomes 12 and 13.5 becomes 14; a negative size or one above
            // 65535 throws OverflowException.
            result.FontSize = ToUShortFromDouble(GetFontSize(font));

            // The adjusted colour and reverse flag are computed once and shared by the font
            // colours and the shadow colour. ColorCount is then set to 1, and both colour slots
            // receive the same converted font colour.
            var adjustedColor = GetAdjustedColor(GetModel(GetDeviceHolderValue(GetServices(context))));

            ((ColorPair)result.Colors).ColorCount = 1u;

            // The device holder value is used twice: its Model gives the project for the adjusted
            // colour, and it is also treated as the device service whose local device supplies the
            // reverse setting.
            var reverseColor = HasReverseColor(GetLocalDeviceOf(GetDeviceHolderValue(GetServices(context))));

            ((ColorPair)result.Colors).FirstColor = ToColorValue(GetFontColor(font), adjustedColor, reverseColor);
            ((ColorPair)result.Colors).SecondColor = ToColorValue(GetFontColor(font), adjustedColor, reverseColor);

            // Horizontal scaling is converted even when the scaling bit is off; an int outside 0
            // to 65535 makes Convert.ToUInt16 throw OverflowException.
            result.HorizontalScaling = ToUShortFromInt(GetHorizontalScaling(font));
            // Line and word spacing are boxed and converted through IConvertible, so whatever
            // numeric type they have, a negative or too large value throws OverflowException.
            result.LineSpace = ToUShortValue((object)((IReadonlyFont)font).LineSpace);
            result.WordSpace = ToUShortValue((object)((IReadonlyFont)font).WordSpace);

            ((FontShadowSettings)GetShadowProperties(result.Shadow)).OffsetX = ToShortValue((object)((IReadonlyFont)font).ShadowOffsetX);
            ((FontShadowSettings)GetShadowProperties(result.Shadow)).OffsetY = ToShortValue((object)((IReadonlyFont)font).ShadowOffsetY);
            ((ShadowHolder)result.Shadow).Color = ToColorValue(GetShadowColor(font), adjustedColor, reverseColor);

            return result;
        }

        internal static bool IsItalic(object font)
        {
            return ((IReadonlyFont)font).IsItalic;
        }

        internal static bool IsBold(object font)
        {
            return ((IReadonlyFont)font).IsBold;
        }

        internal static bool IsUnderline(object font)
        {
            return ((IReadonlyFont)font).IsUnderline;
        }

        internal static FontAlignment GetAlignment(object font)
        {
            return ((IReadonlyFont)font).Alignment;
        }

        internal static FontType GetFontType(object font)
        {
            return ((IReadonlyFont)font).FontType;
        }

        internal static bool HasHorizontalScaling(object font)
        {
            return ((IReadonlyFont)font).HorizontalScalingIsEnabled;
        }

        internal static bool HasShadowEffect(object font)
        {
            return ((IReadonlyFont)font).ShadowEffectIsEnabled;
        }

        internal static FontOrientation GetOrientation(object font)
        {
            return ((IReadonlyFont)font).Orientation;
        }

        /// <summary>
        /// BuildFontAttributes calls this afresh at each use; the services object is not cached
        /// between the font code, colour and reverse lookups.
        /// </summary>
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        internal static object GetDeviceProperty(object services)
        {
            return ((wTbRaEhhPN7fZ84exD.ServiceHost)services).FontResolver;
        }

        internal static object GetFontName(object font)
        {
            return ((IReadonlyFont)font).FontName;
        }

        internal static ushort ResolveFontCode(object resolver, object fontName, FontType fontType)
        {
            return ((FontNameResolver)resolver).GetFontCode((string)fontName, fontType);
        }

        internal static double GetFontSize(object font)
        {
            return ((IReadonlyFont)font).FontSize;
        }

        internal static ushort ToUShortFromDouble(double value)
        {
            return Convert.ToUInt16(value);
        }

        internal static object GetDeviceHolderValue(object services)
        {
            return ((wTbRaEhhPN7fZ84exD.ServiceHost)services).DeviceHolder;
        }

        internal static object GetModel(object holder)
        {
            return ((ModelHolder)holder).Model;
        }

        internal static int GetAdjustedColor(object project)
        {
            return ((HMIProjectModel)project).AdjustedColor;
        }

        /// <summary>
        /// The device holder is passed here as the device service and must implement
        /// IReadonlyDeviceService for this cast to succeed.
        /// </summary>
        internal static object GetLocalDeviceOf(object deviceService)
        {
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        internal static bool HasReverseColor(object device)
        {
            return ((ILocalDevice)device).ReverseColor;
        }

        internal static object GetFontColor(object font)
        {
            return ((IReadonlyFont)font).FontColor;
        }

        /// <summary>
        /// The colour is cast to string before conversion, so FontColor and ShadowColor must hold
        /// string values.
        /// </summary>
        internal static uint ToColorValue(object color, int adjustedColor, bool reverseColor)
        {
            return ColorHelper.ToColor((string)color, adjustedColor, reverseColor);
        }

        internal static int GetHorizontalScaling(object font)
        {
            return ((IReadonlyFont)font).HorizontalScaling;
        }

        internal static ushort ToUShortFromInt(int value)
        {
            return Convert.ToUInt16(value);
        }

        internal static ushort ToUShortValue(object value)
        {
            return Convert.ToUInt16(value);
        }

        internal static object GetShadowProperties(object shadow)
        {
            return ((ShadowHolder)shadow).GetSettings();
        }

        /// <summary>
        /// Shadow offsets go through this signed conversion, so values from -32768 to 32767 are
        /// kept, unlike sizes and spacings, which must be non-negative.
        /// </summary>
        internal static short ToShortValue(object value)
        {
            return Convert.ToInt16(value);
        }

        internal static object GetShadowColor(object font)
        {
            return ((IReadonlyFont)font).ShadowColor;
        }
    }
}

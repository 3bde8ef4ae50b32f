/*
 * Turns a read-only HMI font description into a packed FontEntry record. BuildTextStyle drives the
 * work: it reads each font property through a small single-purpose helper, ORs the boolean and
 * enum properties into the bit field DidFyVQivL, and converts size, scaling, spacings and shadow
 * offsets into 16-bit integers. The font code and the colors need more than the font. The context
 * is cast to a ServiceContainer, and its Services yields the ResourceService for the font-code
 * lookup and the DeviceService for the project's adjusted color and the local device's
 * reverse-color setting. Text and shadow colors both pass through ParseColor with those two device
 * values.
 */
using System;

namespace FontStyleMapping
{
    internal static class FontStyleMapper
    {
        /// <summary>
        /// The method extends any object, but font must implement IReadonlyFont and context must be
        /// a BuildContexts.ServiceContainer, or the cast inside a helper throws
        /// InvalidCastException. The ushort and short conversions throw OverflowException on
        /// out-of-range values, so a bad size, scaling or offset aborts the whole entry instead of
        /// truncating.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FontEntry BuildTextStyle(this object font, object context)
        {
            FontEntry entry = new FontEntry();

            // Flag bits are independent powers of two, so they combine by OR; for example, an
            // italic, underlined font sets 1 | 4 = 5.
            if (ReadItalic(font))
                entry.DidFyVQivL |= 1U;
            if (ReadBold(font))
                entry.DidFyVQivL |= 2U;
            if (ReadUnderline(font))
                entry.DidFyVQivL |= 4U;

            // Alignment sets at most one of 16 (center) or 32 (right); any other alignment value
            // leaves both bits clear.
            switch (ReadAlignment(font))
            {
                case FenviDor.Hmi.Font.FontAlignment.Center:
                    entry.DidFyVQivL |= 16U;
                    break;
                case FenviDor.Hmi.Font.FontAlignment.Right:
                    entry.DidFyVQivL |= 32U;
                    break;
            }

            // Only the Bitmap font type is marked, with bit 256; every other type leaves that bit
            // clear.
            if (ReadFontType(font) == FenviDor.Hmi.Font.FontType.Bitmap)
                entry.DidFyVQivL |= 256U;

            // Bits 4096, 8192 and 16384 record scaling enabled, shadow enabled and vertical
            // orientation; for example, a bold, centered, shadowed font ends with 2 | 16 | 8192 =
            // 8210.
            if (ReadHorizontalScalingEnabled(font))
                entry.DidFyVQivL |= 4096U;
            if (ReadShadowEnabled(font))
                entry.DidFyVQivL |= 8192U;
            if (ReadOrientation(font) == FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation.Vertical)
                entry.DidFyVQivL |= 16384U;

            // The font code comes from the ResourceService and is keyed on both the font name and
            // the FontType read from the font.
            entry.GFGFjeCB4h = LookupFontCode(ReadDeviceContext(ReadServices(context)), ReadFontName(font), ReadFontType(font));
            // The size is rounded, not truncated: Convert.ToUInt16(double) rounds halves to even,
            // so 12.5 becomes 12 and 13.5 becomes 14, and values below 0 or above 65535 throw.
            entry.cnYFYT2rCN = ToUShortFromSize(ReadFontSize(font));

            // The adjusted color and the reverse flag are read once and reused for the text colors
            // and the shadow color, so all three are translated the same way. SxyAfSWK5O is fixed
            // at 1 whatever the font.
            int adjustedColor = ReadAdjustedColor(ReadModel(ReadFontSource(ReadServices(context))));
            ((StyleEffects.ColorPair)entry.l4ZFU2VCIi).SxyAfSWK5O = 1U;
            // ParseColor runs once per member of the pair, each time on the same font color, so
            // both members hold equal values.
            bool reverseColor = ReadReverseColor(ReadLocalDevice(ReadFontSource(ReadServices(context))));
            ((StyleEffects.ColorPair)entry.l4ZFU2VCIi).k4yA2sUh5Q = ParseColor(ReadFontColor(font), adjustedColor, reverseColor);
            ((StyleEffects.ColorPair)entry.l4ZFU2VCIi).j1kAdZyoG7 = ParseColor(ReadFontColor(font), adjustedColor, reverseColor);

            // Horizontal scaling is written even when the scaling flag is clear; an int outside
            // 0..65535 throws OverflowException.
            entry.eXYFQUXt9q = ToUShort(ReadHorizontalScaling(font));
            // LineSpace and WordSpace go through the object overload of Convert, which needs an
            // IConvertible value and yields 0 for null.
            entry.dt2FbuHKNg = ToUShortFromObject(((FenviDor.Hmi.Font.IReadonlyFont)font).LineSpace);
            // After the spacings, the shadow offsets go to the child node reached from YubFAZiMQo
            // through GetDisplayBinding, as signed 16-bit values so that negative offsets survive.
            // The shadow color goes into the RecordId of YubFAZiMQo itself, parsed with the same
            // device settings as the text color.
            entry.ER4FTY9SKU = ToUShortFromObject(((FenviDor.Hmi.Font.IReadonlyFont)font).WordSpace);

            ((ChildNode)GetDisplayBinding(entry.YubFAZiMQo)).DDPQ6DhII1 = ToShort(((FenviDor.Hmi.Font.IReadonlyFont)font).ShadowOffsetX);
            ((ChildNode)GetDisplayBinding(entry.YubFAZiMQo)).cAwQfx42Cs = ToShort(((FenviDor.Hmi.Font.IReadonlyFont)font).ShadowOffsetY);
            ((global::Serialization.Nodes.ChildRecordWriter)entry.YubFAZiMQo).RecordId = ParseColor(ReadShadowColor(font), adjustedColor, reverseColor);

            // The entry carries shadow and scaling values whether or not their enable bits are
            // set.
            return entry;
        }

        /// <summary>
        /// Each font Read helper casts its argument to IReadonlyFont and returns one property; a
        /// non-font argument throws InvalidCastException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadItalic(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).IsItalic;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadBold(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).IsBold;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUnderline(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).IsUnderline;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Font.FontAlignment ReadAlignment(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).Alignment;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Font.FontType ReadFontType(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).FontType;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadHorizontalScalingEnabled(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).HorizontalScalingIsEnabled;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadShadowEnabled(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).ShadowEffectIsEnabled;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.GraphicsDesigner.Presentation.Shapes.FontOrientation ReadOrientation(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).Orientation;
        }

        /// <summary>
        /// Every service lookup starts here; BuildTextStyle calls it three times on the same
        /// context rather than caching the result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadServices(object container)
        {
            return ((BuildContexts.ServiceContainer)container).Services;
        }

        /// <summary>
        /// Returns the ResourceService, not a device object, and LookupFontCode then casts it to
        /// FontCodeResolver.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDeviceContext(object services)
        {
            return ((global::ServiceHost.AppServices)services).ResourceService;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFontName(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).FontName;
        }

        /// <summary>
        /// fontName must be a string or null, because it is cast before PKRNNrKALa is called.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort LookupFontCode(object resolver, object fontName, FenviDor.Hmi.Font.FontType fontType)
        {
            return ((FontCodeResolver)resolver).PKRNNrKALa((global::System.String)fontName, fontType);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ReadFontSize(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).FontSize;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUShortFromSize(double size)
        {
            return global::System.Convert.ToUInt16(size);
        }

        /// <summary>
        /// Returns the DeviceService, which BuildTextStyle treats both as an IModelHost (for
        /// AdjustedColor) and as an IReadonlyDeviceService (for the local device), so that one
        /// object must implement both.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFontSource(object services)
        {
            return ((global::ServiceHost.AppServices)services).DeviceService;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadModel(object host)
        {
            return ((IModelHost)host).Model;
        }

        /// <summary>
        /// The model must be an HMIProjectModel; its AdjustedColor int is passed unchanged into
        /// every ParseColor call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadAdjustedColor(object model)
        {
            return ((FenviDor.Hmi.Models.Device.HMIProjectModel)model).AdjustedColor;
        }

        /// <summary>
        /// ReadReverseColor casts the result of GetLocalDevice to ILocalDevice, so a null device
        /// fails there with NullReferenceException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadLocalDevice(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ReverseColor;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFontColor(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).FontColor;
        }

        /// <summary>
        /// color must be a string. The conversion to a uint, including how adjustedColor and
        /// reverseColor alter it, is left entirely to ColorHelper.ToColor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ParseColor(object color, global::System.Int32 adjustedColor, global::System.Boolean reverseColor)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, adjustedColor, reverseColor);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadHorizontalScaling(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).HorizontalScaling;
        }

        /// <summary>
        /// Unlike the double overload, an int needs no rounding; it fails only for a value outside
        /// 0..65535.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUShort(int value)
        {
            return global::System.Convert.ToUInt16(value);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUShortFromObject(object value)
        {
            return global::System.Convert.ToUInt16(value);
        }

        /// <summary>
        /// Casts the writer to ChildRecordWriter and returns its child, which the caller casts to
        /// ChildNode to store the shadow offsets.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplayBinding(object writer)
        {
            return ((global::Serialization.Nodes.ChildRecordWriter)writer).GetChild();
        }

        /// <summary>
        /// The range is -32768..32767; through Convert, a numeric string is also accepted and a
        /// fractional value is rounded.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToShort(object value)
        {
            return global::System.Convert.ToInt16(value);
        }

        /// <summary>
        /// ParseColor casts this value to string, so it must be in the same string form as
        /// FontColor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadShadowColor(object font)
        {
            return ((FenviDor.Hmi.Font.IReadonlyFont)font).ShadowColor;
        }
    }
}

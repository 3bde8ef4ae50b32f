/*
 * Turns a data-sample channel model, with an optional CSV header format, into a TChBkInf record.
 * BuildChannelInfo first sets flag bits from the channel's type and address width, resolves the
 * comment text and compiles the address through the build context's services. When a header is
 * given, it then attaches a DataFmt whose digit counts and printf-style specifier come from the
 * header's data type, using ResolveDataType and GetFormatSpecifier.
 */
namespace DataFormatting
{
    using AddressCompiler;
    using BuildContexts;
    using BuildServices;
    using Torvoto;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using LocalizationTables;
    using System;
    using TextLibrary;

    internal static class BuildContextFormatter
    {
        /// <summary>
        /// Types that ResolveDataType matches by name; a header type whose text is not in this list
        /// is treated as UInt16.
        /// </summary>
        private static readonly DataType[] KnownDataTypes =
        {
            DataType.UInt16,
            DataType.Int16,
            DataType.UInt32,
            DataType.Int32,
            DataType.BCD16,
            DataType.BCD32,
            DataType.Float,
            DataType.Double,
            DataType.String,
            DataType.Hex16,
            DataType.Hex32,
            DataType.Binary16,
            DataType.Binary32,
            DataType.UInt64,
            DataType.Int64,
            DataType.Bit,
        };

        public static TChBkInf BuildChannelInfo(this object channel, object buildContext, object headerFormat)
        {
            // Only buildContext is checked here; the casts below throw InvalidCastException unless
            // channel is a DataSampleChannelNonSerialItemModel and headerFormat is a
            // CSVHeaderFormatModel or null.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            var item = (DataSampleChannelNonSerialItemModel)channel;
            var services = ((BuildContexts.IBuildContext)buildContext).Services;

            var info = new TChBkInf();
            // These flags are set on every result, with or without a header format.
            info._flag |= 2u;
            BitHelper.SetBitOn(ref info._flag, 8);
            ApplyTypeFlags(item, info);

            var addressType = item.Address.AddressType;
            // Multiplication binds before the shift, so the byte width lands at bit 16 and up: a
            // word address of 3 words stores 6 << 16 = 393216, and any other address type stores 1
            // << 16.
            info._flag |= (uint)(addressType == AddressType.Word ? item.WordCount * 2 << 16 : 65536);

            var textLibrary = services.TextLibraryService();
            info._str = textLibrary.GetTStr(LocalizationTables.LocalizationTableBuilder.ToSingleTextLibItem(item.Comment, services.TextLibraryContext()));

            // The address is compiled from NewAddress, not from the Address field used for the
            // width above.
            info._smp = AddressCompiler.RegisterCompiler.BuildAddressValue(
                item.NewAddress,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache(),
                false);

            // Without a header, _fmt is left unset and bit 9 stays off.
            if (headerFormat == null)
                return info;

            var header = (CSVHeaderFormatModel)headerFormat;
            // The header's type is matched by its string form.
            DataType dataType = ResolveDataType(header.DataType);

            int integerPlaces;
            int decimalPlaces = 0;
            // Unsigned, BCD, hex and binary types take IntergerPlace as given, while signed and
            // floating types get one more, so IntergerPlace 5 becomes 6. String, Bit and any other
            // type fall to the default of 2 integer places and 0 decimals.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.BCD16:
                case DataType.BCD32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.UInt64:
                    integerPlaces = header.IntergerPlace;
                    decimalPlaces = header.DecimalPlace;
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Float:
                case DataType.Double:
                case DataType.Int64:
                    integerPlaces = header.IntergerPlace + 1;
                    decimalPlaces = header.DecimalPlace;
                    break;
                default:
                    integerPlaces = 2;
                    break;
            }

            // Convert.ToUInt32 throws OverflowException if a header supplies a negative place
            // count.
            var format = new DataFmt
            {
                _nInts = Convert.ToUInt32(integerPlaces),
                _nDecs = Convert.ToUInt32(decimalPlaces),
            };
            format.Fmt = GetFormatSpecifier(dataType);

            // The leading-zero flag is applied only to numeric types; String and Bit ignore
            // IsLeadZero.
            if (dataType != DataType.String && dataType != DataType.Bit && header.IsLeadZero)
                BitHelper.SetBitOn(ref format._datFlg, 3);

            info._fmt = format;
            // Bit 9 is set only on this path, alongside a filled _fmt.
            BitHelper.SetBitOn(ref info._flag, 9);
            return info;
        }

        /// <summary>
        /// ORs a type code into bits 12 to 14: 1 &lt;&lt; 12 for signed, 2 for unsigned and hex, 3
        /// for Float, 4 for Double, 5 for BCD, and 6 for String, while Bit adds nothing. Binary16
        /// and Binary32 fall to the default case and throw, although the header path formats them.
        /// </summary>
        private static void ApplyTypeFlags(DataSampleChannelNonSerialItemModel channel, TChBkInf info)
        {
            switch (channel.ChannelType)
            {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                    info._flag |= 4096u;
                    break;
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.UInt64:
                    info._flag |= 8192u;
                    break;
                case DataType.Float:
                    info._flag |= 12288u;
                    break;
                case DataType.Double:
                    info._flag |= 16384u;
                    break;
                case DataType.BCD16:
                case DataType.BCD32:
                    info._flag |= 20480u;
                    break;
                case DataType.String:
                    info._flag |= 24576u;
                    break;
                case DataType.Bit:
                    break;
                default:
                    throw new InvalidOperationException("未知的数据类型：" + channel.ChannelType.ToString());
            }
        }

        private static DataType ResolveDataType(object value)
        {
            // A null value throws NullReferenceException here.
            string text = value.ToString();
            foreach (DataType candidate in KnownDataTypes)
            {
                if (text == candidate.ToString())
                    return candidate;
            }
            return DataType.UInt16;
        }

        /// <summary>
        /// Maps each type to a printf-style specifier: signed types and Bit share %d, unsigned and
        /// BCD share %u, and any unlisted type yields an empty string.
        /// </summary>
        public static string GetFormatSpecifier(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Int16:
                    return "%d";
                case DataType.UInt16:
                    return "%u";
                case DataType.Int32:
                    return "%d";
                case DataType.UInt32:
                    return "%u";
                case DataType.BCD16:
                    return "%u";
                case DataType.BCD32:
                    return "%u";
                case DataType.Hex16:
                    return "%x";
                case DataType.Hex32:
                    return "%x";
                case DataType.Binary16:
                    return "%b";
                case DataType.Binary32:
                    return "%b";
                case DataType.Float:
                    return "%f";
                case DataType.Double:
                    return "%lf";
                case DataType.Int64:
                    return "%lld";
                case DataType.UInt64:
                    return "%llu";
                case DataType.String:
                    return "%S8";
                case DataType.Bit:
                    return "%d";
                default:
                    return "";
            }
        }
    }
}

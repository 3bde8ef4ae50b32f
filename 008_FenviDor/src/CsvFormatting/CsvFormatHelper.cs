/*
 * Builds a channel info record for a CSV data-sample channel from the channel model, a build
 * context and an optional CSV header format. BuildChannelInfo sets flag bits, encodes the
 * channel's own type through ApplyInfoFlags, and resolves the comment text and sample address
 * through services taken from the build context. When a header format is given, its data-type name
 * is matched to a DataType, which picks the digit counts and the format specifier attached to the
 * record.
 */
using System;
using BuildContexts;
using DeviceHosting;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations.DataSample;
using TextLibraries;
using u1FLD1kVVoibeGSWTtM;
using VariableFactories;
using DataType = FenviDor.Hmi.DataType;

namespace CsvFormatting
{
    internal static class CsvFormatHelper
    {
        /// <summary>
        /// Candidate types that ToDataType compares by name, in order; the first whose name matches
        /// wins.
        /// </summary>
        private static readonly DataType[] KnownDataTypes =
        {
            DataType.UShort,
            DataType.Short,
            DataType.UInt32,
            DataType.Int32,
            DataType.Bcd16,
            DataType.Bcd32,
            DataType.Float,
            DataType.Double,
            DataType.String,
            DataType.Hex16,
            DataType.Hex32,
            DataType.Binary16,
            DataType.Binary32,
            DataType.UQword,
            DataType.Qword,
            DataType.Bool
        };

        /// <summary>
        /// The context is required; the header format is optional and, when null, leaves the
        /// display format unset.
        /// </summary>
        public static TChBkInf BuildChannelInfo(this object item, object buildContext, object headerFormat)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var channel = (DataSampleChannelNonSerialItemModel)item;
            var services = (StudioServiceContainer)((BuildContext)buildContext).Services;

            var info = new TChBkInf();
            info._flag |= 2u;
            BitHelper.SetBitOn(ref info._flag, 8);
            ApplyInfoFlags(channel, info);
            // Packs a size into the bits from 16 up: twice the word count for word addresses
            // (WordCount 3 gives 6 << 16), otherwise 1 << 16. Multiplication binds tighter than
            // the shift.
            info._flag |= (uint)(((AddressModel)channel.Address).AddressType == AddressType.Word
                ? channel.WordCount * 2 << 16
                : 1 << 16);
            info._str = ((TextLibrary2)services.GetTextLibService()).GetTStr(
                (TxtLibItm)LocalizationKeys.Hmm18WYA1g(channel.Comment, services.GetTextLibraryData()));
            info._smp = RegisterAddressBuilder.TQXmrQZSqM(
                channel.NewAddress,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.PPgnCCAGGI(),
                services.GetTagLibraryUpdater(),
                false);

            // With no header format the record is returned without a format and without bit 9.
            if (headerFormat == null)
            {
                return info;
            }

            var format = (CSVHeaderFormatModel)headerFormat;
            DataType dataType = ToDataType(format.DataType);
            int integerPlaces;
            int decimalPlaces = 0;
            // Signed and floating types get one more integer place than the header asks for, so
            // IntergerPlace 5 becomes 6 for Short. Unsigned, BCD, hex and binary types keep the
            // header's counts. String, Bool and any other type get 2 integer places and no
            // decimals.
            switch (dataType)
            {
                case DataType.UShort:
                case DataType.UInt32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.UQword:
                    integerPlaces = format.IntergerPlace;
                    decimalPlaces = format.DecimalPlace;
                    break;
                case DataType.Short:
                case DataType.Int32:
                case DataType.Float:
                case DataType.Double:
                case DataType.Qword:
                    integerPlaces = format.IntergerPlace + 1;
                    decimalPlaces = format.DecimalPlace;
                    break;
                case DataType.String:
                case DataType.Bool:
                default:
                    integerPlaces = 2;
                    break;
            }

            var dataFmt = new DataFmt
            {
                _nInts = Convert.ToUInt32(integerPlaces),
                _nDecs = Convert.ToUInt32(decimalPlaces)
            };
            dataFmt.Fmt = GetFormatSpecifier(dataType);
            // The leading-zero bit is never set for String or Bool, even if the header asks for
            // it.
            if (dataType != DataType.String && dataType != DataType.Bool && format.IsLeadZero)
            {
                BitHelper.SetBitOn(ref dataFmt._datFlg, 3);
            }

            info._fmt = dataFmt;
            // Bit 9 is set only on this path, together with the attached format.
            BitHelper.SetBitOn(ref info._flag, 9);
            return info;
        }

        /// <summary>
        /// ORs a type code into the bits from 12 up of info._flag; several types share a code, such
        /// as both BCD sizes using 5. Bool adds nothing. Binary16, Binary32 and any unlisted type
        /// throw, so a channel of those types can't be built.
        /// </summary>
        internal static void ApplyInfoFlags(DataSampleChannelNonSerialItemModel channel, TChBkInf info)
        {
            DataType channelType = channel.ChannelType;
            switch (channelType)
            {
                case DataType.UShort:
                case DataType.UInt32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.UQword:
                    info._flag |= 2u << 12;
                    break;
                case DataType.Short:
                case DataType.Int32:
                case DataType.Qword:
                    info._flag |= 1u << 12;
                    break;
                case DataType.Bcd16:
                case DataType.Bcd32:
                    info._flag |= 5u << 12;
                    break;
                case DataType.Float:
                    info._flag |= 3u << 12;
                    break;
                case DataType.Double:
                    info._flag |= 4u << 12;
                    break;
                case DataType.String:
                    info._flag |= 6u << 12;
                    break;
                case DataType.Bool:
                    break;
                default:
                    throw new InvalidOperationException("未知的数据类型：" + channelType.ToString());
            }
        }

        /// <summary>
        /// Matches the header value's ToString text against the known type names. A name with no
        /// match falls back to UShort instead of failing.
        /// </summary>
        private static DataType ToDataType(object headerDataType)
        {
            string name = headerDataType.ToString();
            foreach (DataType dataType in KnownDataTypes)
            {
                if (name == dataType.ToString())
                {
                    return dataType;
                }
            }

            return DataType.UShort;
        }

        /// <summary>
        /// Maps a type to a printf-style specifier; signed and unsigned integers share %d and %u
        /// across widths. Any unlisted type yields an empty string.
        /// </summary>
        public static string GetFormatSpecifier(DataType a)
        {
            switch (a)
            {
                case DataType.Short: return "%d";
                case DataType.UShort: return "%u";
                case DataType.Int32: return "%d";
                case DataType.UInt32: return "%u";
                case DataType.Bcd16: return "%u";
                case DataType.Bcd32: return "%u";
                case DataType.Hex16: return "%x";
                case DataType.Hex32: return "%x";
                case DataType.Binary16: return "%b";
                case DataType.Binary32: return "%b";
                case DataType.Float: return "%f";
                case DataType.Double: return "%lf";
                case DataType.Qword: return "%lld";
                case DataType.UQword: return "%llu";
                case DataType.String: return "%S8";
                case DataType.Bool: return "%d";
                default: return "";
            }
        }
    }
}

/*
 * Turns a sampled-data channel model into a TChBkInf build record that holds a packed flag word, a
 * localized label string and, when a CSV header format is supplied, a numeric display format.
 * CreateBuildInfo drives the work. It sets a base flag, calls SetTypeFlags to encode the channel's
 * own type, packs the word count and resolves the comment text through the build context's text
 * library. If a header format is given, it maps that format's data type with ToDataType, picks
 * digit counts and a printf-style specifier from GetFormatSpecifier, and attaches the format. The
 * channel type and the header data type are read from different objects, so they can differ.
 */
using BuildContexts;
using DeviceHosting;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations.DataSample;
using System;

namespace DataFormatting
{
    internal static class DataFormatHelper
    {
        /// <summary>
        /// 根据CSV通道链信息组织格式描述字符串
        /// </summary>
        public static TChBkInf CreateBuildInfo(this DataSampleChannelModel csvChanenl, BuildContext buildContext, CSVHeaderFormatModel sampleConfig)
        {
            // Only buildContext is required up front; a null sampleConfig is handled further down
            // by returning the record without a format.
            if (null == buildContext)
            {
                throw new ArgumentNullException("buildContext");
            }

            var buildChannel = new TChBkInf();

            buildChannel._flag |= 0x0002;
            // SetTypeFlags throws InvalidOperationException for channel types it does not list,
            // such as Bool16, Bool32 and Int128, so those fail here before any text lookup.
            SetTypeFlags(csvChanenl, buildChannel);
            // Multiplication binds tighter than the shift, so this is (WordCount * 2) << 16. For
            // example, WordCount 2 gives 4 << 16 = 0x40000, which places the doubled count in bits
            // 16 and up.
            buildChannel._flag |= (uint)(csvChanenl.WordCount * 2 << 16);

            // Both casts expect these concrete service types; any other implementation throws
            // InvalidCastException here.
            var services = (StudioServiceContainer)buildContext.Services;
            var textLibrary = (TextLibrary2)services.GetTextLibService();
            // The channel comment and the services' text library data are turned into a TxtLibItm,
            // which the text library then converts into the stored string.
            buildChannel._str = textLibrary.GetTStr((TxtLibItm)LocalizationKeys.Hmm18WYA1g(csvChanenl.Comment, services.GetTextLibraryData()));

            // Without a header format, _fmt is left unset and bit 9 of the flag word stays clear.
            if (null == sampleConfig)
            {
                return buildChannel;
            }

            // These defaults of 2 integer places and 0 decimals remain in use for String, Int128
            // and any type the switch does not list.
            int intPos = 2;
            int decPos = 0;
            DataType type = ToDataType(sampleConfig.DataType);

            switch (type)
            {
                case DataType.Unsinged16:
                case DataType.Unsigned32:
                case DataType.UBCD16:
                case DataType.UBCD32:
                case DataType.UInt64:
                case DataType.UnsignedInt8:
                case DataType.Bool16:
                case DataType.Bool32:
                case DataType.UnixTimeStamp32:
                    intPos = sampleConfig.IntergerPlace;
                    decPos = sampleConfig.DecimalPlace;
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Single:
                case DataType.Double:
                case DataType.Int64:
                    // Signed and floating types get one more integer place than the unsigned
                    // group. For example, IntergerPlace 5 gives intPos 6.
                    intPos = sampleConfig.IntergerPlace + 1;
                    decPos = sampleConfig.DecimalPlace;
                    break;
                case DataType.String:
                case DataType.Int128:
                    // String and Int128 ignore the configured places, so decPos stays 0.
                    intPos = 2;
                    break;
                default:
                    break;
            }

            // Convert.ToUInt32 throws OverflowException if a configured place count is negative.
            var dataFmt = new DataFmt()
            {
                _nInts = Convert.ToUInt32(intPos),
                _nDecs = Convert.ToUInt32(decPos)
            };

            dataFmt.Fmt = GetFormatSpecifier(type);

            // The leading-zero option sets bit 3 of _datFlg only for numeric types. String and
            // Int128 never get it, even when IsLeadZero is true.
            if (type != DataType.String && type != DataType.Int128 && sampleConfig.IsLeadZero)
            {
                BitHelper.SetBitOn(ref dataFmt._datFlg, 3);
            }

            buildChannel._fmt = dataFmt;
            // Bit 9 is set only on this path, after _fmt has been assigned.
            BitHelper.SetBitOn(ref buildChannel._flag, 9);
            return buildChannel;
        }

        /// <summary>
        /// ORs a type code into bits 12–14: 1 for signed integers, 2 for unsigned including
        /// UnsignedInt8 and UnixTimeStamp32, 3 for Single, 4 for Double, 5 for BCD and 6 for
        /// String. Because it ORs rather than replaces, those bits are expected to be clear on
        /// entry; CreateBuildInfo has set only 0x0002 before calling it.
        /// </summary>
        private static void SetTypeFlags(DataSampleChannelModel csvChanenl, TChBkInf buildChannel)
        {
            switch (csvChanenl.ChannelType)
            {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                    buildChannel._flag = buildChannel._flag | (uint)0x1000;
                    break;
                case DataType.Unsinged16:
                case DataType.UnsignedInt8:
                case DataType.Unsigned32:
                case DataType.UInt64:
                case DataType.UnixTimeStamp32:
                    buildChannel._flag = buildChannel._flag | (uint)0x2000;
                    break;
                case DataType.Single:
                    buildChannel._flag = buildChannel._flag | (uint)0x3000;
                    break;
                case DataType.Double:
                    buildChannel._flag = buildChannel._flag | (uint)0x4000;
                    break;
                case DataType.UBCD16:
                case DataType.UBCD32:
                    buildChannel._flag = buildChannel._flag | (uint)0x5000;
                    break;
                case DataType.String:
                    buildChannel._flag = buildChannel._flag | (uint)0x6000;
                    break;
                default:
                    throw new InvalidOperationException("未知的数据类型：" + csvChanenl.ChannelType.ToString());
            }
        }

        /// <summary>
        /// Matches on the string form, so it accepts either the enum value itself or its name as a
        /// string. Any unmatched value falls back to Unsinged16 instead of throwing. A null
        /// argument throws on ToString.
        /// </summary>
        private static DataType ToDataType(object dataType)
        {
            DataType dataTypeEnum;

            if (dataType.ToString() == DataType.Unsinged16.ToString())
            {
                dataTypeEnum = DataType.Unsinged16;
            }
            else if (dataType.ToString() == DataType.Unsigned32.ToString())
            {
                dataTypeEnum = DataType.Unsigned32;
            }
            else if (dataType.ToString() == DataType.Int16.ToString())
            {
                dataTypeEnum = DataType.Int16;
            }
            else if (dataType.ToString() == DataType.Int32.ToString())
            {
                dataTypeEnum = DataType.Int32;
            }
            else if (dataType.ToString() == DataType.Single.ToString())
            {
                dataTypeEnum = DataType.Single;
            }
            else if (dataType.ToString() == DataType.Double.ToString())
            {
                dataTypeEnum = DataType.Double;
            }
            else if (dataType.ToString() == DataType.UBCD16.ToString())
            {
                dataTypeEnum = DataType.UBCD16;
            }
            else if (dataType.ToString() == DataType.UBCD32.ToString())
            {
                dataTypeEnum = DataType.UBCD32;
            }
            else if (dataType.ToString() == DataType.String.ToString())
            {
                dataTypeEnum = DataType.String;
            }
            else if (dataType.ToString() == DataType.Bool16.ToString())
            {
                dataTypeEnum = DataType.Bool16;
            }
            else if (dataType.ToString() == DataType.Bool32.ToString())
            {
                dataTypeEnum = DataType.Bool32;
            }
            else if (dataType.ToString() == DataType.UnsignedInt8.ToString())
            {
                dataTypeEnum = DataType.UnsignedInt8;
            }
            else if (dataType.ToString() == DataType.Int64.ToString())
            {
                dataTypeEnum = DataType.Int64;
            }
            else if (dataType.ToString() == DataType.UInt64.ToString())
            {
                dataTypeEnum = DataType.UInt64;
            }
            else if (dataType.ToString() == DataType.Int128.ToString())
            {
                dataTypeEnum = DataType.Int128;
            }
            else if (dataType.ToString() == DataType.UnixTimeStamp32.ToString())
            {
                dataTypeEnum = DataType.UnixTimeStamp32;
            }
            else
            {
                dataTypeEnum = DataType.Unsinged16;
            }

            return dataTypeEnum;
        }

        /// <summary>
        /// Maps a data type to the printf-style specifier stored in DataFmt.Fmt. Several types
        /// share a specifier, and a type that is not listed gets an empty string.
        /// </summary>
        public static string GetFormatSpecifier(DataType type)
        {
            switch (type)
            {
                case DataType.Int16:
                    return "%d";
                case DataType.Unsinged16:
                    return "%u";
                case DataType.Int32:
                    return "%d";
                case DataType.Unsigned32:
                    return "%u";
                case DataType.UBCD16:
                    return "%u";
                case DataType.UBCD32:
                    return "%u";
                case DataType.UInt64:
                    return "%x";
                case DataType.UnsignedInt8:
                    return "%x";
                case DataType.Bool16:
                    return "%b";
                case DataType.Bool32:
                    return "%b";
                case DataType.Single:
                    return "%f";
                case DataType.Double:
                    return "%lf";
                case DataType.Int64:
                    return "%lld";
                case DataType.UnixTimeStamp32:
                    return "%llu";
                case DataType.Int128:
                    return "%d";
                default:
                    return "";
            }
        }
    }
}

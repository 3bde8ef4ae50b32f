/*
 * Converts a data-sample channel configuration and an optional CSV header format into a TChBkInf
 * record. BuildChannelInfo packs flag bits for the channel's compiled type and its byte length,
 * and resolves the channel comment through the build context's text library. When a header format
 * is given, it maps the format's data-type name onto a DataType to choose digit counts and a
 * printf-style specifier. The type flags and the format mapping accept different sets of types:
 * Binary and Bool channel types throw in the flag step, while Float is accepted there but can
 * never come from a header name.
 */
namespace DataSampleChannels
{
    using BuildContexts;
    using Torvoto;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models.Configurations.DataSample;
    using LocalizationTables;
    using System;

    /// <summary>
    /// 数据采样辅助类
    /// </summary>
    internal static class ChannelInfoBuilder
    {
        /// <summary>
        /// Header type names are matched against the names of these enum values, so a type missing
        /// here, such as Float, can never be chosen from a header and falls back to UInt16.
        /// </summary>
        private static readonly DataType[] KnownDataTypes =
        {
            DataType.UInt16,
            DataType.Int16,
            DataType.UInt32,
            DataType.Int32,
            DataType.BCD16,
            DataType.BCD32,
            DataType.Single,
            DataType.Double,
            DataType.String,
            DataType.Hex16,
            DataType.Hex32,
            DataType.Binary16,
            DataType.Binary32,
            DataType.UInt64,
            DataType.Int64,
            DataType.Bool
        };

        /// <summary>
        /// 从采样点通道配置获取采样通道结构体
        /// </summary>
        /// <param name="channel">采样点通道配置</param>
        /// <param name="buildContext">构建上下文</param>
        /// <param name="headerFormat">表头数据格式</param>
        /// <returns>采样通道结构体</returns>
        public static TChBkInf BuildChannelInfo(this object channel, object buildContext, object headerFormat)
        {
            // Only buildContext is checked here; channel and headerFormat are cast directly, so an
            // object of another type throws InvalidCastException.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            var item = (DataSampleChannelModel)channel;

            var info = new TChBkInf();
            info._flag |= 2u;
            // Adds the type code and throws for types without one before any text lookup is done.
            SetChannelFlags(item, info);
            // Multiplication binds tighter than the shift, so the word count is doubled to a byte
            // count and stored in the upper 16 bits; for WordCount 2 this ORs in 4 << 16 =
            // 0x40000.
            info._flag |= (uint)(GetWordCount(item) * 2 << 16);

            var services = ((IBuildContext)buildContext).Services;
            info._str = services.TextLibraryService().GetTStr(
                LocalizationTableBuilder.ToSingleTextLibItem(item.Comment, services.TextLibraryContext()));

            // Without a header format, _fmt is left unset and bit 9 of _flag stays clear.
            if (headerFormat == null)
                return info;

            var format = (CSVHeaderFormatModel)headerFormat;
            var dataType = ConvertToDataType(format.DataType);
            int integerPlace;
            int decimalPlace = 0;

            // ConvertToDataType only yields members of KnownDataTypes, so the default branch
            // handles just String and Bool, which get two integer places and no decimals.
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
                    integerPlace = format.IntergerPlace;
                    decimalPlace = format.DecimalPlace;
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Single:
                case DataType.Double:
                case DataType.Int64:
                    // 有符号类型多留一位符号位
                    integerPlace = format.IntergerPlace + 1;
                    decimalPlace = format.DecimalPlace;
                    break;
                default:
                    integerPlace = 2;
                    break;
            }

            // Convert.ToUInt32 throws OverflowException if a place count is negative; for example,
            // Int32 with IntergerPlace 5 and DecimalPlace 2 gives _nInts 6 and _nDecs 2.
            var dataFormat = new DataFmt
            {
                _nInts = Convert.ToUInt32(integerPlace),
                _nDecs = Convert.ToUInt32(decimalPlace)
            };
            dataFormat.Fmt = GetFormatSpecifier(dataType);

            // Bit 3 of _datFlg is set from IsLeadZero only for numeric types; String and Bool
            // ignore that setting.
            if (dataType != DataType.String && dataType != DataType.Bool && format.IsLeadZero)
                BitHelper.SetBitOn(ref dataFormat._datFlg, 3);

            info._fmt = dataFormat;
            // Bit 9 is set only on this path, after _fmt has been filled.
            BitHelper.SetBitOn(ref info._flag, 9);
            return info;
        }

        /// <summary>
        /// 按采样通道数据类型设置类型标志
        /// </summary>
        /// <param name="channel">采样点通道配置</param>
        /// <param name="info">采样通道结构体</param>
        private static void SetChannelFlags(DataSampleChannelModel channel, TChBkInf info)
        {
            // Maps the configured channel type to its compiled DataType, then ORs a type code from
            // 1 to 6 into bits 12 to 14; Binary16, Binary32 and Bool have no code and reach the
            // throw.
            switch (AddressCompiler.RegisterCompiler.ToCompiledType(channel.ChannelType))
            {
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                    info._flag |= 0x1000u;
                    break;
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.UInt64:
                    info._flag |= 0x2000u;
                    break;
                case DataType.Single:
                case DataType.Float:
                    info._flag |= 0x3000u;
                    break;
                case DataType.Double:
                    info._flag |= 0x4000u;
                    break;
                case DataType.BCD16:
                case DataType.BCD32:
                    info._flag |= 0x5000u;
                    break;
                case DataType.String:
                    info._flag |= 0x6000u;
                    break;
                default:
                    throw new InvalidOperationException("未知的数据类型：" + channel.ChannelType.ToString());
            }
        }

        /// <summary>
        /// 获得采样通道点数据字段总字数
        /// </summary>
        /// <param name="item">数据采样配置实例</param>
        /// <returns>数据字数</returns>
        internal static int GetWordCount(DataSampleChannelModel item) => item.WordCount;

        /// <summary>
        /// 按名称获得采样点数据类型
        /// </summary>
        /// <param name="value">表头数据类型</param>
        /// <returns>采样点数据类型</returns>
        private static DataType ConvertToDataType(object value)
        {
            // A null value throws NullReferenceException here; the comparison is ordinal and
            // case-sensitive, so "Int32" matches but "int32" falls back to UInt16.
            var text = value.ToString();
            foreach (var dataType in KnownDataTypes)
            {
                if (text == dataType.ToString())
                    return dataType;
            }
            // An unrecognised header data type falls back to UInt16 rather than failing, so it is
            // formatted as unsigned with the configured digit counts.
            return DataType.UInt16;
        }

        /// <summary>
        /// 获得采样通道点数据的格式化字符
        /// </summary>
        /// <param name="dataType">采样点数据类型</param>
        /// <returns>采样点数据格式化</returns>
        public static string GetFormatSpecifier(DataType dataType) //ReSharper disable StringLiteralTypo
        {
            // Returns printf-style conversion specifiers; String and any type not listed get an
            // empty string, and Bool prints as a signed decimal.
            switch (dataType)
            {
                case DataType.Int16: return "%d";
                case DataType.UInt16: return "%u";
                case DataType.Int32: return "%d";
                case DataType.UInt32: return "%u";
                case DataType.BCD16: return "%u";
                case DataType.BCD32: return "%u";
                case DataType.Hex16: return "%x";
                case DataType.Hex32: return "%x";
                case DataType.Binary16: return "%b";
                case DataType.Binary32: return "%b";
                case DataType.Single: return "%f";
                case DataType.Double: return "%lf";
                // The ll length modifier marks the 64-bit integer types, as l does for Double.
                case DataType.Int64: return "%lld";
                case DataType.UInt64: return "%llu";
                case DataType.Bool: return "%d";
                default: return "";
            }
        }
        //ReSharper restore StringLiteralTypo
    }
}

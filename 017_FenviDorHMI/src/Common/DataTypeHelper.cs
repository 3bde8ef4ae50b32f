/*
 * Static helpers that describe and coerce the HMI DataType values: a membership check against a
 * DataTypeCase collection, a bit width per type, digit-count limits for the integer and fractional
 * parts, full and digit-limited min/max bounds, conversion of a value into the CLR type used for
 * each DataType, and formatting of a raw value with an implied decimal point. GetMinMaxValue is
 * the only caller of the private builders GetActualValue, GetSingleValue, GetDoubleValue,
 * GetHexValue and GetInt64Value. Each builder turns a digit count into a bound by writing a string
 * of 9s, Fs or 1s and parsing it. Bounds and converted values come back boxed as object, so
 * callers must unbox to the exact type each case creates, for example UInt32 for Hex16 in
 * GetMinMaxValue. No state is kept between calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace FenviDor.Hmi.Common
{
    /// <summary>
    /// 数据类型控制扩展方法类
    /// </summary>
    public static class DataTypeHelper
    {
        /// <summary>
        /// 判断数据类型是否包含在范围内
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="dataTypeCase">数据类型范围</param>
        /// <returns>true为通过验证，false为验证失败</returns>
        public static bool IsInRange(this DataType dataType, FenviDor.Models.HMI.DataTypeCase dataTypeCase)
        {
            // Fetch gives a collection keyed by DataType for the chosen case, and the check is
            // only key membership.
            return FenviDor.Models.HMI.DataTypeCollection.Fetch(dataTypeCase).ContainsKey(dataType);
        }

        /// <summary>
        /// 根据数据类型返回其占用bit位
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static int GetBit(this DataType dataType)
        {
            // Widths: the 16-bit word types and String give 16, the doubleword types and Single
            // give 32, and Double and both 64-bit integers give 64.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Int16:
                case DataType.BCD16:
                case DataType.String:
                case DataType.Hex16:
                case DataType.Binary16:
                    return 16;
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.BCD32:
                case DataType.Single:
                case DataType.Hex32:
                case DataType.Binary32:
                    return 32;
                case DataType.Double:
                case DataType.UInt64:
                case DataType.Int64:
                    return 64;
                // Bool and any DataType without its own case both yield 2.
                case DataType.Bool:
                    return 2;
                default:
                    return 2;
            }
        }
        /// <summary>
        /// 返回整数位和小数位长度
        /// </summary>
        /// <param name="parameter">MinMaxLength 枚举值</param>
        /// <param name="type">数据类型</param>
        /// <param name="sub">小数位长度</param>
        /// <returns></returns>
        public static int DataTypeToMinMaxLength(MinMaxLength parameter, DataType type, int sub)
        {
            // result stays 0 for any DataType without a case here, such as String, so such types
            // get no digit allowance.
            int result = 0;
            MinMaxLength len = parameter;
            switch (type)
            {
                #region WORD
                // Pattern shared by most cases: MinInt and MinDec give 1 when sub is 0 and 0
                // otherwise, while MaxInt and MaxDec give the type's digit capacity minus sub. For
                // Int16 the capacity is 5, so sub 2 gives MaxInt 3 and MinInt 0. At most one of
                // the four ifs matches a given len.
                case DataType.Int16:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 5 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 5 - sub;
                    }
                    break;
                case DataType.UInt16:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 5 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 5 - sub;
                    }
                    break;
                #endregion
                #region DWORD
                // The doubleword integers use a capacity of 10 digits, so for example Int32 with
                // sub 4 gives a MaxInt of 6.
                case DataType.UInt32:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 10 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 10 - sub;
                    }
                    break;
                case DataType.Int32:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 10 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 10 - sub;
                    }
                    break;
                #endregion
                #region Real
                // Single differs from the integer pattern only in MinInt, which is 1 whatever sub
                // is.
                case DataType.Single:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = 1;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 10 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 10 - sub;
                    }
                    break;
                #endregion
                #region Long Real
                // Double uses 19 digits. MinInt is fixed at 1 and MinDec at 0, so sub only lowers
                // the maxima, e.g. sub 5 gives 14.
                case DataType.Double:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = 1;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 19 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 19 - sub;
                    }
                    break;
                #endregion
                #region BCD
                // BCD capacity is one decimal digit per nibble: 4 digits for BCD16 and 8 for
                // BCD32.
                case DataType.BCD16:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 4 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 4 - sub;
                    }
                    break;
                case DataType.BCD32:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 8 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 8 - sub;
                    }
                    break;
                #endregion
                #region Word HEX
                // Hex capacity counts hexadecimal digits: 4 for Hex16 and 8 for Hex32.
                case DataType.Hex16:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 4 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 4 - sub;
                    }
                    break;
                case DataType.Hex32:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 8 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 8 - sub;
                    }
                    break;
                // Binary capacity counts bits: 16 for Binary16 and 32 for Binary32, so sub 0 gives
                // a MaxInt of 16.
                case DataType.Binary16:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 16 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 16 - sub;
                    }
                    break;
                case DataType.Binary32:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 32 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 32 - sub;
                    }
                    break;
                    #endregion
                #region ULONG 
                // Both 64-bit integers share the 19-digit capacity of Double but keep the
                // sub-dependent minimum of the other integer cases.
                case DataType.UInt64:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 19 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 19 - sub;
                    }
                    break;
                #endregion
                #region Long
                case DataType.Int64:
                    if (len == MinMaxLength.MinInt)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxInt)
                    {
                        result = 19 - sub;
                    }
                    if (len == MinMaxLength.MinDec)
                    {
                        result = sub == 0 ? 1 : 0;
                    }
                    if (len == MinMaxLength.MaxDec)
                    {
                        result = 19 - sub;
                    }
                    break;

                #endregion
                #region BOOL
                // Bool gets 0 for every len, whatever sub is.
                case DataType.Bool:
                    result = 0;
                    break;
                #endregion
            }
            // No clamping is applied, so a sub above the capacity yields a negative count, e.g.
            // Int16 MaxInt with sub 7 gives -2.
            return result;
        }
        /// <summary>
        /// 返回数据类型MAX MIN值
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="dataType"></param>
        public static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            // Each case boxes both bounds in the CLR type chosen for that DataType, and a boxed
            // UInt16 unboxes only as ushort.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Hex16:
                case DataType.Binary16:
                    // Hex16 and Binary16 are bounded exactly like UInt16, from 0 to 65535.
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(65535);
                    break;
                case DataType.Int16:
                    min = Convert.ToInt16(-32768);
                    max = Convert.ToInt16(32767);
                    break;
                // UInt and Int (the combined indicator's types) have the ranges VariableValueScopeConverter gives them.
                case DataType.UInt:
                case DataType.UInt32:
                case DataType.Hex32:
                case DataType.Binary32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(4294967295);
                    break;
                case DataType.Int:
                case DataType.Int32:
                    min = Convert.ToInt32(-2147483648);
                    max = Convert.ToInt32(2147483647);
                    break;
                // BCD bounds are the largest all-nines values for the digit count: 4 digits for
                // BCD16 and 8 for BCD32, boxed as UInt16 and UInt32.
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    break;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    break;
                // Single is bounded by the Int32 range converted to float, roughly plus or minus
                // 2.147e9, not by float's own limits.
                case DataType.Single:
                    min = Convert.ToSingle(int.MinValue);
                    max = Convert.ToSingle(int.MaxValue);
                    break;
                // String has no numeric range, so both bounds are empty strings and callers must
                // check the type before comparing.
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // The literal 10000000000000000000 exceeds long, so it is a ulong constant. It is
                // converted to double, giving plus or minus 1e19, and negated for min.
                case DataType.Double:
                    min = -Convert.ToDouble(10000000000000000000);
                    max = Convert.ToDouble(10000000000000000000);
                    break;
                case DataType.UInt64:
                    min = Convert.ToUInt64(0);
                    max = Convert.ToUInt64(UInt64.MaxValue);
                    break;
                case DataType.Int64:
                    min = Convert.ToInt64(Int64.MinValue);
                    max = Convert.ToInt64(Int64.MaxValue);
                    break;
                // Bool, like String, reports empty-string bounds.
                case DataType.Bool:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // Any other DataType throws InvalidEnumArgumentException carrying the parameter
                // name and the numeric enum value, so both out values are set on every path that
                // returns.
                default:
                    throw new InvalidEnumArgumentException("dataType", (int)dataType, typeof(DataType));
            }
        }

        /// <summary>
        /// 根据整数和小数位长度相加值，返回实际的MAX MIN值
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="integerValue"></param>
        /// <param name="decimalValue"></param>
        /// <param name="dataType"></param>
        public static void GetMinMaxValue(out object min, out object max, int integerValue, int decimalValue, DataType dataType)
        {
            // Defaults 0 and 1 are boxed ints. They remain for String and for any DataType without
            // a case, so the result is not always of the type's own CLR type.
            min = 0;
            max = 1;
            // value is the total digit count, integer plus fractional. The decimal-based cases use
            // this sum, while the Hex, Binary, Single and Double cases read integerValue on its
            // own.
            var value = integerValue + decimalValue;
            switch (dataType)
            {
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    // GetActualValue caps the bound at value nines. For example, integer 2 plus
                    // decimal 1 gives 999 for BCD16, and 9999 itself comes back only when value is
                    // 4.
                    max = Convert.ToUInt16(GetActualValue("9999", value));
                    break;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetActualValue("99999999", value));
                    break;
                case DataType.Int16:
                    // The limit -32768 has 5 digits once its sign is dropped: value 5 gives
                    // -32768, value 3 gives -999, and 0 or more than 5 gives 0. The magnitude is
                    // negated here because GetActualValue returns it unsigned.
                    min = (Int16)(-GetActualValue(((Int16)(-32768)).ToString(), value));
                    max = Convert.ToInt16(GetActualValue(((Int16)(32767)).ToString(), value));
                    break;
                // For UInt16, value 5 gives the full 65535 and value 2 gives 99.
                case DataType.UInt16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(GetActualValue(((UInt16)(65535)).ToString(), value));
                    break;
                case DataType.Int32:
                    // Int32 follows the Int16 pattern with 10-digit limits: value 10 gives
                    // Int32.MinValue and Int32.MaxValue, and value 4 gives -9999 and 9999.
                    min = (Int32)(-GetActualValue((Int32.MinValue).ToString(), value));
                    max = Convert.ToInt32(GetActualValue((Int32.MaxValue).ToString(), value));
                    break;
                case DataType.UInt32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetActualValue((UInt32.MaxValue).ToString(), value));
                    break;
                // Hex bounds use only integerValue, as a count of hex digits. "FFFF" has 4, so
                // integerValue 4 gives 65535 and 2 gives FF, which is 255. The results are boxed
                // as UInt32 even for Hex16.
                case DataType.Hex16:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetHexValue(((UInt16)(0xffff)).ToString("X"), integerValue, "Hex"));
                    break;
                case DataType.Hex32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetHexValue(UInt32.MaxValue.ToString("X"), integerValue, "Hex"));
                    break;
                // Binary passes the same hex limit string, but GetHexValue counts four bits per
                // hex digit. So Binary16 with integerValue 16 gives 65535, and 8 gives 255.
                case DataType.Binary16:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetHexValue(((UInt16)(0xffff)).ToString("X"), integerValue, "Bin"));
                    break;
                case DataType.Binary32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(GetHexValue(UInt32.MaxValue.ToString("X"), integerValue, "Bin"));
                    break;
                // Single and Double pass the integer and fractional counts separately so the bound
                // can carry a fraction, e.g. 3 and 2 give 999.99 and -999.99. Their limit strings
                // have 10 and 20 digits.
                case DataType.Single:
                    max = Convert.ToSingle(GetSingleValue("1000000000", integerValue, decimalValue));
                    min = Convert.ToSingle(-GetSingleValue("1000000000", integerValue, decimalValue));
                    break;
                case DataType.Double:
                    min = -Convert.ToDouble(GetDoubleValue("10000000000000000000", integerValue, decimalValue));
                    max = Convert.ToDouble(GetDoubleValue("10000000000000000000", integerValue, decimalValue));
                    break;
                case DataType.UInt64:
                    min = Convert.ToUInt64(0);
                    // The UInt64 limit string has 20 digits; a smaller total such as 3 gives that
                    // many nines, here 999.
                    max = (UInt64)GetActualValue(UInt64.MaxValue.ToString(), value);
                    break;
                case DataType.Int64:
                    // GetInt64Value works on long and keeps the limit's sign, so the min needs no
                    // negation here.
                    min = Convert.ToInt64(GetInt64Value(Int64.MinValue, value));
                    max = Convert.ToInt64(GetInt64Value(Int64.MaxValue, value));
                    break;
                // String leaves the boxed int defaults 0 and 1 in place.
                case DataType.String:
                    break;
            }
        }
        /// <summary>
        /// 根据输入框实际输入的整数和小数位个数，返回实际范围值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static double GetActualValue(string value, int count)
        {
            // Length ignores a minus sign. When count equals that length the limit's magnitude is
            // returned. A shorter count gives count nines, e.g. ("9999", 2) gives 99. A count of
            // zero, or one longer than the limit, gives 0.
            string result = string.Empty;
            var length = value.Replace("-", "").Length;
            if (length == count)
            {
                return Convert.ToDouble(value.Replace("-", ""));
            }
            else if (length >= count)
            {
                for (int i = 0; i < count; i++)
                {
                    result += "9";
                }
            }
            if (!string.IsNullOrEmpty(result))
            {
                return Convert.ToDouble(result);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Single类型取最大值或最小值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit"></param>
        /// <param name="decBit"></param>
        /// <returns></returns>
        private static Single GetSingleValue(string value, int intBit, int decBit)
        {
            // Builds the bound as text: intBit nines, then a point and decBit nines when decBit is
            // positive, e.g. ("1000000000", 2, 3) gives 99.999.
            string result = string.Empty;
            var length = value.Replace("-", "").Length;
            // When intBit equals the limit's digit count, the limit itself is returned and decBit
            // is ignored, so 10 yields 1e9 with no fraction.
            if (length == intBit)
            {
                return Convert.ToSingle(value);
            }
            else if (length > intBit)
            {
                for (int i = 0; i < intBit; i++)
                {
                    result += "9";
                }
            }
            // With intBit 0, or above the limit's length, no nines come before the point, so
            // intBit 0 with decBit 2 builds ".99", which parses as 0.99.
            if (decBit > 0)
            {
                result += ".";
                for (int i = 0; i < decBit; i++)
                {
                    result += "9";
                }
            }
            // The string stays empty only when neither count adds digits, and 0 is returned then.
            if (string.IsNullOrEmpty(result))
            {
                return 0;
            }
            else
            {
                // Parsing with en-US makes '.' the decimal separator, matching the string built
                // above whatever the current culture is.
                return Convert.ToSingle(result, new System.Globalization.CultureInfo("en-US"));
            }
        }
        /// <summary>
        /// Double类型取最大值或最小值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit"></param>
        /// <param name="decBit"></param>
        /// <returns></returns>
        private static Double GetDoubleValue(string value, int intBit, int decBit)
        {
            // Same construction as GetSingleValue with a double result. With the 20-digit limit,
            // intBit 20 returns 1e19, and intBit 5 with decBit 1 gives 99999.9.
            string result = string.Empty;
            var length = value.Replace("-", "").Length;
            if (length == intBit)
            {
                return Convert.ToDouble(value);
            }
            else if (length > intBit)
            {
                for (int i = 0; i < intBit; i++)
                {
                    result += "9";
                }
            }
            if (decBit > 0)
            {
                result += ".";
                for (int i = 0; i < decBit; i++)
                {
                    result += "9";
                }
            }
            if (string.IsNullOrEmpty(result))
            {
                return 0;
            }
            else
            {
                // en-US parsing again keeps '.' as the separator.
                return Convert.ToDouble(result, new System.Globalization.CultureInfo("en-US"));
            }
        }
        /// <summary>
        /// 十六进制转十进制
        /// </summary>
        /// <param name="value"></param>
        /// <param name="intBit"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static UInt32 GetHexValue(string value, int intBit, string type)
        {
            // length counts the hex digits in the limit: 4 for 0xFFFF and 8 for UInt32.MaxValue
            // formatted with "X".
            var length = value.Length;
            string result = string.Empty;
            if (type == "Hex")
            {
                // For Hex, a matching digit count returns the full limit; otherwise intBit F
                // characters are parsed as base 16, e.g. 3 gives FFF, which is 4095.
                if (length == intBit)
                {
                    return Convert.ToUInt32(value, 16);
                }
                else
                {
                    for (int i = 0; i < intBit; i++)
                    {
                        result += "F";
                    }
                    return Convert.ToUInt32(result, 16);
                }
            }
            else if (type == "Bin")
            {
                // For Bin, intBit is a bit count and each hex digit stands for four bits, so 16
                // against "FFFF" returns the full limit. Otherwise intBit ones are parsed as base
                // 2, e.g. 5 gives 31.
                if (length * 4 == intBit)
                {
                    return Convert.ToUInt32(value, 16);
                }
                else
                {
                    for (int i = 0; i < intBit; i++)
                    {
                        result += "1";
                    }
                    return Convert.ToUInt32(result, 2);
                }
            }
            else
            {
                // Any other type string parses value itself as binary digits; the calls in this
                // class pass only "Hex" or "Bin".
                return Convert.ToUInt32(value, 2);
            }
        }
        /// <summary>
        /// 根据输入的数值位数返回实际的范围数值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static long GetInt64Value(Int64 value, int count)
        {
            string result = string.Empty;
            // The digit count ignores the sign, so Int64.MinValue and Int64.MaxValue both count
            // 19.
            var length = value.ToString().Replace("-", "").Length;
            if (length == count)
            {
                // A full count returns the limit unchanged, keeping its sign.
                return value;
            }
            else if (length >= count)
            {
                // For example, (Int64.MinValue, 4) builds 9999 here and returns -9999 below.
                for (int i = 0; i < count; i++)
                {
                    result += "9";
                }
            }
            if (string.IsNullOrEmpty(result))
            {
                // A count of 0, or above 19, builds no nines and returns 1 for either sign, so min
                // and max both come out as 1.
                return 1L;
            }
            else
            {
                // The sign of the limit is reapplied to the all-nines magnitude.
                return Convert.ToInt64(result) * (value < 0 ? -1 : 1);
            }
        }
        /// <summary>
        /// 根据数据类型分型
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static object ConvertDataType(object value, DataType dataType)
        {
            // Convert maps the value to the CLR type for each numeric DataType; a null value
            // becomes 0. Hex16 and Binary16 become UInt32 here, while GetMaxMinValue gives them
            // UInt16 bounds. Unusable input raises FormatException, InvalidCastException or
            // OverflowException, and this method does not catch them.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.BCD16:
                    return Convert.ToUInt16(value);
                case DataType.Int16:
                    return Convert.ToInt16(value);
                case DataType.UInt32:
                case DataType.BCD32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    return Convert.ToUInt32(value);
                case DataType.Int32:
                    return Convert.ToInt32(value);
                case DataType.Single:
                    return Convert.ToSingle(value);
                case DataType.Double:
                    return Convert.ToDouble(value);
                case DataType.UInt64:
                    return Convert.ToUInt64(value);
                case DataType.Int64:
                    return Convert.ToInt64(value);
                // String, Bool and any other DataType pass the value through unchanged.
                default:
                    return value;
            }
        }
        /// <summary>
        /// 根据数据类型转换为字符串，目前暂时根据对应的签名枚举值进行拆箱
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Object UnBoxingValueByDataType(DataType dataType, Object value)
        {
            // enValue starts null, but every path assigns it before the return.
            Object enValue = null;
            try
            {
                // The numeric mappings match ConvertDataType. String goes through
                // Convert.ToString, and the default case converts to Int32 instead of passing the
                // value through.
                switch (dataType)
                {
                    case DataType.UInt16:
                    case DataType.BCD16:
                        enValue = Convert.ToUInt16(value);
                        break;
                    case DataType.UInt32:
                    case DataType.BCD32:
                    case DataType.Hex16:
                    case DataType.Hex32:
                    case DataType.Binary16:
                    case DataType.Binary32:
                        enValue = Convert.ToUInt32(value);
                        break;
                    case DataType.Int16:
                        enValue = Convert.ToInt16(value);
                        break;
                    case DataType.Int32:
                        enValue = Convert.ToInt32(value);
                        break;
                    case DataType.Single:
                        enValue = Convert.ToSingle(value);
                        break;
                    case DataType.String:
                        enValue = Convert.ToString(value);
                        break;
                    case DataType.Double:
                        enValue = Convert.ToDouble(value);
                        break;
                    case DataType.UInt64:
                        enValue = Convert.ToUInt64(value);
                        break;
                    case DataType.Int64:
                        enValue = Convert.ToInt64(value);
                        break;
                    // Bool and other DataTypes without a case become Int32, e.g. true becomes 1.
                    default:
                        enValue = Convert.ToInt32(value);
                        break;
                }
            }
            catch (Exception)
            {
                // Any conversion failure returns the original object, so the result is either the
                // converted value or the input itself, never an exception.
                enValue = value;
            }
            return enValue;
        }
        /// <summary>
        /// 设置值对应的小数位
        /// </summary>
        /// <param name="limitValue"></param>
        /// <param name="DecimalPlace"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static string SetDecimalBit(object limitValue, int DecimalPlace, DataType dataType)
        {
            // Goes through decimal so any numeric box yields plain digits. For non-float types
            // those digits are read as a value scaled by 10 to the power DecimalPlace.
            string result = Convert.ToDecimal(limitValue).ToString();
            if (DecimalPlace <= 0)
            {
                return result;
            }
            // Float types are formatted with a fixed number of decimals instead, e.g. 1.5 with
            // DecimalPlace 2 gives 1.50.
            if (dataType == DataType.Single || dataType == DataType.Double)
            {
                return Convert.ToDecimal(limitValue).ToString("F" + DecimalPlace);
            }
            // For the other types the point is inserted into the integer text, e.g. 1234 with 2
            // places gives 12.34. A negative value has its sign stripped first and put back in
            // front afterwards.
            if (result.Contains("-"))
            {
                result = result.Replace("-", "");
                if (result.Length <= DecimalPlace)
                {
                    // Padding to DecimalPlace + 1 digits ensures a leading zero, e.g. -5 with 2
                    // places becomes 005 and then -0.05.
                    result = result.PadLeft(DecimalPlace + 1, '0');
                }
                result = "-" + result.Insert(result.Length - DecimalPlace, ".");
            }
            else
            {
                if (result.Length <= DecimalPlace)
                {
                    result = result.PadLeft(DecimalPlace + 1, '0');
                }
                // Same insertion for non-negative values, e.g. 7 with 3 places pads to 0007 and
                // gives 0.007.
                result = result.Insert(result.Length - DecimalPlace, ".");
            }
            return result;
        }
    }
}

/*
 * Describes the data types an HMI project works with: their bit widths, their full value ranges,
 * how many digits each allows, and value ranges narrowed to a chosen number of integer and decimal
 * digits. HmiProject_DataTypeToMinMaxLength gives the digit counts a type allows.
 * HmiProject_GetMinMaxValue turns chosen integer and decimal digit counts into boxed bounds:
 * private helpers build strings of 9s, Fs or 1s and then parse them. The conversion methods coerce
 * an object into the CLR type behind a DataType, and HmiProject_SetDecimalBit formats a value as
 * text with a fixed number of decimal places. Every member is static and none keeps state, so
 * calls can come in any order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Models.HMI;
using FenviDor.Hmi;
using ICSharpCode.Core;

/// <summary>
/// Several helpers are extension methods on DataType or object, so call sites read as
/// dataType.HmiProject_GetBit() or value.HmiProject_SetDecimalBit(2, type).
/// </summary>
public static class HmiProject_DataTypeHelper
{
    /// <summary>
    /// Units 数据类型扩展方法
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="dataTypeCase"></param>
    /// <returns></returns>
    public static bool HmiProject_IsInRange(this DataType dataType, DataTypeCase dataTypeCase)
    {
        // True when the collection returned for the given case has dataType among its keys; which
        // types each case holds is decided by DataTypeCollection.Fetch, not here.
        return DataTypeCollection.Fetch(dataTypeCase).ContainsKey(dataType);
    }

    /// <summary>
    /// Bit数
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public static int HmiProject_GetBit(this DataType dataType)
    {
        // Maps each type to its width in bits; String is given 16, the same as the 16-bit numeric
        // types.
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
            case DataType.Float:
            case DataType.Hex32:
            case DataType.Binary32:
                return 32;
            // Float counts as 32 and Double as 64, matching the IEEE 754 single and double sizes
            // the CLR uses.
            case DataType.Double:
            case DataType.UInt64:
            case DataType.Int64:
                return 64;
            // PointerGroup returns the same 2 as the default branch, so this value does not tell
            // PointerGroup apart from an unlisted type.
            case DataType.PointerGroup:
                return 2;
            default:
                return 2;
        }
    }

    /// <summary>
    /// 数据类型对应的最大和最小长度
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="type"></param>
    /// <param name="sub"></param>
    /// <returns></returns>
    public static int HmiProject_DataTypeToMinMaxLength(HmiProject_MinMaxLength parameter, DataType type, int sub)
    {
        // Starts at 0, which is what String, PointerGroup, any unlisted type and any unmatched
        // parameter value return.
        int validateValueCount = 0;
        HmiProject_MinMaxLength t = parameter;

        // Every numeric case follows one pattern with a per-type total N: MinInt and MinDec yield
        // 1 when sub is 0 and 0 otherwise, and MaxInt and MaxDec yield N − sub. The if blocks test
        // different values of t, so at most one of them assigns.
        switch (type)
        {
            case DataType.BCD16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // BCD16 has N = 4: with sub = 1, MaxInt gives 3; with sub = 0, MinInt gives 1.
                    // A sub larger than 4 gives a negative count, which is returned as it is.
                    validateValueCount = 4 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 4 - sub;
                }
                break;
            case DataType.BCD32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // BCD32 has N = 8, so sub = 2 gives 6.
                    validateValueCount = 8 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 8 - sub;
                }
                break;
            case DataType.UInt16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // UInt16 has N = 5: sub = 2 gives 3.
                    validateValueCount = 5 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 5 - sub;
                }
                break;
            case DataType.UInt32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // UInt32 has N = 10.
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Int16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Int16 uses the same total of 5 as UInt16; the sign gets no count of its own.
                    validateValueCount = 5 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 5 - sub;
                }
                break;
            case DataType.Int32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Int32 uses the same total of 10 as UInt32.
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Float:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    // Float departs from the pattern here: MinInt is 1 whatever sub is.
                    validateValueCount = 1;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Float has N = 10: sub = 4 gives 6.
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Double:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    // Double also fixes MinInt at 1 regardless of sub.
                    validateValueCount = 1;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Double has N = 19.
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    // Double is the only type whose MinDec is 0 regardless of sub.
                    validateValueCount = 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.Hex16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Hex16 has N = 4, counting hex digits.
                    validateValueCount = 4 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 4 - sub;
                }
                break;
            case DataType.Hex32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Hex32 has N = 8.
                    validateValueCount = 8 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 8 - sub;
                }
                break;
            case DataType.Binary16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Binary16 has N = 16, counting binary digits.
                    validateValueCount = 16 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 16 - sub;
                }
                break;
            case DataType.Binary32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Binary32 has N = 32: sub = 8 gives 24.
                    validateValueCount = 32 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 32 - sub;
                }
                break;
            case DataType.UInt64:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // UInt64 has N = 19.
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.Int64:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Int64 has N = 19, the same as UInt64.
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.PointerGroup:
                // PointerGroup yields 0 for every parameter value.
                validateValueCount = 0;
                break;
            default:
                break;
        }
        return validateValueCount;
    }

    /// <summary>
    /// 获取数据类型的最大值和最小值
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="dataType"></param>
    public static void HmiProject_GetMaxMinValue(out object min, out object max, DataType dataType)
    {
        // Each case boxes both bounds in the type of that case's min. A caller must unbox with
        // that exact type: (uint)max works for UInt32, but (int)max throws InvalidCastException.
        switch (dataType)
        {
            case DataType.UInt16:
            case DataType.Hex16:
            case DataType.Binary16:
                // Hex16 and Binary16 share the UInt16 range and are boxed as ushort.
                min = (ushort)0; max = (ushort)0xFFFF; break;

            case DataType.Int16:
                min = short.MinValue; max = (short)0x7FFF; break;

            case DataType.UInt32:
            case DataType.Hex32:
            case DataType.Binary32:
                // The literal 0xFFFFFFFF is a uint, which matches min.
                min = (uint)0; max = 0xFFFFFFFF; break;

            case DataType.Int32:
                min = int.MinValue; max = 0x7FFFFFFF; break;

            case DataType.BCD16:
                // BCD16 allows four decimal digits, 0 to 9999, boxed as ushort; BCD32 below allows
                // eight, boxed as uint.
                min = Convert.ToUInt16(0); max = Convert.ToUInt16(9999); break;

            case DataType.BCD32:
                min = Convert.ToUInt32(0); max = Convert.ToUInt32(99999999); break;

            case DataType.Float:
                // The Float bounds are int.MinValue and int.MaxValue converted to float.
                // 0x7FFFFFFF becomes 2147483648 because a float keeps only 24 significant bits.
                min = Convert.ToSingle(int.MinValue); max = Convert.ToSingle(0x7FFFFFFF); ; break;
            // String has no numeric range, so both bounds are empty strings.
            case DataType.String: min = string.Empty; max = string.Empty; break;

            case DataType.Double:
                // The literal exceeds long.MaxValue, so it is typed ulong; the bounds come out as
                // −1e19 and 1e19, boxed as double.
                min = -Convert.ToDouble(10000000000000000000); max = Convert.ToDouble(10000000000000000000); break;

            case DataType.UInt64:
                // 0xFFFFFFFFFFFFFFFF is a ulong literal and 0x7FFFFFFFFFFFFFFF below is a long, so
                // each matches its min.
                min = (ulong)0; max = 0xFFFFFFFFFFFFFFFF; break;

            case DataType.Int64:
                min = long.MinValue; max = 0x7FFFFFFFFFFFFFFF; break;

            case DataType.PointerGroup:
                min = string.Empty; max = string.Empty; break;
            // Any other value, including one not defined in the enum, throws
            // InvalidEnumArgumentException; throwing is the only way out that leaves the out
            // parameters unassigned.
            default: throw new System.ComponentModel.InvalidEnumArgumentException("dataType", (int)dataType, typeof(DataType));
        }
    }

    /// <summary>
    /// 根据设置的整数位和小数位获取最大和最小的取值范围
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="integerValue"></param>value
    /// <param name="decimalValue"></param>
    /// <param name="dataType"></param>
    public static void HmiProject_GetMinMaxValue(out object min, out object max, int integerValue, int decimalValue, DataType dataType)
    {
        // These defaults stay for String, PointerGroup and any unlisted type: min 0 and max 1,
        // both boxed as int.
        min = 0;
        max = 1;
        //整数/小数 位长度
        int Count = integerValue + decimalValue;
        // The decimal, BCD and UInt64/Int64 cases use Count, the sum of both digit counts. Hex and
        // Binary use integerValue alone, while Float and Double pass the two counts separately.
        switch (dataType)
        {
            case DataType.BCD16:
                min = (ushort)0;
                // With integerValue 2 and decimalValue 1, Count is 3 and max is 999. Count 4 gives
                // the full 9999, and Count 5 or more gives 0.
                max = (ushort)GetActualValue("9999", Count);
                break;
            case DataType.BCD32:
                min = (uint)0;
                max = (uint)GetActualValue("99999999", Count);
                break;
            case DataType.Int16:
                // GetActualValue returns a magnitude, so the minus is applied here: Count 5 gives
                // −32768 and Count 3 gives −999.
                min = (short)-GetActualValue(((short)-32768).ToString(), Count);
                max = (short)GetActualValue(((short)32767).ToString(), Count);
                break;
            case DataType.UInt16:
                min = (ushort)0;
                // 65535 has five digits, so Count 5 gives 65535 and Count 2 gives 99.
                max = (ushort)GetActualValue(((ushort)0xFFFF).ToString(), Count);
                break;
            case DataType.Int32:
                // int.MinValue has 10 digits, so Count 10 gives −2147483648 and Count 4 gives
                // −9999.
                min = (int)-GetActualValue(int.MinValue.ToString(), Count);
                max = (int)GetActualValue(int.MaxValue.ToString(), Count);
                break;
            case DataType.UInt32:
                min = (uint)0;
                max = (uint)GetActualValue(uint.MaxValue.ToString(), Count);
                break;
            case DataType.Hex16:
                min = (uint)0;
                // Hex16 treats integerValue as a count of hex digits: 4 gives 0xFFFF and 2 gives
                // 0xFF (255). Min is boxed as uint here, not as ushort as in
                // HmiProject_GetMaxMinValue.
                max = GetHexValue(((ushort)0xFFFF).ToString("X"), integerValue, "Hex");
                break;
            case DataType.Hex32:
                min = (uint)0;
                max = GetHexValue(uint.MaxValue.ToString("X"), integerValue, "Hex");
                break;
            case DataType.Binary16:
                min = (uint)0;
                // Binary16 still passes the hex text FFFF, but integerValue counts binary digits:
                // 16 returns 0xFFFF and 8 returns 255.
                max = GetHexValue(((ushort)0xFFFF).ToString("X"), integerValue, "Bin");
                break;
            case DataType.Binary32:
                min = (uint)0;
                max = GetHexValue(uint.MaxValue.ToString("X"), integerValue, "Bin");
                break;
            case DataType.Float:
                // Both bounds share one magnitude: integerValue 3 and decimalValue 2 give −999.99
                // and 999.99, boxed as float.
                min = -GetSingleValue("1000000000", integerValue, decimalValue);
                max = GetSingleValue("1000000000", integerValue, decimalValue);
                break;
            case DataType.Double:
                // Double works the same way over a 20-digit reference, so integerValue 20 gives
                // ±1e19 and integerValue 4 with decimalValue 1 gives ±9999.9.
                min = -GetDoubleValue("10000000000000000000", integerValue, decimalValue);
                max = GetDoubleValue("10000000000000000000", integerValue, decimalValue);
                break;
            case DataType.UInt64:
                min = (ulong)0;
                // ulong.MaxValue has 20 digits, so a Count below 20 gives that many 9s and a
                // larger Count gives 0.
                max = (ulong)GetActualValue(ulong.MaxValue.ToString(), Count);
                break;
            case DataType.Int64:
                // GetInt64Value keeps the sign itself and works in long. Count 3 gives −999 and
                // 999, and Count 19 gives long.MinValue and long.MaxValue exactly.
                min = GetInt64Value(long.MinValue, Count);
                max = GetInt64Value(long.MaxValue, Count);
                break;
        }
    }

    /// <summary>
    /// 根据位数 获取实际可用的值
    /// </summary>
    /// <param name="value"></param>
    /// <param name="count">位数</param>
    /// <returns></returns>
    private static double GetActualValue(string value, int count)
    {
        // Returns the full value when count equals its digit count, count 9s when count is
        // smaller, and 0 when count is larger or not positive; a '-' is not counted. Example:
        // "65535" with count 3 gives 999.
        string StrValue = string.Empty;
        int ActualCount = value.Replace("-", "").Length;
        if (ActualCount == count)
        {
            // Returned as a magnitude, so a negative input string loses its sign here.
            return Convert.ToDouble(value.Replace("-", ""));
        }

        // The equal case has already returned, so this branch runs only when count is smaller than
        // the digit count.
        if (ActualCount >= count)
        {
            for (int i = 0; i < count; i++)
            {
                StrValue += "9";
            }
        }

        // StrValue is empty here when count exceeded the digit count or was zero or less.
        if (!string.IsNullOrEmpty(StrValue))
        {
            return Convert.ToDouble(StrValue);
        }

        return 0d;
    }

    /// <summary>
    /// Builds the largest float with intBit integer 9s and decBit decimal 9s, capped by value's
    /// digit count. With "1000000000" (10 digits), intBit 3 and decBit 2 give 999.99.
    /// </summary>
    private static float GetSingleValue(string value, int intBit, int decBit)
    {
        string StrValue = string.Empty;
        int ActualCount = value.Replace("-", "").Length;
        // When the lengths match, value itself is returned and decBit is ignored, so intBit 10
        // with decBit 2 still gives 1e9.
        if (ActualCount == intBit)
        {
            return Convert.ToSingle(value);
        }

        // When intBit is not below the digit count no integer 9s are added, so only the fraction
        // remains: intBit 12 with decBit 2 builds ".99", which parses as 0.99.
        if (ActualCount > intBit)
        {
            for (int i = 0; i < intBit; i++)
            {
                StrValue += "9";
            }
        }

        if (decBit > 0)
        {
            StrValue += ".";
            for (int i = 0; i < decBit; i++)
            {
                StrValue += "9";
            }
        }

        // The string is empty only when no integer 9s were added and decBit is 0 or less.
        if (string.IsNullOrEmpty(StrValue))
        {
            return 0f;
        }
        // Convert.ToSingle(string) reads the text with the current culture's number format.
        return Convert.ToSingle(StrValue);
    }

    /// <summary>
    /// Follows the same steps as GetSingleValue but returns double. With the 20-digit reference,
    /// intBit 20 returns 1e19, and intBit 4 with decBit 1 gives 9999.9.
    /// </summary>
    private static double GetDoubleValue(string value, int intBit, int decBit)
    {
        string StrValue = string.Empty;
        int ActualCount = value.Replace("-", "").Length;
        if (ActualCount == intBit)
        {
            return Convert.ToDouble(value);
        }

        if (ActualCount > intBit)
        {
            for (int i = 0; i < intBit; i++)
            {
                StrValue += "9";
            }
        }

        if (decBit > 0)
        {
            StrValue += ".";
            for (int i = 0; i < decBit; i++)
            {
                StrValue += "9";
            }
        }

        if (string.IsNullOrEmpty(StrValue))
        {
            return 0d;
        }
        return Convert.ToDouble(StrValue);
    }

    /// <summary>
    /// Returns value parsed as hex when intBit matches its length in the chosen unit. Otherwise it
    /// returns a run of intBit 'F's parsed as hex, or a run of '1's parsed as binary.
    /// </summary>
    private static uint GetHexValue(string value, int intBit, string type)
    {
        int ActualCount = value.Length;
        string StrValue = string.Empty;
        if (type == "Hex")
        {
            if (ActualCount == intBit)
            {
                // For Hex, intBit counts hex digits, so "FFFF" with intBit 4 returns 65535.
                return Convert.ToUInt32(value, 16);
            }

            // The run is not capped by value: Hex16 with intBit 5 gives 0xFFFFF. More than eight
            // Fs do not fit in a uint, and Convert.ToUInt32 throws OverflowException.
            for (int i = 0; i < intBit; i++)
            {
                StrValue += "F";
            }
            return Convert.ToUInt32(StrValue, 16);
        }
        else if (type == "Bin")
        {
            // For Bin, value is still hex text, so its length is multiplied by 4 to compare it
            // with a count of binary digits: "FFFF" matches intBit 16.
            if (ActualCount * 4 == intBit)
            {
                return Convert.ToUInt32(value, 16);
            }

            for (int i = 0; i < intBit; i++)
            {
                StrValue += "1";
            }
            // intBit 8 builds "11111111", which is 255; more than 32 ones overflow a uint.
            return Convert.ToUInt32(StrValue, 2);
        }

        // Any other type text parses value itself as binary; the callers in this class pass only
        // "Hex" or "Bin".
        return Convert.ToUInt32(value, 2);
    }

    /// <summary>
    /// Works like GetActualValue but in long and keeps the sign. A count equal to the 19 digits of
    /// long.MinValue or long.MaxValue returns the value unchanged, and a smaller count returns
    /// count 9s with value's sign, such as −999 for count 3.
    /// </summary>
    private static long GetInt64Value(long value, int count)
    {
        string StrValue = string.Empty;
        int ActualCount = value.ToString().Replace("-", "").Length;
        if (ActualCount == count)
        {
            return value;
        }

        // The equal case has already returned, so only a smaller count builds 9s.
        if (ActualCount >= count)
        {
            for (int i = 0; i < count; i++)
            {
                StrValue += "9";
            }
        }

        // A count larger than the digit count, or zero or less, returns 1, where GetActualValue
        // would return 0.
        if (string.IsNullOrEmpty(StrValue))
        {
            return 1;
        }
        // The sign comes from value, so long.MinValue with count 2 gives −99.
        return Convert.ToInt64(StrValue) * (value >= 0 ? 1 : -1);
    }

    /// <summary>
    /// 根据设置的数据类型对数据进行转换
    /// </summary>
    /// <param name="value"></param>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public static object HmiProject_ConvertDataType(object value, DataType dataType)
    {
        // Coerces value to the CLR type behind dataType: BCD16 becomes ushort, and BCD32, Hex16,
        // Hex32, Binary16 and Binary32 all become uint. Failures from Convert reach the caller,
        // such as FormatException for non-numeric text or OverflowException for out-of-range
        // values.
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
            case DataType.Float:
                return Convert.ToSingle(value);
            case DataType.Double:
                return Convert.ToDouble(value);
            case DataType.UInt64:
                return Convert.ToUInt64(value);
            case DataType.Int64:
                return Convert.ToInt64(value);
            // String, PointerGroup and unlisted types come back as the same object, with no
            // conversion.
            default:
                return value;
        }
    }

    /// <summary>
    /// 根据设置的数据类型取值
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static object HmiProject_UnBoxingValueByDataType(DataType dataType, object value)
    {
        // varTemp stays null until a branch assigns it.
        object varTemp = null;
        try
        {
            // Uses the same mapping as HmiProject_ConvertDataType with two differences: String
            // goes through Convert.ToString, and PointerGroup or any unlisted type becomes int
            // instead of passing through.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.BCD16:
                    varTemp = Convert.ToUInt16(value);
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    varTemp = Convert.ToUInt32(value);
                    break;
                case DataType.Int16:
                    varTemp = Convert.ToInt16(value);
                    break;
                case DataType.Int32:
                    varTemp = Convert.ToInt32(value);
                    break;
                case DataType.Float:
                    varTemp = Convert.ToSingle(value);
                    break;
                case DataType.String:
                    varTemp = Convert.ToString(value);
                    break;
                case DataType.Double:
                    varTemp = Convert.ToDouble(value);
                    break;
                case DataType.UInt64:
                    varTemp = Convert.ToUInt64(value);
                    break;
                case DataType.Int64:
                    varTemp = Convert.ToInt64(value);
                    break;

                default:
                    varTemp = Convert.ToInt32(value);
                    break;
            }
        }
        catch (Exception)
        {
            //不可转换
            varTemp = value;
        }
        // A failed conversion returns the input unchanged, so the result's type can differ from
        // the one requested: "abc" with Int32 comes back as the string "abc".
        return varTemp;
    }

    /// <summary>
    /// 根据设置的小数格式将数据转换为对应的类型
    /// </summary>
    /// <param name="limitValue"></param>
    /// <param name="DecimalPlace"></param>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public static string HmiProject_SetDecimalBit(this object limitValue, int DecimalPlace, DataType dataType)
    {
        // Every path starts from decimal, so limitValue must be convertible by Convert.ToDecimal
        // or the call throws.
        string Content = Convert.ToDecimal(limitValue).ToString();
        // A DecimalPlace of zero or less returns the plain decimal text with no point added.
        if (DecimalPlace <= 0)
        {
            return Content;
        }

        if (dataType == DataType.Float || dataType == DataType.Double)
        {
            // Float and Double are rounded with the "F" format, so 3.14159 with 2 gives "3.14".
            return Convert.ToDecimal(limitValue).ToString("F" + DecimalPlace.ToString());
        }

        // Other types treat the value's digits as already scaled and place the point DecimalPlace
        // digits from the right, so 12345 with 2 becomes "123.45".
        if (Content.Contains("-"))
        {
            // The sign is stripped before padding so the zeros go between it and the digits: −5
            // with 2 ends as "-0.05".
            Content = Content.Replace("-", "");
            if (Content.Length <= DecimalPlace)
            {
                // Padding to DecimalPlace + 1 keeps one digit before the point, so "5" with 2
                // becomes "005" before the point is inserted.
                Content = Content.PadLeft(DecimalPlace + 1, '0');
            }

            Content = "-" + Content.Insert(Content.Length - DecimalPlace, ".");
        }
        else
        {
            if (Content.Length <= DecimalPlace)
            {
                // With a positive value the same padding applies: 5 with 2 gives "0.05", and 123
                // with 3 gives "0.123".
                Content = Content.PadLeft(DecimalPlace + 1, '0');
            }
            Content = Content.Insert(Content.Length - DecimalPlace, ".");
        }
        return Content;
    }

    /// <summary>
    /// 获取数据类型的最大值和最小值
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="dataType"></param>
    public static void GetMaxMinValue(out object min, out object max, DataType dataType)
    {
        // Gives the same bounds, in the same boxed types, as HmiProject_GetMaxMinValue for every
        // case, including the exception for unlisted values.
        switch (dataType)
        {
            case DataType.UInt16:
            case DataType.Hex16:
            case DataType.Binary16:
                min = (ushort)0; max = (ushort)0xFFFF; break;

            case DataType.Int16:
                min = short.MinValue; max = (short)0x7FFF; break;

            case DataType.UInt32:
            case DataType.Hex32:
            case DataType.Binary32:
                min = (uint)0; max = 0xFFFFFFFF; break;

            case DataType.Int32:
                min = int.MinValue; max = 0x7FFFFFFF; break;

            case DataType.BCD16:
                min = Convert.ToUInt16(0); max = Convert.ToUInt16(9999); break;

            case DataType.BCD32:
                min = Convert.ToUInt32(0); max = Convert.ToUInt32(99999999); break;

            case DataType.Float:
                // As in HmiProject_GetMaxMinValue, the Float max rounds to 2147483648 in float.
                min = Convert.ToSingle(int.MinValue); max = Convert.ToSingle(0x7FFFFFFF); ; break;

            case DataType.String: min = string.Empty; max = string.Empty; break;

            case DataType.Double:
                min = -Convert.ToDouble(10000000000000000000); max = Convert.ToDouble(10000000000000000000); break;

            case DataType.UInt64:
                min = (ulong)0; max = 0xFFFFFFFFFFFFFFFF; break;

            case DataType.Int64:
                min = long.MinValue; max = 0x7FFFFFFFFFFFFFFF; break;

            case DataType.PointerGroup:
                min = string.Empty; max = string.Empty; break;

            default:
                throw new System.ComponentModel.InvalidEnumArgumentException("dataType", (int)dataType, typeof(DataType));
        }
    }

    /// <summary>
    /// 数据类型对应的最大和最小长度
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="type"></param>
    /// <param name="sub"></param>
    /// <returns></returns>
    public static int DataTypeToMinMaxLength(HmiProject_MinMaxLength parameter, DataType type, int sub)
    {
        int validateValueCount = 0;
        HmiProject_MinMaxLength t = parameter;

        // Returns the same counts as HmiProject_DataTypeToMinMaxLength for every type and
        // parameter: 1 or 0 for MinInt and MinDec, and N − sub for MaxInt and MaxDec.
        switch (type)
        {
            case DataType.BCD16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 4 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 4 - sub;
                }
                break;
            case DataType.BCD32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 8 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 8 - sub;
                }
                break;
            case DataType.UInt16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 5 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 5 - sub;
                }
                break;
            case DataType.UInt32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Int16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Int16 example: MaxDec with sub 2 gives 5 − 2 = 3.
                    validateValueCount = 5 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 5 - sub;
                }
                break;
            case DataType.Int32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Float:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    // As in the other length method, Float and Double fix MinInt at 1 regardless
                    // of sub.
                    validateValueCount = 1;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 10 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 10 - sub;
                }
                break;
            case DataType.Double:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = 1;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    // Double keeps MinDec at 0 even when sub is 0.
                    validateValueCount = 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.Hex16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 4 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 4 - sub;
                }
                break;
            case DataType.Hex32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 8 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 8 - sub;
                }
                break;
            case DataType.Binary16:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 16 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 16 - sub;
                }
                break;
            case DataType.Binary32:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    // Binary32 with sub 8 gives 24.
                    validateValueCount = 32 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 32 - sub;
                }
                break;
            case DataType.UInt64:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.Int64:
                if (t == HmiProject_MinMaxLength.MinInt)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxInt)
                {
                    validateValueCount = 19 - sub;
                }

                if (t == HmiProject_MinMaxLength.MinDec)
                {
                    validateValueCount = sub == 0 ? 1 : 0;
                }

                if (t == HmiProject_MinMaxLength.MaxDec)
                {
                    validateValueCount = 19 - sub;
                }
                break;
            case DataType.PointerGroup:
                // PointerGroup yields 0 for every parameter value, the same as the default branch.
                validateValueCount = 0;
                break;
            default:
                break;
        }
        return validateValueCount;
    }

    /// <summary>
    /// Selects which count the two length methods return. It is nested in this static class, so
    /// outside code names it HmiProject_DataTypeHelper.HmiProject_MinMaxLength.
    /// </summary>
    public enum HmiProject_MinMaxLength
    {
        /// <summary>
        /// 整数位
        /// </summary>
        MinInt,
        /// <summary>
        /// MaxInt and MaxDec select the N − sub counts, while MinInt and MinDec select the 1-or-0
        /// counts.
        /// </summary>
        MaxInt,
        /// <summary>
        /// For Double, MinDec is the one parameter that always returns 0.
        /// </summary>
        MinDec,
        MaxDec
    }
}

/*
 * Works out the upper or lower limit of a numeric display for a multi-binding, as a double.
 * values[0] is the data type and values[1] and values[2] are the integer and decimal digit counts.
 * An optional values[3] flag chooses between a limit cut to the digit count and the type's default
 * from NumericCharNumberFormatViewModel. The parameter Max, Min, HexMax or HexMin picks the bound,
 * GetNum builds the cut limits from digit strings, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    public class NumberFormatToDoubleFormatConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing parameter, a missing digit count or a digit total of zero gives 0 before
            // the type is examined.
            if (parameter==null)
            {
                return 0;
            }

            var paraStr = parameter.ToString();
            if (values[1] == null)
            {
                return 0;
            }

            if (values[2] == null)
            {
                return 0;
            }

            // The counts are parsed from their text, so both ints and numeric strings work. Text
            // that is not an integer throws FormatException.
            var integerBit = int.Parse(values[1].ToString());
            var decimalBit = int.Parse(values[2].ToString());
            if (integerBit + decimalBit == 0)
            {
                return 0;
            }
            // totalBit counts integer and decimal digits together, and only this total reaches
            // GetNum, so a cut limit has no fractional part. Example: 3 integer and 2 decimal
            // digits give 5.
            var totalBit = integerBit + decimalBit;
            var result = 0.0;

            // With only three values bound, the flag stays true and the cut limits apply.
            var isNegative = true;
            if (values.Length == 4)
            {
                // Convert.ToBoolean takes a bool or text such as "True". A null fourth value gives
                // false, so the defaults are used.
                isNegative = System.Convert.ToBoolean(values[3]);
            }
            // Without a type the result stays 0. A type not listed in the chosen branch also
            // leaves 0.
            if (values[0] != null)
            {
                var type = (NumericCharDataType) values[0];

                // When the flag is false the type's default limit is used. When it is true the
                // limit is cut to totalBit nines once the total is below the type's digit width.
                // Example: Int16 with 3 digits gives 999, and with 6 digits
                // gives 32767.
                if (paraStr == "Max")
                {
                    var normalMax = NumericCharNumberFormatViewModel.GetDefaultMax(type);

                    if (type == NumericCharDataType.BCD16)
                    {
                        // Example: BCD16 with 3 digits in total gives 999, and with 4 or more
                        // gives 9999.
                        result = isNegative ? GetNum("9999", 4, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.BCD32)
                    {
                        result = isNegative ? GetNum("99999999", 8, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.Uint16)
                    {
                        // Example: Uint16 with 4 digits in total gives 9999, and with 5 or more
                        // gives 65535.
                        result = isNegative ? GetNum("65535", 5, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.Int16)
                    {
                        result = isNegative ? GetNum("32767", 5, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.Uint32)
                    {
                        result = isNegative ? GetNum("4294967295", 10, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.Int32)
                    {
                        result = isNegative ? GetNum("2147483647", 10, totalBit, false) : normalMax;
                    }
                    if (type == NumericCharDataType.Float)
                    {
                        result = isNegative ? GetNum("9999", 4, totalBit, false) : normalMax;
                    }
                }
                else if (paraStr == "Min")
                {
                    var normalMin = NumericCharNumberFormatViewModel.GetDefaultMin(type);

                    if (type == NumericCharDataType.BCD16)
                    {
                        // These calls pass length 1 while the total is at least 1, so GetNum
                        // returns num unchanged. This fixes the BCD16, BCD32, Uint16 and Uint32
                        // lower limits, so BCD16 gives -9999 for any digit count.
                        result = isNegative ? GetNum("-9999", 1, totalBit, false) : normalMin;
                    }
                    if (type == NumericCharDataType.BCD32)
                    {
                        result = isNegative ? GetNum("-99999999", 1, totalBit, false) : normalMin;
                    }
                    if (type == NumericCharDataType.Uint16)
                    {
                        result = isNegative ? GetNum("-65535", 1, totalBit, false) : normalMin;
                    }
                    if (type == NumericCharDataType.Int16)
                    {
                        // Below 5 digits the nines are negated by isMinus. Example: Int16 with 3
                        // digits gives -999.
                        result = isNegative ? GetNum("-32768", 5, totalBit, true) : normalMin;
                    }
                    if (type == NumericCharDataType.Uint32)
                    {
                        result = isNegative ? GetNum("-4294967295", 1, totalBit, false) : normalMin;
                    }
                    if (type == NumericCharDataType.Int32)
                    {
                        result = isNegative ? GetNum("-2147483648", 10, totalBit, true) : normalMin;
                    }
                    if (type == NumericCharDataType.Float)
                    {
                        result = isNegative ? GetNum("-9999", 4, totalBit, true) : normalMin;
                    }
                }               
                else if (paraStr == "HexMax")
                {
                    // The hex and binary bounds ignore the digit counts and the flag and give the
                    // full range of a 16-bit or 32-bit word.
                    if (type == NumericCharDataType.Hex16)
                    {
                        result =  65535;
                    }
                    if (type == NumericCharDataType.Hex32)
                    {
                        result =  4294967295;
                    }
                    if (type == NumericCharDataType.Binary16)
                    {
                        result = 65535;
                    }
                    if (type == NumericCharDataType.Binary32)
                    {
                        result = 4294967295;
                    }
                }
                else if (paraStr == "HexMin")
                {
                    // The lower bounds are the negated upper bounds: -65535 for the 16-bit types
                    // and -4294967295 for the 32-bit types.
                    if (type == NumericCharDataType.Hex16)
                    {
                        result = -65535;
                    }
                    if (type == NumericCharDataType.Hex32)
                    {
                        result = -4294967295;
                    }
                    if (type == NumericCharDataType.Binary16)
                    {
                        result = -65535;
                    }
                    if (type == NumericCharDataType.Binary32)
                    {
                        result = -4294967295;
                    }
                }

            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a bound as text. floatCount nines are used when floatCount is below length, otherwise
        /// num is used. decimalCount nines are then added after a point, and the result is negated if
        /// isMinus is set. Example: ("32767", 5, 3, false, 2) gives 999.99. double.Parse uses
        /// the current culture, so the added "." depends on the culture's decimal separator.
        /// </summary>
        public static double GetNum(string num, int length, int floatCount, bool isMinus = false, int? decimalCount = null)
        {
            string s = string.Empty;
            int count = floatCount;
            if (floatCount < length)
            {
                for (int i = 0; i < count; i++)
                {
                    s += "9";
                }
            }
            else
            {
                s = num;
            }
            // The point is added once, before the first decimal nine. A decimalCount of 0 adds
            // neither point nor digits, just like null.
            if (decimalCount != null)
            {
                for (int i = 0; i < decimalCount; i++)
                {
                    if (i == 0)
                    {
                        s += ".";
                    }
                    s += "9";
                }
            }
            if (isMinus)
            {
                return -double.Parse(s);
            }
            else
            {
                return double.Parse(s);
            }
        }
    }
}

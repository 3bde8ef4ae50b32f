/*
 * Looks up an integer limit for a numeric data type. The bound value selects a NumericCharDataType
 * case, and the converter parameter selects one of four keys: MinInt, MaxInt, MinDec or MaxDec.
 * Each case sets the result from its own fixed table. Anything not covered leaves the default 0,
 * such as a null value, an unlisted type or any other parameter text. The binding is one-way,
 * since ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    public class NumberFormatToMinMaxLimitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 0 is the fallback for every miss, but it is also a real limit for several keys, so a
            // caller cannot tell a miss from a genuine 0.
            int returnValue = 0;

            // The four keys are compared to the parameter text by exact, case-sensitive string
            // equality, so "maxint" matches nothing and yields 0.
            string MinInt = "MinInt";
            string MaxInt = "MaxInt";

            string MinDec = "MinDec";
            string MaxDec = "MaxDec";

            // A null value skips the lookup without touching the parameter, so a null data type
            // gives 0 even when no parameter is set.
            if (value != null)
            {
                // Once the value is non-null, the parameter must be non-null too, because ToString
                // is called on it directly.
                string parameterString = parameter.ToString();

                // The cast unboxes the value, so it must be a NumericCharDataType, and enum
                // members without a case here leave the switch with 0. Within each case the four
                // ifs are checked in turn, but at most one can match because the keys differ.
                switch ((NumericCharDataType)value)
                {
                    // SignedIntBin8 gives MinInt 0, MaxInt 4, MinDec 0 and MaxDec 4. For example,
                    // parameter "MaxDec" returns 4.
                    case NumericCharDataType.SignedIntBin8:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 4;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 4;
                        }
                        break;

                    // SignedIntBin16 doubles the Bin8 maxima: MinInt 0, MaxInt 8, MinDec 0 and
                    // MaxDec 8.
                    case NumericCharDataType.SignedIntBin16:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 8;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 8;
                        }
                        break;

                    // SignedIntDec8 gives 0 for both minima and 5 for both maxima.
                    case NumericCharDataType.SignedIntDec8:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 5;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 5;
                        }
                        break;

                    // SignedIntDec16 gives 0 for both minima and 10 for both maxima, twice the
                    // Dec8 values.
                    case NumericCharDataType.SignedIntDec16:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 10;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 10;
                        }
                        break;

                    // SignedIntWithHexAddress uses the same table as SignedIntDec8, with minima 0
                    // and maxima 5.
                    case NumericCharDataType.SignedIntWithHexAddress:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 5;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 5;
                        }
                        break;

                    // SignedIntWithHexValue uses the same table as SignedIntDec16, with minima 0
                    // and maxima 10.
                    case NumericCharDataType.SignedIntWithHexValue:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 10;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 10;
                        }
                        break;

                    // UnsignedIntBin8 is the first case whose MinInt is 1 rather than 0. Its
                    // MaxInt is 4, and both decimal keys give 0.
                    case NumericCharDataType.UnsignedIntBin8:
                        if (parameterString == MinInt)
                        {
                            returnValue = 1;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 4;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 0;
                        }
                        break;

                    // UnsignedIntBin16 gives MinInt 1, MaxInt 8, and 0 for MinDec and MaxDec.
                    case NumericCharDataType.UnsignedIntBin16:
                        if (parameterString == MinInt)
                        {
                            returnValue = 1;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 8;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 0;
                        }
                        break;

                    // UnsignedIntBin32 gives MinInt 1, MaxInt 16, and 0 for both decimal keys.
                    case NumericCharDataType.UnsignedIntBin32:
                        if (parameterString == MinInt)
                        {
                            returnValue = 1;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 16;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 0;
                        }
                        break;

                    // UnsignedIntBin64 gives MinInt 1, MaxInt 32, and 0 for both decimal keys.
                    // Across the unsigned binary cases, MaxInt doubles from 4 to 32 as the number
                    // in the name doubles.
                    case NumericCharDataType.UnsignedIntBin64:
                        if (parameterString == MinInt)
                        {
                            returnValue = 1;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 32;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 0;
                        }
                        break;

                    // UnsignedIntPerAndZoomWith8HexAddress gives minima 0 and maxima 10, the same
                    // as SignedIntDec16.
                    case NumericCharDataType.UnsignedIntPerAndZoomWith8HexAddress:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 10;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 10;
                        }
                        break;

                    // UnsignedIntPerAndZoomWith16HexAddress repeats the 8HexAddress table exactly,
                    // so these limits cannot tell the two types apart.
                    case NumericCharDataType.UnsignedIntPerAndZoomWith16HexAddress:
                        if (parameterString == MinInt)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxInt)
                        {
                            returnValue = 10;
                        }
                        if (parameterString == MinDec)
                        {
                            returnValue = 0;
                        }
                        if (parameterString == MaxDec)
                        {
                            returnValue = 10;
                        }
                        break;
                }
            }
            // The result is a boxed int. For example, value UnsignedIntBin32 returns 16 with
            // parameter "MaxInt" and 0 with "MaxDec".
            return returnValue;
        }

        /// <summary>
        /// The converter is one-way: null is returned here, so no limit is ever written back to the
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}

/*
 * Computes a lower or upper bound for the digit-count inputs of a history-data field. values[0] is
 * the DataType, values[1] is the digit count already entered in the other input (zhengNumber), and
 * the parameter picks the bound: MinInt, MaxInt, MinDec or MaxDec. Each type has a total digit
 * budget, and each Max bound is that budget minus the other count, so the two counts stay within
 * the budget when both respect their bounds.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;

namespace FenviDor.Components.Converter
{
    public class HistoryDataToMinMaxRangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The result stays 0 for a null type, an unrecognised parameter, or a DataType not
            // listed in the switch.
            var cellvalue = 0;
            if (values[0] == null)
                return cellvalue;
            var zhengNumber = 0;
            if (values[1] != null)
            {
                // int.Parse throws if the second value's text is not an integer.
                zhengNumber = int.Parse(values[1].ToString());
            }

            // The parameter must be non-null; its text selects which bound to compute.
            var s = parameter.ToString();
            switch ((DataType)values[0])
            {
                // 单字-bcd
                case DataType.BCD16: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    // For BCD16 the budget is 4: an other count of 1 gives MaxInt 4 - 1 = 3.
                    if (s == "MaxInt") { cellvalue = 4 - zhengNumber; }
                    // A minimum of 1 applies only when the other count is 0, so the two counts
                    // cannot both be zero. With any non-zero other count the minimum drops to 0.
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 4 - zhengNumber; }
                    break;
                //双字-bcd
                case DataType.BCD32: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    // BCD32 has a budget of 8: an other count of 3 gives 8 - 3 = 5.
                    if (s == "MaxInt") { cellvalue = 8 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 8 - zhengNumber; }
                    break;
                case DataType.Int: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    // Int and Word share a budget of 5: an other count of 2 gives 5 - 2 = 3. An
                    // other count above the budget yields a negative Max, for example 6 gives 5 -
                    // 6 = -1.
                    if (s == "MaxInt") { cellvalue = 5 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 5 - zhengNumber; }
                    break;
                case DataType.Long: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    // Long, DWord, REAL and LReal share a budget of 10.
                    if (s == "MaxInt") { cellvalue = 10 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 10 - zhengNumber; }
                    break;
                case DataType.Word: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxInt") { cellvalue = 5 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 5 - zhengNumber; }
                    break;
                case DataType.DWord: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxInt") { cellvalue = 10 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 10 - zhengNumber; }
                    break;
                // REAL's MinInt is 1 whatever the other count is, while its MinDec still drops to
                // 0 once the other count is non-zero.
                case DataType.REAL: if (s == "MinInt") { cellvalue = 1; }
                    if (s == "MaxInt") { cellvalue = 10 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 10 - zhengNumber; }
                    break;
                case DataType.LReal: if (s == "MinInt") { cellvalue = 1; }
                    if (s == "MaxInt") { cellvalue = 10 - zhengNumber; }
                    // LReal allows zero decimal digits regardless of the integer digits.
                    if (s == "MinDec") { cellvalue = 0; }
                    if (s == "MaxDec") { cellvalue = 10 - zhengNumber; }
                    break;
                case DataType.STRUCTTIME_BCD: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    // Both time structure types use a budget of 19: an other count of 4 gives 19 -
                    // 4 = 15.
                    if (s == "MaxInt") { cellvalue = 19 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 19 - zhengNumber; }
                    break;
                case DataType.STRUCTTIME: if (s == "MinInt") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxInt") { cellvalue = 19 - zhengNumber; }
                    if (s == "MinDec") { cellvalue = zhengNumber == 0 ? 1 : 0; }
                    if (s == "MaxDec") { cellvalue = 19 - zhengNumber; }
                    break;
            }

            return cellvalue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Builds the sample text shown for a history data table column from ten bound settings. Convert
 * branches on the column type. Index and Group give "1". Date and Time format the current clock
 * through GetDateText and GetTimeText. Number goes through GetNumberText, which hands numeric
 * types to NumericTextHelper and repeats "A" for strings. The bound values are unboxed by
 * position, so their order and exact types are fixed, and any enum value outside the handled cases
 * throws ArgumentOutOfRangeException.
 */
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class HistoryDataTableTypeToExampleTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // WPF passes DependencyProperty.UnsetValue while any binding has no value yet, and the
            // unboxing casts below would reject it, so null is returned until all values are
            // available.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return null;
            }

            // Each cast unboxes by index, so values must hold at least ten items and each must be
            // exactly the listed type; a boxed long in an int slot, for example, throws
            // InvalidCastException.
            var type = (HistoryDataTableTypes)values[0];
            var dateTimeSplit = (HistoryDataDateTimeSplit)values[1];
            var dateFormat = (HistoryDataDateFormat)values[2];
            var timeFormat = (HistoryDataTimeFormat)values[3];
            var dataType = (DataType)values[4];
            var useNegative = (int)values[5];
            var unitLength = (int)values[6];
            var isSigned = (bool)values[7];
            var maxValue = (int)values[8];
            var combineAm = (bool)values[9];

            string result;
            // Only the settings a branch needs are read, so a Date column never looks at dataType
            // or maxValue, and a Number column ignores the date and time formats.
            switch (type)
            {
                case HistoryDataTableTypes.Index:
                    result = "1";
                    break;
                case HistoryDataTableTypes.Group:
                    result = "1";
                    break;
                case HistoryDataTableTypes.Date:
                    result = GetDateText(dateTimeSplit, dateFormat, isSigned);
                    break;
                case HistoryDataTableTypes.Time:
                    result = GetTimeText(timeFormat, isSigned);
                    break;
                case HistoryDataTableTypes.Number:
                    result = GetNumberText(dataType, useNegative, unitLength, isSigned, maxValue, combineAm);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private string GetDateText(HistoryDataDateTimeSplit dateTimeSplit, HistoryDataDateFormat dateFormat, bool isSigned)
        {
            string split;
            switch (dateTimeSplit)
            {
                case HistoryDataDateTimeSplit.Slash:
                    split = "/";
                    break;
                case HistoryDataDateTimeSplit.Hyphen:
                    split = "-";
                    break;
                case HistoryDataDateTimeSplit.Point:
                    split = ".";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The two patterns in each case differ only in padding. With isSigned true, "dd" and
            // "MM" always give two digits, so day 5 of month 3 shows as 05/03 before the two-digit
            // year. Otherwise the "%d" and "%M" specifiers drop the leading zero and show 5/3.
            DateTime nowTime;
            switch (dateFormat)
            {
                case HistoryDataDateFormat.Date:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? string.Format("dd{0}MM{0}yy", split) : string.Format("%d{0}%M{0}yy", split));
                case HistoryDataDateFormat.Month:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? string.Format("MM{0}dd{0}yy", split) : string.Format("%M{0}%d{0}yy", split));
                case HistoryDataDateFormat.Year:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? string.Format("yy{0}MM{0}dd", split) : string.Format("yy{0}%M{0}%d", split));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// As with dates, isSigned true pads to two digits, so "HH:mm:ss" gives 07:04:09, while
        /// "%H:%m:%s" gives 7:4:9. Hours use the 24-hour clock in both forms, and milliseconds stay
        /// at three digits either way.
        /// </summary>
        private string GetTimeText(HistoryDataTimeFormat timeFormat, bool isSigned)
        {
            DateTime nowTime;
            switch (timeFormat)
            {
                case HistoryDataTimeFormat.Min:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? "HH:mm:ss" : "%H:%m:%s");
                case HistoryDataTimeFormat.Hour:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? "HH:mm" : "%H:%m");
                case HistoryDataTimeFormat.MinMillisecond:
                    nowTime = DateTime.Now;
                    return nowTime.ToString(isSigned ? "HH:mm:ss:fff" : "%H:%m:%s:fff");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetNumberText(DataType dataType, int useNegative, int unitLength, bool isSigned, int maxValue, bool combineAm)
        {
            string result = string.Empty;
            switch (dataType)
            {
                case DataType.Unsigned16Bit:
                case DataType.Unsigned32Bit:
                case DataType.Bcd16Bit:
                case DataType.Bcd32Bit:
                case DataType.Unsigned64Bit:
                    // Unsigned and BCD types share one helper call, and signed and floating-point
                    // types share another. Each helper result is cast to string, so it must be a
                    // string or null.
                    result = (string)NumericTextHelper.GetNumericUnsignedText(isSigned, false, useNegative, unitLength);
                    break;
                case DataType.Signed16Bit:
                case DataType.Signed32Bit:
                case DataType.Float32Bit:
                case DataType.Float64Bit:
                case DataType.Signed64Bit:
                    result = (string)NumericTextHelper.GetNumericSignedText(isSigned, useNegative, unitLength);
                    break;
                case DataType.String:
                    // maxValue sets the number of "A" characters, doubled unless combineAm is
                    // true. For example, maxValue 4 gives "AAAA" with combineAm or "AAAAAAAA"
                    // without it, and zero or a negative maxValue leaves the text empty.
                    int count = maxValue;
                    if (!combineAm)
                    {
                        count *= 2;
                    }

                    StringBuilder builder = new StringBuilder();
                    for (int index = 0; index < count; index++)
                    {
                        builder.Append("A");
                    }

                    result = builder.ToString();
                    break;
                case DataType.Hex16Bit:
                case DataType.Hex32Bit:
                    result = (string)NumericTextHelper.GetNumericHexText(isSigned, useNegative);
                    break;
                case DataType.Binary16Bit:
                case DataType.Binary32Bit:
                    result = (string)NumericTextHelper.GetNumericBinText(isSigned, useNegative);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }
    }
}

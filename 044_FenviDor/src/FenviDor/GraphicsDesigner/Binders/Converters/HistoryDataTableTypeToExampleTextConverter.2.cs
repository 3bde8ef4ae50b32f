/*
 * Builds the sample text shown for a history data table from ten multi-binding values. Convert
 * returns null while any input is still unset, then picks a helper by table type: a date from the
 * current clock, a time from the current clock, or a value shaped by data type and digit counts.
 * The date and time helpers receive isSigned as their isReverse flag, which chooses zero-padded
 * fields. Unknown enum values throw ArgumentOutOfRangeException, and ConvertBack always throws
 * NotSupportedException.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters {
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Data;

    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;

    public class HistoryDataTableTypeToExampleTextConverter : IMultiValueConverter {
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // WPF passes DependencyProperty.UnsetValue for a source that is not yet resolved;
            // returning null here keeps the casts below from throwing InvalidCastException on it.
            if (values.Any((t) => t == System.Windows.DependencyProperty.UnsetValue)) {
                return null;
            }

            // The inputs are read by position, so the multi-binding must supply them in exactly
            // this order, index 0 to 9.
            HistoryDataTableTypes historyDataTableType = (HistoryDataTableTypes)values[0];

            HistoryDataDateTimeSplit historyDataDateTimeSplit = (HistoryDataDateTimeSplit)values[1];

            HistoryDataDateFormat historyDataDateFormat = (HistoryDataDateFormat)values[2];

            HistoryDataTimeFormat historyDataTimeFormat = (HistoryDataTimeFormat)values[3];

            DataType dataType = (DataType)values[4];

            int numberOfIntegerDigits = (int)values[5];

            int numberOfDecimalDigits = (int)values[6];

            bool isSigned = (bool)values[7];

            int maxLength = (int)values[8];

            bool isReverse = (bool)values[9];

            // Fallback sample for None and DataValueOnly, which leave it unchanged.
            string exampleText = "1";

            switch (historyDataTableType) {
                case HistoryDataTableTypes.None:
                case HistoryDataTableTypes.DataValueOnly:
                    // nothing to do
                    break;
                case HistoryDataTableTypes.DateAndValue:
                    exampleText = GetDateText(historyDataDateTimeSplit, historyDataDateFormat, isSigned);
                    break;
                case HistoryDataTableTypes.TimeAndValue:
                    exampleText = GetTimeText(historyDataTimeFormat, isSigned);
                    break;
                // This is the only case that uses the data type, digit counts, maxLength and
                // isReverse inputs.
                case HistoryDataTableTypes.DataTimeValue:
                    exampleText = GetDataValueText(dataType, numberOfIntegerDigits, numberOfDecimalDigits, isSigned, maxLength, isReverse);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return exampleText;
        }

		/// <summary>
		/// Maps the separator enum to a literal character, then formats DateTime.Now in the chosen
		/// field order. With isReverse true, month and day are always two digits; otherwise the %
		/// prefix lets a single M or d stand alone as a custom specifier, so month 3 and day 5 show
		/// as 3 and 5 rather than 03 and 05. The year is two digits in every order.
		/// </summary>
		private string GetDateText(HistoryDataDateTimeSplit split, HistoryDataDateFormat format, bool isReverse) {
            string sampleDatetimeText;

            DateTime sampleDateTime;

            string dateTimeSplit;
            switch (split) {
                case HistoryDataDateTimeSplit.Slash:
                    dateTimeSplit = "/";
                    break;
                case HistoryDataDateTimeSplit.Hyphen:
                    dateTimeSplit = "-";
                    break;
                case HistoryDataDateTimeSplit.Period:
                    dateTimeSplit = ".";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            switch (format) {
                case HistoryDataDateFormat.MDY:
                    sampleDateTime = DateTime.Now;
                    // For example, Hyphen with isReverse false gives the pattern %M-%d-yy.
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? string.Format("MM{0}dd{0}yy", dateTimeSplit) : string.Format("%M{0}%d{0}yy", dateTimeSplit));
                    break;
                case HistoryDataDateFormat.DMY:
                    sampleDateTime = DateTime.Now;
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? string.Format("dd{0}MM{0}yy", dateTimeSplit) : string.Format("%d{0}%M{0}yy", dateTimeSplit));
                    break;
                case HistoryDataDateFormat.YMD:
                    sampleDateTime = DateTime.Now;
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? string.Format("yy{0}MM{0}dd", dateTimeSplit) : string.Format("yy{0}%M{0}%d", dateTimeSplit));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return sampleDatetimeText;
        }

		/// <summary>
		/// Uses the same padding rule as GetDateText: HH, mm and ss give two digits, while %H, %m
		/// and %s drop the leading zero. HMSP appends milliseconds as three digits (fff) after
		/// another colon.
		/// </summary>
		private string GetTimeText(HistoryDataTimeFormat format, bool isReverse) {
            string sampleDatetimeText;

            DateTime sampleDateTime;
            switch (format) {
                case HistoryDataTimeFormat.HM:
                    sampleDateTime = DateTime.Now;
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? "HH:mm" : "%H:%m");
                    break;
                case HistoryDataTimeFormat.HMS:
                    sampleDateTime = DateTime.Now;
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? "HH:mm:ss" : "%H:%m:%s");
                    break;
                case HistoryDataTimeFormat.HMSP:
                    sampleDateTime = DateTime.Now;
                    sampleDatetimeText = sampleDateTime.ToString(isReverse ? "HH:mm:ss:fff" : "%H:%m:%s:fff");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return sampleDatetimeText;
        }

		/// <summary>
		/// Unsigned-style, signed-style, hex and binary types delegate to NumericTextHelper with
		/// isSigned and the digit counts. Only AsciiText uses maxLength.
		/// </summary>
		private string GetDataValueText(DataType dataType, int numberOfIntegerDigits, int numberOfDecimalDigits, bool isSigned, int maxLength, bool isReverse) {
            var sampleDataValueText = string.Empty;
            int digitPerChar = maxLength;

            switch (dataType) {
                case DataType.UInteger16:
                case DataType.UInteger32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.UInteger64:
                    sampleDataValueText = NumericTextHelper.GetNumericUnsignedText(isSigned, false, numberOfIntegerDigits, numberOfDecimalDigits);
                    break;
                case DataType.Integer16:
                case DataType.Integer32:
                case DataType.Float:
                case DataType.Double:
                case DataType.Integer64:
                    sampleDataValueText = NumericTextHelper.GetNumericSignedText(isSigned, numberOfIntegerDigits, numberOfDecimalDigits);
                    break;
                case DataType.Hex16:
                case DataType.Hex32:
                    sampleDataValueText = NumericTextHelper.GetNumericHexText(isSigned, numberOfIntegerDigits);
                    break;
                case DataType.Bin16:
                case DataType.Bin32:
                    sampleDataValueText = NumericTextHelper.GetNumericBinText(isSigned, numberOfIntegerDigits);
                    break;
                // AsciiText emits one A per character: maxLength of them when isReverse is true
                // and twice that otherwise, so maxLength 4 gives AAAAAAAA unless isReverse is set.
                // A maxLength of zero or less yields an empty string.
                case DataType.AsciiText:
                    if (!isReverse) {
                        digitPerChar *= 2;
                    }

                    StringBuilder textStringBuilder = new StringBuilder();
                    int charCount = 0;
                    while (charCount < digitPerChar) {
                        textStringBuilder.Append("A");
                        charCount++;
                    }

                    sampleDataValueText = textStringBuilder.ToString();

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return sampleDataValueText;
        }

		/// <summary>
		/// Only one-way conversion is provided.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
		}

		#endregion
	}
}

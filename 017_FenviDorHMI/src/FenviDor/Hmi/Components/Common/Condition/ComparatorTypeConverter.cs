/*
 * Maps ComparatorType values to their operator symbols for display. It works both as a binding
 * converter and through a static method that other converters call directly. ProvideValue returns
 * this same instance for markup use.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Hmi.Components.Common.Condition {
    public class ComparatorTypeConverter : ValueConverter<ComparatorTypeConverter> {
        public override object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture) {
            return Convert((ComparatorType) value);
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }

        public static string Convert(ComparatorType comparatorType) {
            switch (comparatorType) {
                case ComparatorType.Equal:
                    return "==";
                case ComparatorType.Greater:
                    return ">";
                case ComparatorType.GreaterOrEqual:
                    return ">=";
                case ComparatorType.Less:
                    return "<";
                case ComparatorType.LessOrEqual:
                    return "<=";
                case ComparatorType.NotEqual:
                    return "!=";
                default:
                    // Any value outside the six listed members, such as a cast integer with no
                    // matching member, throws here instead of yielding an empty symbol.
                    throw new InvalidEnumArgumentException("comparatorType");
            }
        }
    }
}

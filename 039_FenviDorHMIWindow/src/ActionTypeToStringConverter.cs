/*
 * Converts action-type enum values to their display strings and back, looking each up in a freshly
 * fetched ActionTypeCollection.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window {
    /// <summary>
    /// ActionTypeToStringConverter
    /// </summary>
    public class ActionTypeToStringConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // The value must be an HMIWindowActionType, or the cast throws.
            return ActionTypeCollection.Fetch().GetItemByKey((HMIWindowActionType)value).Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Reverse lookup by display string, returning the matching item's key.
            return ActionTypeCollection.Fetch().GetItemByValue((string)value).Key;
        }
    }
}

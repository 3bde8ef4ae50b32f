/*
 * Maps a DataType to its display string by looking the key up in the history-case
 * DataTypeCollection and returning that item's Value.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    public class HistoryDataDataTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Fetched anew on every access; this converter caches nothing.
        /// </summary>
        public DataTypeCollection DataTypeCollection
            => DataTypeCollection.Fetch(DataTypeCase.History);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast throws on null or on a value that is not a DataType.
            var datatype = (DataType)value;
            return DataTypeCollection.GetItemByKey(datatype).Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

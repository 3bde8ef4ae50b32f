/*
 * Filters an alert-and-event collection by group for a multi-binding, where values[0] must be the
 * collection and values[1] an int group id. A positive id keeps only items with that
 * GroupSerialId, and a zero or negative id keeps every item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Class AlertAndEventCollectionFilterMultiConverter
    /// </summary>
    public class AlertAndEventCollectionFilterMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If either slot holds the wrong type, the converter returns UnsetValue, so the
            // binding uses its fallback and shows no partial list.
            if (!(values[0] is AlertAndEventItemCollection list) || !(values[1] is int id))
            {
                return DependencyProperty.UnsetValue;
            }
            var filterList = new List<AlertAndEventItem>();
            foreach (var alertAndEventItem in list)
            {
                // For example, id 3 skips an item in group 5, while id 0 never skips any item.
                if (alertAndEventItem.GroupSerialId != id && (id > 0))
                {
                    continue;
                }
                filterList.Add(alertAndEventItem);
            }

            return filterList;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * A one-way WPF multi-binding converter that returns one of five AlertAndEventItemCollection
 * values, chosen by an AlarmCategory. The binding must supply the category at position 0 and the
 * five collections at positions 1 to 5. ConvertBack always throws NotSupportedException.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.AlertAndEventPart;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class CurrentEventItemsConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // WPF passes DependencyProperty.UnsetValue for a source that has not resolved yet, so
            // returning null before any cast avoids an InvalidCastException while the bindings
            // settle.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return null;
            }

            var category = (AlarmCategory)values[0];
            AlertAndEventItemCollection alert = null, obsoleteAlarm = null, activerEvent = null, availableEvent = null, obsoleteEvent = null;
            // Every collection is cast even though only one is returned, so each position must
            // hold a collection or null.
            alert = (AlertAndEventItemCollection)values[1];
            obsoleteAlarm = (AlertAndEventItemCollection)values[2];
            activerEvent = (AlertAndEventItemCollection)values[3];
            availableEvent = (AlertAndEventItemCollection)values[4];
            obsoleteEvent = (AlertAndEventItemCollection)values[5];
            // The choice goes by position: AlarmActiveAndUnak yields values[1], the next case
            // yields values[2], and so on through AvailableEvent, which yields values[5].
            switch (category)
            {
                case AlarmCategory.AlarmActiveAndUnak:
                    return alert;

                case AlarmCategory.AlarmActiveAndAk:
                    return obsoleteAlarm;

                case AlarmCategory.AlarmObsoleteAndUnak:
                    return activerEvent;

                case AlarmCategory.ActiveEvent:
                    return availableEvent;

                case AlarmCategory.AvailableEvent:
                    return obsoleteEvent;

                default:
                    throw new NotSupportedException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}

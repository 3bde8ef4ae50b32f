/*
 * Decides, for a multi-binding, whether an alert-and-event part shows a scroll bar. It reads the
 * alarm category from index 0 and a use-scroll-bar flag from index 1, and a null or unset value in
 * either slot yields UnsetValue. Common alerts always get false, the other four listed categories
 * pass the flag through, and any other category throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class AlarmCategoryToUseScrollBarConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var category = (AlarmCategory)values[0];

            if (values[1] == null || values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var useScrollBar = (bool)values[1];

            // This check runs before the switch, so CommonAlert returns false even when values[1]
            // is true.
            if (category == AlarmCategory.CommonAlert)
            {
                return false;
            }

            switch (category)
            {
                case AlarmCategory.GeneralAlert:
                case AlarmCategory.AbnormalityAlert:
                case AlarmCategory.Event:
                case AlarmCategory.CommonOperatingAlert:
                    return useScrollBar;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter Members
    }
}

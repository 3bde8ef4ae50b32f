/*
 * Decides, for a multi-binding, whether an alert-and-event part shows its title. It reads the
 * alarm category from index 0 and four show flags from indexes 1 to 4, one each for common,
 * general, abnormality and event alerts. A null or unset value in any of the five slots yields
 * UnsetValue. Otherwise the category picks one flag, which is returned as a boxed bool.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class AlarmCategoryToShowTitleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each slot is checked before its cast, because casting null to AlarmCategory or to
            // bool would throw.
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var category = (AlarmCategory)values[0];

            if (values[1] == null || values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var showCommonAlertTitle = (bool)values[1]; ;

            if (values[2] == null || values[2] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var showGeneralAlertTitle = (bool)values[2];

            if (values[3] == null || values[3] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var showAbnormalAlertTitle = (bool)values[3];

            if (values[4] == null || values[4] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var showEventTitle = (bool)values[4];

            switch (category)
            {
                case AlarmCategory.CommonAlert:
                    return showCommonAlertTitle;
                case AlarmCategory.GeneralAlert:
                // Common operating alerts use the general-alert flag. For example,
                // CommonOperatingAlert with values[2] true returns true whatever values[1] holds.
                case AlarmCategory.CommonOperatingAlert:
                    return showGeneralAlertTitle;
                case AlarmCategory.AbnormalityAlert:
                    return showAbnormalAlertTitle;
                case AlarmCategory.Event:
                    return showEventTitle;
                default:
                    // A category other than these five throws instead of returning a value.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Convert works, so this converter fits one-way bindings only.
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter Members
    }
}

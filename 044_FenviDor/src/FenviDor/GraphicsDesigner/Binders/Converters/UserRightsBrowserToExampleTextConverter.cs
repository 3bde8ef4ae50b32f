/*
 * Gives the example text for a user rights browser as one fixed string for each rights type, with
 * an empty string for types it does not list.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class UserRightsBrowserToExampleTextConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string tips;
            // The value is cast directly, so a null or unset value throws here and never reaches
            // the default case.
            var userRightsType = (UserRightsTypes)value;
            switch (userRightsType)
            {
                case UserRightsTypes.UserLevel0:
                    tips = "1";
                    break;

                case UserRightsTypes.UserLevel0To2:
                    tips = "1,2,3";
                    break;

                case UserRightsTypes.UserLevel3:
                    tips = "10";
                    break;

                case UserRightsTypes.UserAmdin:
                    tips = "admin";
                    break;

                // Unlisted types get an empty string instead of the exception the alarm converters
                // throw.
                default:
                    tips = string.Empty;
                    break;
            }

            return tips;
        }

        /// <summary>
        /// ConvertBack throws, so the converter works only in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}

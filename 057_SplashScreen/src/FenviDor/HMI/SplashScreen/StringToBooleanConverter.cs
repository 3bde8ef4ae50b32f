/*
 * Maps a binding value to true only when it is a non-empty string; null, empty or non-string
 * values give false, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.SplashScreen
{
    public class StringToBooleanConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strPath = value as string;
            return !string.IsNullOrEmpty(strPath); 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}

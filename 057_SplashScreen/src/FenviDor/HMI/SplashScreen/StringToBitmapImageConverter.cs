/*
 * Turns a file path string into a frozen BitmapImage for binding. The file is read fully into
 * memory and decoded on load, so the file isn't kept open. A missing or empty path, a non-string
 * value or a failed decode gives a BitmapImage with no decoded picture rather than an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using FenviDor.Project;

namespace FenviDor.HMI.SplashScreen
{
    public class StringToBitmapImageConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strPath = value as string;
            BitmapImage image = new BitmapImage();
            if (!string.IsNullOrEmpty(strPath) && File.Exists(strPath))
            {
                try
                {
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = new MemoryStream(File.ReadAllBytes(strPath));
                    image.EndInit();
                    image.Freeze();
                }
                catch (Exception)
                {
                }
            }
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only usable one way; a two-way binding that writes back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}

/*
 * Shows an element only when the video source keyed by the bound value has a name that starts with
 * the localized Monitoring text. Any other source hides the element.
 */
using System;
using System.Windows;
using System.Windows.Data;

using ICSharpCode.Core;
using FenviDor.HMI.DataSource;


namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 视频输出-视频源显示 - 当视频源中没有监控 ： 隐藏(因为通过工程组态视频源下拉框时被限制)
    /// 判断是否显示系统源
    /// </summary>
    public class VideoOutputSystemVisibilityConverter : IValueConverter
    {
        public VideoSourceCollection VedioSourceCollection
        {
            get;
            set;
        }

        public string Monitoring = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Monitoring}");

        /// <summary>
        /// value - key 
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The collection is fetched again on each conversion and stored in the public
            // property, replacing whatever was assigned there.
            VedioSourceCollection = VideoSourceCollection.Fetch();
            // The bound value's text must parse as an int, which is then used as the collection's
            // key.
            int key = int.Parse(value.ToString());
            string name = VedioSourceCollection[key].Value;
            // Checks whether the source name starts with the resource text.
            if (name.StartsWith(Monitoring, StringComparison.Ordinal))
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

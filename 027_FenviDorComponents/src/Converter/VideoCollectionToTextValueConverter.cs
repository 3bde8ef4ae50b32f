/*
 * Builds a one-line summary of a CameraVideoSourceCollection for display. Each entry becomes a
 * localised value label followed by "key：value；", and a localised trailing text ends the line. The
 * labels are resolved through StringParser once, when the converter instance is created. A null or
 * empty collection yields null, and ConvertBack throws, so the binding is one-way.
 */
using ICSharpCode.Core;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// FenviDor.Components.DataSource.CameraVideoSourceCollection转成显示文本
    /// </summary>
    public class VideoCollectionToTextValueConverter : IValueConverter
    {
        /// <summary>
        /// 获取监控组元素
        /// </summary>
        private string Monitoring = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Monitoring}");

        /// <summary>
        /// 获取值集合
        /// </summary>
        private string Value = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Value}");

        /// <summary>
        /// 获取其他值
        /// </summary>
        private string Other = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_OtherValue}");

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var returnValue = string.Empty;

            // A null source returns null before the cast.
            if (value == null)
            {
                return null;
            }

            // A non-null value of another type throws InvalidCastException here.
            var collection = (DataSource.CameraVideoSourceCollection)value;

            // An empty collection returns null rather than the trailing text alone, so nothing is
            // shown.
            if (collection != null && collection.Count > 0)
            {
                foreach (var item in collection)
                {
                    // Example: entries 1→A and 2→B produce Value + "1：A；" + Value + "2：B；",
                    // followed by Other. The separators are full-width punctuation.
                    returnValue = returnValue + Value + item.Key.ToString() +
                        "：" + item.Value.ToString() + "；";
                }

                returnValue += Other;

                return returnValue;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 转回
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack throws, so bindings must be one-way.
            throw new NotImplementedException();
        }
    }
}

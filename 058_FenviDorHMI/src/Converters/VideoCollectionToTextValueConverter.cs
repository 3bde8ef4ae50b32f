/*
 * Builds a one-line summary of a video source collection: each key and name, prefixed by the Value
 * resource text, followed by the OtherValue text at the end. A null or empty collection gives
 * null.
 */
using System;
using System.Windows.Data;

using FenviDor.HMI.DataSource;
using ICSharpCode.Core;


namespace FenviDor.HMI.Converters
{
    [Serializable]
    public class VideoCollectionToTextValueConverter : IValueConverter
    {
        /// <summary>
        /// These strings are parsed once when the converter is created, so later resource changes
        /// do not reach this instance.
        /// </summary>
        private string Monitoring = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Monitoring}");
        private string Value = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_Value}");
        private string Other = StringParser.Parse("${res:FenviDor.HMI.VideoOutput_OtherValue}");
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string res = string.Empty;

            if (value == null)
            {
                return null;
            }

            VideoSourceCollection source = (VideoSourceCollection)value;
            if (source != null && source.Count > 0)
            {
                foreach (var item in source)
                {
                    // For entries 1 and 2 named A and B, the text is Value + "1：A；" + Value +
                    // "2：B；" + Other, with full-width punctuation.
                    res += Value + item.Key.ToString() + "：" + item.Value.ToString() + "；";
                }
                res += Other;
                return res;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

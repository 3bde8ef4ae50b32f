/*
 * Maps a layout name to a dictionary from ScalePositionType to a Chinese display label, which is
 * the set of positions offered for that layout. "UpDown" offers up, down and centre; "RightLeft"
 * offers left, right and centre; and "Circle" offers inside, outside and centre. Any other name
 * yields null. Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using FenviDor.Hmi.Components;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class ScaleLocationConverter : IValueConverter
    {
        /// <summary>
        /// Holds the dictionary built by the most recent call. Each matching call replaces it with
        /// a new instance, so a dictionary already returned is not changed by later calls.
        /// </summary>
        private Dictionary<ScalePositionType, string> location;
        #region Implementation of IValueConverter

        /// <summary>
        /// 转换.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换完成后的结果</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is compared by its ToString text, so both a string and an enum member with
            // one of these names match.
            if (value.ToString()=="UpDown")
            {
                location = new Dictionary<ScalePositionType, string>();
                location.Add(ScalePositionType.Up, "上");
                location.Add(ScalePositionType.Down, "下");
                location.Add(ScalePositionType.Center, "居中");
                return location;
            }
           else if(value.ToString()=="RightLeft")
            {
                location = new Dictionary<ScalePositionType, string>();
                location.Add(ScalePositionType.Left, "左");
                location.Add(ScalePositionType.Right, "右");
                location.Add(ScalePositionType.Center, "居中");
                return location;
            }
           else if (value.ToString() == "Circle")
           {
               location = new Dictionary<ScalePositionType, string>();
               location.Add(ScalePositionType.Inside, "内");
               location.Add(ScalePositionType.Outside, "外");
               location.Add(ScalePositionType.Center, "居中");
               return location;
           }
           else
           {
               // An unrecognised name gives null rather than an empty dictionary.
               return null;
           }
        }

        /// <summary>
        /// 转换回.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换完成后的结果</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}

/*
 * Picks the icon for a VariableTagTypeEnum value as a pack URI to an image inside the FenviDor
 * assembly. The conversion is one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Hmi.Components.Converters
{
    public class VariableTagTypeToImageConverter : System.Windows.Data.IValueConverter
    {
        #region 方法

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Null, or a number that its enum type does not name, gives UnsetValue so that the
            // binding uses its fallback.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return DependencyProperty.UnsetValue;
            }

            var tagType = (VariableTagTypeEnum)value;

            switch (tagType)
            {
                case VariableTagTypeEnum.Struct:
                    return new Uri("pack://application:,,,/FenviDor;component/Images/Struct.png");
                case VariableTagTypeEnum.StructArray:
                    return new Uri("pack://application:,,,/FenviDor;component/Images/StructArray.png");
                case VariableTagTypeEnum.Tag:
                    return new Uri("pack://application:,,,/FenviDor;component/Images/VariableTag.png");
                // Any member other than the three above gets no image.
                default:
                    return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// No image maps back to a tag type, so two-way use throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

/*
 * Shows one of two panels depending on whether a switch transfers a Word or a Bit value. The
 * element whose converter parameter matches the current SwitchDataTransferDataType name is
 * Visible, and it is Hidden in every other case.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Components.Converter
{
    public class SwitchDataTransferDataTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter becomes an empty string, which matches neither name, so the element
            // stays hidden.
            var str = parameter == null ? string.Empty : parameter.ToString();
            // Unboxing throws on null or on a value of another type.
            var type = (SwitchDataTransferDataType)value;
            switch (type)
            {
                case SwitchDataTransferDataType.Word:
                    if (str == "Word")
                        return Visibility.Visible;
                    return Visibility.Hidden;
                case SwitchDataTransferDataType.Bit:
                    if (str == "Bit")
                        return Visibility.Visible;
                    return Visibility.Hidden;
            }

            // Any type value other than Word or Bit is Hidden for every parameter; for example,
            // type Bit with parameter "Word" also gives Hidden.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Converts a CopyType to a bool that is true only when its name equals the parameter text, and
 * converts a true back into the CopyType the parameter names, so several controls bound to one
 * property, each with its own parameter, act as one choice.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.MultiCopy;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class CopyTypeToDisplay : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source reads as false.
            if (value == null)
                return false;
            var copyType = (CopyType) value;
            if (copyType == CopyType.MouseCopyInner && parameter.ToString() == "MouseCopyInner")
                return true;
            if (copyType == CopyType.MouseCopyInner && parameter.ToString() == "MouseCopyNum")
                return false;
            if (copyType == CopyType.MouseCopyNum && parameter.ToString() == "MouseCopyNum")
                return true;
            // Unlike CopyTypeEnableToConverter, CopyNumAndInner matches only its own parameter,
            // not "MouseCopyInner" or "MouseCopyNum".
            if (copyType == CopyType.CopyNumAndInner && parameter.ToString() == "CopyNumAndInner")
                return true;
            if (copyType == CopyType.MouseCopyNum && parameter.ToString() == "MouseCopyInner")
                return false;
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var input = (bool?) value;
            if (parameter.ToString() == "MouseCopyInner" && input.Value)
                return CopyType.MouseCopyInner;
            if (parameter.ToString() == "MouseCopyNum" && input.Value)
                return CopyType.MouseCopyNum;
            if (parameter.ToString() == "CopyNumAndInner" && input.Value)
                return CopyType.CopyNumAndInner;
            // UnsetValue tells the binding not to update its source, so a control going false
            // never overwrites the choice another control set.
            return DependencyProperty.UnsetValue;
        }
    }
}

/*
 * Decides whether an option tied to one copy type, named by the parameter as "MouseCopyInner" or
 * "MouseCopyNum", is enabled for the current CopyType; the conversion is one-way, since
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.MultiCopy;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class CopyTypeEnableToConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return false;
            var copyType = (CopyType) value;
            if (copyType == CopyType.MouseCopyInner && parameter.ToString() == "MouseCopyInner")
                return true;
            // CopyNumAndInner covers both single kinds, so it enables the inner option here and
            // the number option below.
            if (copyType == CopyType.CopyNumAndInner && parameter.ToString() == "MouseCopyInner")
                return true;
            if (copyType == CopyType.MouseCopyInner && parameter.ToString() == "MouseCopyNum")
                return false;
            if (copyType == CopyType.MouseCopyNum && parameter.ToString() == "MouseCopyNum")
                return true;
            if (copyType == CopyType.CopyNumAndInner && parameter.ToString() == "MouseCopyNum")
                return true;
            if (copyType == CopyType.MouseCopyNum && parameter.ToString() == "MouseCopyInner")
                return false;
            // Other combinations give false, e.g. any CopyType with a parameter of
            // "CopyNumAndInner".
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

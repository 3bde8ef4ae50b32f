using System;
using System.ComponentModel;
using System.Globalization;

namespace FenviDor.Xaml
{
    /// <summary>
    /// Text form of a byte[] in the designer's XAML files: the bytes as Base64.
    /// </summary>
    public class ByteArrayConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            return text != null ? Convert.FromBase64String(text) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var bytes = value as byte[];
            if (destinationType == typeof(string) && bytes != null)
            {
                return Convert.ToBase64String(bytes);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

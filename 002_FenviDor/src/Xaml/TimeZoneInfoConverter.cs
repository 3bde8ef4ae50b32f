using System;
using System.ComponentModel;
using System.Globalization;

namespace FenviDor.Xaml
{
    /// <summary>
    /// Text form of a TimeZoneInfo in the designer's XAML files: its serialized string, which keeps
    /// the offsets and rules, so a zone reads back even where the machine does not know its id.
    /// </summary>
    public class TimeZoneInfoConverter : TypeConverter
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
            return text != null ? TimeZoneInfo.FromSerializedString(text) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var zone = value as TimeZoneInfo;
            if (destinationType == typeof(string) && zone != null)
            {
                return zone.ToSerializedString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

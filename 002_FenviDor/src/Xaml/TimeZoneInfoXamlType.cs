/*
 * Describes TimeZoneInfo to System.Xaml so that its values are converted through
 * TimeZoneInfoConverter. DefaultXamlSchemaContext creates this type only for TimeZoneInfo, and the
 * constructor throws for any other type.
 */
using System;
using System.ComponentModel;
using System.Xaml;
using System.Xaml.Schema;


namespace FenviDor.Xaml
{
    internal class TimeZoneInfoXamlType : XamlType
    {
        private static readonly XamlValueConverter<TypeConverter> TimeZoneInfoConverter = new XamlValueConverter<TypeConverter>(typeof(TimeZoneInfoConverter), null);


        public TimeZoneInfoXamlType(Type underlyingType, XamlSchemaContext schemaContext)
            : base(underlyingType, schemaContext)
        {
            if (underlyingType != typeof(TimeZoneInfo))
            {
                throw new InvalidOperationException("underlyingType must be TimeZoneInfo");
            }
        }

        protected override XamlValueConverter<TypeConverter> LookupTypeConverter()
        {
            return TimeZoneInfoConverter;
        }
    }
}

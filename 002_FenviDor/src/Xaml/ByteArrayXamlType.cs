/*
 * Describes byte[] to System.Xaml so that its values are converted through ByteArrayConverter.
 * DefaultXamlSchemaContext creates this type only for byte[], and the constructor throws for any
 * other type.
 */
using System;
using System.ComponentModel;
using System.Xaml;
using System.Xaml.Schema;


namespace FenviDor.Xaml
{
    internal class ByteArrayXamlType : XamlType
    {
        private static readonly XamlValueConverter<TypeConverter> ByteArrayConverter = new XamlValueConverter<TypeConverter>(typeof(ByteArrayConverter), null);


        public ByteArrayXamlType(Type underlyingType, XamlSchemaContext schemaContext)
            : base(underlyingType, schemaContext)
        {
            if (underlyingType != typeof(byte[]))
            {
                throw new InvalidOperationException("underlyingType must be byte[]");
            }
        }

        protected override XamlValueConverter<TypeConverter> LookupTypeConverter()
        {
            return ByteArrayConverter;
        }
    }
}

/*
 * Lets code that goes through TypeConverter turn a string into a
 * UserPermissionDescriptionInfoCollection and turn that collection back into a string. A string
 * goes through the collection's FetchAsChild, and a collection becomes text through its
 * ConvertToString. Any other source or target type is passed to the base TypeConverter, which
 * normally throws NotSupportedException for conversions it cannot do.
 */
namespace FenviDor.HMI.Converters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    internal class UserPermissionDescriptionInfoCollectionConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return UserPermissionDescriptionInfoCollection.FetchAsChild(value as string);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException(nameof(destinationType));
            }

            // Both checks must pass. A string target with some other kind of value, or a
            // collection converted to a non-string type, goes to the base converter.
            if (destinationType == typeof(string) && value is UserPermissionDescriptionInfoCollection)
            {
                return (value as UserPermissionDescriptionInfoCollection).ConvertToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

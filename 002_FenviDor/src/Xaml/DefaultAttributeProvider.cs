/*
 * Supplies attributes for a XAML member that wraps a CSLA property by finding the CLR property of
 * the same name on the member's declaring type. Each call looks that property up again. When no
 * such property exists, the lookups return an empty array or false rather than throwing.
 */
using System;
using System.Reflection;

namespace FenviDor.Xaml
{
    internal class DefaultAttributeProvider : ICustomAttributeProvider
    {
        private readonly DefaultXamlMember _xamlMember;


        public DefaultAttributeProvider(DefaultXamlMember xamlMember)
        {
            if (xamlMember == null)
            {
                throw new ArgumentNullException("xamlMember");
            }

            _xamlMember = xamlMember;
        }

        public object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            var propertyInfo = GetPropertyInfo();
            if (propertyInfo == null)
            {
                return new object[0];
            }

            return Attribute.GetCustomAttributes(propertyInfo, attributeType, inherit);
        }

        public object[] GetCustomAttributes(bool inherit)
        {
            var propertyInfo = GetPropertyInfo();
            if (propertyInfo == null)
            {
                return new object[0];
            }

            return Attribute.GetCustomAttributes(propertyInfo, inherit);
        }

        public bool IsDefined(Type attributeType, bool inherit)
        {
            var propertyInfo = GetPropertyInfo();
            return propertyInfo != null && Attribute.IsDefined(propertyInfo, attributeType, inherit);
        }

        /// <summary>
        /// Searches public and non-public instance properties, so attributes on a private CLR
        /// property behind a registered property are found; a private property declared only on a
        /// base class is not.
        /// </summary>
        private PropertyInfo GetPropertyInfo()
        {
            return _xamlMember.DeclaringType.UnderlyingType.GetProperty(
                _xamlMember.PropertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }
}

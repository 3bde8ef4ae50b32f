/*
 * Presents a CSLA registered property as a XAML member with the same name. It reports itself as a
 * known, public, readable and writable non-event member that has no CLR getter, setter or member.
 * As a result System.Xaml reaches the value only through DefaultMemberInvoker, and attributes come
 * from DefaultAttributeProvider.
 */
using System;
using System.Reflection;
using FenviDor.Model;
using Csla.Core;
using System.Xaml;
using System.Xaml.Schema;

namespace FenviDor.Xaml
{
    internal class DefaultXamlMember : XamlMember
    {
        private readonly IPropertyInfo _propertyInfo;

        public IPropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
        }

        /// <summary>
        /// The false passed to the base constructor marks the member as not attachable.
        /// </summary>
        public DefaultXamlMember(IPropertyInfo propertyInfo, XamlType ownerType)
            : base(propertyInfo.Name, ownerType, false)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException("propertyInfo");
            }

            _propertyInfo = propertyInfo;
        }

        protected override XamlMemberInvoker LookupInvoker()
        {
            return new DefaultMemberInvoker(this);
        }

        /// <summary>
        /// Resolves the member's type through the shared XamlService context, so byte[] and
        /// TimeZoneInfo properties get their converter-backed XAML types.
        /// </summary>
        protected override XamlType LookupType()
        {
            return XamlService.SchemaContext.GetXamlType(PropertyInfo.Type);
        }

        protected override bool LookupIsEvent()
        {
            return false;
        }

        protected override bool LookupIsUnknown()
        {
            return false;
        }

        protected override bool LookupIsReadOnly()
        {
            return false;
        }

        protected override bool LookupIsReadPublic()
        {
            return true;
        }

        protected override bool LookupIsWriteOnly()
        {
            return false;
        }

        protected override bool LookupIsWritePublic()
        {
            return true;
        }

        /// <summary>
        /// Returning null here, for the member and for the setter leaves the invoker as the only
        /// path to the value.
        /// </summary>
        protected override MethodInfo LookupUnderlyingGetter()
        {
            return null;
        }

        protected override MemberInfo LookupUnderlyingMember()
        {
            return null;
        }

        protected override MethodInfo LookupUnderlyingSetter()
        {
            return null;
        }

        protected override ICustomAttributeProvider LookupCustomAttributeProvider()
        {
            return new DefaultAttributeProvider(this);
        }
    }
}

/*
 * Reads and writes a XAML member's value through the instance's IManageProperties, keyed by the
 * member's CSLA property info rather than by reflection. ShouldSerializeValue decides whether a
 * value is written out on save.
 */
using System;

using FenviDor.Model;
using System.Xaml.Schema;

namespace FenviDor.Xaml
{
    internal class DefaultMemberInvoker : XamlMemberInvoker
    {
        private readonly DefaultXamlMember _xamlMember;


        public DefaultMemberInvoker(DefaultXamlMember xamlMember)
        {
            if (xamlMember == null)
            {
                throw new ArgumentNullException("xamlMember");
            }

            _xamlMember = xamlMember;
        }

        public override object GetValue(object instance)
        {
            // Throws for an instance that lacks IManageProperties, so GetValue and SetValue have
            // no fallback path.
            var manageProperties = instance as IManageProperties;
            if (manageProperties == null)
            {
                throw new ArgumentNullException("manageProperties");
            }

            return manageProperties.ReadProperty(this._xamlMember.PropertyInfo);
        }

        public override void SetValue(object instance, object value)
        {
            var manageProperties = instance as IManageProperties;
            if (manageProperties == null)
            {
                throw new ArgumentNullException("manageProperties");
            }

            manageProperties.LoadProperty(this._xamlMember.PropertyInfo, value);
        }

        public override ShouldSerializeResult ShouldSerializeValue(object instance)
        {
            // Lets an IXamlSerializingSupport instance veto a property before its value is read.
            var xamlSerializing = instance as IXamlSerializingSupport;
            if (xamlSerializing != null
                && !xamlSerializing.ShouldSerializeProperty(_xamlMember.PropertyInfo))
            {
                return ShouldSerializeResult.False;
            }

            // Skips values equal to the property's default. With a default of 0, a value of 0
            // gives False and a value of 5 gives True; Equals also treats two nulls as equal.
            var getValue = GetValue(instance);
            return !Equals(this._xamlMember.PropertyInfo.DefaultValue, getValue) ? ShouldSerializeResult.True : ShouldSerializeResult.False;
        }
    }
}

/*
 * Wraps one CSLA property of one owner so it can be read and written as T. PropertyName is
 * captured once from the property info. GetValue casts the stored value to T, throwing
 * InvalidCastException on a type mismatch and NullReferenceException for a null value when T is a
 * value type. SetValue passes the value straight to the owner's SetProperty.
 */
using System;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Descriptor;

namespace FenviDor.Model.Descriptor
{
    public class CslaPropertyDescriptor<T> : IPropertyDescriptor<T>
    {
        private readonly IPropertyInfo _propertyInfo;
        private readonly IManageProperties _owner;

        public CslaPropertyDescriptor(IManageProperties owner, IPropertyInfo propertyInfo)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (propertyInfo == null) { throw new ArgumentNullException("propertyInfo"); }

            _owner = owner;
            _propertyInfo = propertyInfo;
            PropertyName = propertyInfo.Name;
        }

        public object Owner
        {
            get { return _owner; }
        }

        public string PropertyName { get; private set; }

        public T GetValue()
        {
            return (T)(_owner.GetProperty(_propertyInfo));
        }

        public void SetValue(T value)
        {
            _owner.SetProperty(_propertyInfo, value);
        }
    }
}

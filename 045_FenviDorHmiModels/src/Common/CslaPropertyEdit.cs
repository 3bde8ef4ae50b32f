/*
 * Records one change of a CSLA managed property as a reversible edit: the owning object, the
 * property, and its values before and after. Reverse writes the old value back through the owner's
 * ReverseProperty. MergeWith folds successive edits of the same property into one.
 */
using System;
using Csla;
using Reversible;

namespace FenviDor.Hmi.Models.Common
{
    internal class CslaPropertyEdit<TOwner, TProperty> : MergableEdit where TOwner : class, ICslaPropertyReverseHandler
    {
        public TOwner Instance { get; }
        private TProperty _oldValue;
        private TProperty _newValue;

        public TProperty OldValue
        {
            get { return _oldValue; }
            private set { _oldValue = value; }
        }

        public TProperty NewValue
        {
            get { return _newValue; }
            private set { _newValue = value; }
        }

        public PropertyInfo<TProperty> PropertyInfo { get; }


        public CslaPropertyEdit(TOwner instance, PropertyInfo<TProperty> propertyInfo, TProperty oldValue, TProperty newValue)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }
            if (propertyInfo == null)
            {
                throw new ArgumentNullException(nameof(propertyInfo));
            }
            PropertyInfo = propertyInfo;
            Instance = instance;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public override Edit Reverse()
        {
            // The owner writes through its reverse path, so this write is not recorded as a new
            // edit. Both stored values are then handed to Switch by reference, and this same
            // object is returned as the opposite edit.
            Instance.ReverseProperty(PropertyInfo, _oldValue);
            Switch(ref _oldValue,ref _newValue);
            return this;
        }

        public override bool MergeWith(Edit other)
        {
            var otherForSameProperty = other as CslaPropertyEdit<TOwner, TProperty>;
            // Merging needs the same owner object and the same PropertyInfo. This edit keeps its
            // OldValue and takes the other's NewValue, so changes 1 to 2 then 2 to 5 become one
            // edit from 1 to 5, and a single Reverse restores 1.
            if (otherForSameProperty != null && otherForSameProperty.Instance == Instance &&
                otherForSameProperty.PropertyInfo == PropertyInfo)
            {
                NewValue = otherForSameProperty.NewValue;
                return true;
            }
            return base.MergeWith(other);
        }

        public override string ToString()
        {
            return
                $"ReversiblePropertyEdit{{Property:{PropertyInfo.Name};OldValue:{OldValue};NewValue:{NewValue};PropertyType:{typeof(TProperty).Name}}}";
        }
    }
}

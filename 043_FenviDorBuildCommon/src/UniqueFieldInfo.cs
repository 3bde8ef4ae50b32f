/*
 * Value-equality key for a field name within a type, usable in hash sets and dictionaries;
 * equality and the hash both use Type and FieldName.
 */
using System;
using Caliburn.Micro;

namespace FenviDor.Build.Common
{
    public class UniqueFieldInfo : IEquatable<UniqueFieldInfo>
    {
        public UniqueFieldInfo(Type type, string fieldName)
        {
            // Type must be non-null because GetHashCode calls Type.GetHashCode without a check;
            // FieldName may be null.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            FieldName = fieldName;
            Type = type;
        }

        public Type Type { get; private set; }
        public string FieldName { get; private set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact runtime type match, so an instance of a subclass never equals a base instance
            // with the same data.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((UniqueFieldInfo) obj);
        }

        public bool Equals(UniqueFieldInfo other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Type == other.Type && string.Equals(FieldName, other.FieldName);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies by 397 and XORs in the name's hash, with wrapping allowed; a null
                // name contributes 0.
                return (Type.GetHashCode()*397) ^ (FieldName != null ? FieldName.GetHashCode() : 0);
            }
        }

        public static bool operator ==(UniqueFieldInfo left, UniqueFieldInfo right)
        {
            // Resolves to the static object.Equals, which treats two nulls as equal and one null
            // as unequal before calling the virtual Equals.
            return Equals(left, right);
        }

        public static bool operator !=(UniqueFieldInfo left, UniqueFieldInfo right)
        {
            return !Equals(left, right);
        }
    }
}

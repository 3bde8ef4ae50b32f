/*
 * Value-equality key for a field, made of a Type and a field name, for use in dictionaries and
 * sets. Equals, GetHashCode and both operators compare Type with Type equality and FieldName with
 * ordinal string equality. A null FieldName is allowed and hashes as 0, while a null Type is
 * rejected in the constructor. This keeps GetHashCode from failing.
 */
using System;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 用来标示唯一字段信息结构题
    /// </summary>
    public class UniqueFieldInfo : IEquatable<UniqueFieldInfo>
    {
        public Type Type { get; private set; }
        public string FieldName { get; private set; }

        public UniqueFieldInfo(Type type, string fieldName)
        {
            if (type == null) throw new ArgumentNullException("type");
            FieldName = fieldName;
            Type = type;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring the exact runtime type means an instance of a derived class never equals a
            // base-class instance with the same values.
            if (obj.GetType() != GetType()) return false;
            return Equals((UniqueFieldInfo)obj);
        }

        public bool Equals(UniqueFieldInfo other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Type == other.Type && string.Equals(FieldName, other.FieldName);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before XOR keeps swapped hash parts apart; unchecked lets the
                // product wrap instead of throwing on overflow.
                return (Type.GetHashCode()*397) ^ (FieldName != null ? FieldName.GetHashCode() : 0);
            }
        }

        public static bool operator ==(UniqueFieldInfo left, UniqueFieldInfo right)
        {
            // The static object.Equals treats two nulls as equal and one null as unequal, and
            // otherwise calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(UniqueFieldInfo left, UniqueFieldInfo right)
        {
            return !Equals(left, right);
        }
    }
}

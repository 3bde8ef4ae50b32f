/*
 * Identifies a kind of reference by a non-blank type name. Equality is by value on that name, so
 * two instances built from the same string compare equal and hash alike. The constructor is
 * internal, so code outside this assembly can only use instances handed out from inside it, such
 * as the static fields of ReferenceTypes.
 */
using System;

namespace FenviDor.Hmi.Reference
{
    public class ReferenceType : IEquatable<ReferenceType>
    {
        private readonly string _typeName;

        /// <summary>
        /// 获取类型名称
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
        }

        /// <summary>
        /// 构造函数，internal 限制类外部调用
        /// </summary>
        /// <param name="typeName"></param>
        internal ReferenceType(string typeName)
        {
            // Blank or whitespace-only names are rejected here, so GetHashCode and ToString never
            // meet a null name.
            if (string.IsNullOrWhiteSpace(typeName))
            {
                throw new ArgumentException("typeName");
            }
            _typeName = typeName;
        }

        /// <summary>
        /// IEquatable
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ReferenceType other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static string.Equals compares ordinally and case-sensitively, so "Address" and
            // "address" are different reference types.
            return string.Equals(_typeName, other._typeName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime type match is required, so an instance of a derived class never
            // equals a ReferenceType with the same name.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ReferenceType)obj);
        }

        public override int GetHashCode()
        {
            return _typeName.GetHashCode();
        }

        public static bool operator ==(ReferenceType left, ReferenceType right)
        {
            // object.Equals(left, right) returns true when both are null and false when only one
            // is; otherwise it calls the Equals override above, so neither operator throws on null
            // operands.
            return Equals(left, right);
        }

        public static bool operator !=(ReferenceType left, ReferenceType right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return _typeName;
        }
    }
}

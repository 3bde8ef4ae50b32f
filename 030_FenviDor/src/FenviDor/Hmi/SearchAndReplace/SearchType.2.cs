/*
 * Wraps a type string that passes the IsNullOrEmpty check as a value object. Two SearchType
 * instances are equal when they have the same runtime type and their strings match ordinally. The
 * hash code comes from the same string, so equal instances hash alike and can serve as dictionary
 * keys. The == and != operators route through object.Equals, which handles null operands before
 * calling the overridden Equals.
 */
using Torvoto.Annotations;
using System;
using System.Runtime.CompilerServices;

namespace FenviDor.Hmi.SearchAndReplace
{
    public class SearchType : IEquatable<SearchType>
    {
        [NotNull]
        private readonly string type;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchType([NotNull] string type)
        {
            if (type.IsNullOrEmpty())
                throw new ArgumentException("type can not be empty.", "type");

            this.type = type;
        }

        [NotNull]
        public string Type { get { return this.type; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(SearchType other)
        {
            // This uses the overloaded ==, which returns through object.Equals without calling
            // back into this method, so no recursion occurs.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(this.Type, other.Type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Exact type match means a derived instance never equals a base instance with the same
            // string.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((SearchType) obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return this.type != null ? this.type.GetHashCode() : 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(SearchType left, SearchType right)
        {
            return object.Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(SearchType left, SearchType right)
        {
            return !object.Equals(left, right);
        }
    }
}

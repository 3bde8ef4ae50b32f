/*
 * Compares AddressItem objects by runtime type and thirteen property values rather than by
 * reference. Equals first settles reference identity and null cases, then the type, then each
 * value. GetHashCode mixes the same thirteen values, so items that Equals accepts always give
 * equal hash codes. This lets AddressItems act as keys in dictionaries and sets.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RegisterComparers
{
    class RegisterIdentityComparer : IEqualityComparer<AddressItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(AddressItem a, AddressItem b)
        {
            // The same reference, including two nulls, counts as equal before any null check runs.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null)
            {
                return false;
            }
            if (b == null)
            {
                return false;
            }
            // Items of different runtime types never match, even when every compared value agrees.
            if (a.GetType() != b.GetType())
            {
                return false;
            }
            // Any field added here must also be mixed into GetHashCode, or equal items could land
            // in different hash buckets.
            return a.AddressType == b.AddressType
                && a.Guid.Equals(b.Guid)
                && a.RegisterIdentity.Equals(b.RegisterIdentity)
                && a.FormulaRegisterKey.Equals(b.FormulaRegisterKey)
                && a.DataType == b.DataType
                && a.SpeedType == b.SpeedType
                && a.Index == b.Index
                && a.IsFlagSet == b.IsFlagSet
                && a.IsLocked == b.IsLocked
                && a.Offset == b.Offset
                && a.Length == b.Length
                && a.Size == b.Size
                && a.Handle == b.Handle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(AddressItem a)
        {
            // Unchecked lets the multiply and xor steps wrap on overflow instead of throwing. For
            // example, an AddressType of 2 gives 2 * 397 = 794 before the Guid hash is xored in.
            unchecked
            {
                var hashCode = ((int)a.AddressType);
                hashCode = (hashCode * 397) ^ a.Guid.GetHashCode();
                hashCode = (hashCode * 397) ^ a.RegisterIdentity.GetHashCode();
                hashCode = (hashCode * 397) ^ a.FormulaRegisterKey.GetHashCode();
                hashCode = (hashCode * 397) ^ a.DataType.GetHashCode();
                hashCode = (hashCode * 397) ^ a.SpeedType.GetHashCode();
                hashCode = (hashCode * 397) ^ a.Index;
                hashCode = (hashCode * 397) ^ a.IsFlagSet.GetHashCode();
                hashCode = (hashCode * 397) ^ a.IsLocked.GetHashCode();
                // The casts to int may truncate or wrap large values, which affects only how well
                // hashes spread, not whether equal items hash alike.
                hashCode = (hashCode * 397) ^ ((int)a.Offset);
                hashCode = (hashCode * 397) ^ ((int)a.Length);
                hashCode = (hashCode * 397) ^ ((int)a.Size);
                hashCode = (hashCode * 397) ^ a.Handle;
                return hashCode;
            }
        }
    }
}

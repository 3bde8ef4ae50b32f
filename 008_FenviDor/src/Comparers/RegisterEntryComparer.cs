/*
 * Decides whether two address handles describe the same register entry by comparing sixteen of
 * their members one by one, and computes a matching hash so the comparer can key hash-based
 * collections such as dictionaries and hash sets. Equals and GetHashCode read the same members, in
 * the same order, through the static helpers at the end, each of which casts an object to
 * AddressHandle and returns one member. The two methods must keep reading the same members,
 * because a member hashed but not compared would let equal handles land in different buckets.
 * RegisterEntry's label, default flag, priority and visibility are never read here.
 */
namespace Comparers
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using ItemSources;
    using Models;

    internal class RegisterEntryComparer : IEqualityComparer<ItemSources.AddressHandle>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(ItemSources.AddressHandle a, ItemSources.AddressHandle b)
        {
            // Same reference, including both null, is equal before any member is read, so two
            // nulls count as equal.
            if ((object)a == (object)b)
            {
                return true;
            }
            // Exactly one side null is unequal; only past these two checks can members be read
            // without a NullReferenceException.
            if (a == null)
            {
                return false;
            }
            if (b == null)
            {
                return false;
            }
            // The comparison returns false at the first member that differs, so true needs all
            // sixteen members to match.
            if (GetAddressType(a) != GetAddressType(b))
            {
                return false;
            }
            Guid identifier = GetIdentifier(a);
            if (!identifier.Equals(GetIdentifier(b)))
            {
                return false;
            }
            // Nullable Equals treats two empty values as equal and an empty value against a set
            // one as unequal, so two entries without a register identity match on this member.
            FenviDor.Hmi.Device.Configuration.RegisterIdentity? registerIdentity = a.GetRegisterIdentity();
            if (!registerIdentity.Equals(b.GetRegisterIdentity()))
            {
                return false;
            }
            FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey? formulaKey = a.GetFormulaKey();
            if (!formulaKey.Equals(b.GetFormulaKey()))
            {
                return false;
            }
            // The lifted != on nullable values likewise treats null and null as equal and null
            // against any value as different.
            FenviDor.Hmi.DataType? dataTypeA = a.DataType;
            FenviDor.Hmi.DataType? dataTypeB = b.DataType;
            if (dataTypeA != dataTypeB)
            {
                return false;
            }
            FenviDor.Hmi.Address.SpeedType? speedTypeA = a.GetSpeedType();
            FenviDor.Hmi.Address.SpeedType? speedTypeB = b.GetSpeedType();
            if (speedTypeA != speedTypeB)
            {
                return false;
            }
            if (GetSortOrder(a) != GetSortOrder(b))
            {
                return false;
            }
            if (GetIsReadOnly(a) != GetIsReadOnly(b))
            {
                return false;
            }
            if (GetIsHidden(a) != GetIsHidden(b))
            {
                return false;
            }
            if (GetSize(a) != GetSize(b))
            {
                return false;
            }
            if (GetStride(a) != GetStride(b))
            {
                return false;
            }
            if (GetOrdinal(a) != GetOrdinal(b))
            {
                return false;
            }
            if (GetChannel(a) != GetChannel(b))
            {
                return false;
            }
            if (GetFlags(a) != GetFlags(b))
            {
                return false;
            }
            if (GetOffset(a) != GetOffset(b))
            {
                return false;
            }
            // The lock flag is reached only when every earlier member matched, so it alone decides
            // the result.
            return GetIsLocked(a) == GetIsLocked(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(ItemSources.AddressHandle a)
        {
            // Each step multiplies the running value by 397 and XORs in the next member's hash, in
            // the same order as Equals. For example, an address type whose value is 2 starts at
            // 794 before the identifier hash is mixed in. A null nullable member contributes 0,
            // and uint members are cast to int, so a size of 4294967295 contributes -1. In the
            // default unchecked context the products wrap on overflow instead of throwing. Unlike
            // Equals, a null argument throws inside the first helper.
            return (((((((((((((((int)GetAddressType(a) * 397 ^ GetIdentifier(a).GetHashCode()) * 397 ^ a.GetRegisterIdentity().GetHashCode()) * 397 ^ a.GetFormulaKey().GetHashCode()) * 397 ^ a.DataType.GetHashCode()) * 397 ^ a.GetSpeedType().GetHashCode()) * 397 ^ GetSortOrder(a)) * 397 ^ GetIsReadOnly(a).GetHashCode()) * 397 ^ GetIsHidden(a).GetHashCode()) * 397 ^ (int)GetSize(a)) * 397 ^ (int)GetStride(a)) * 397 ^ (int)GetOrdinal(a)) * 397 ^ GetChannel(a)) * 397 ^ (int)GetFlags(a)) * 397 ^ GetOffset(a)) * 397 ^ GetIsLocked(a).GetHashCode();
        }

        /// <summary>
        /// Each helper casts its object argument: a non-AddressHandle object throws
        /// InvalidCastException, and null passes the cast but throws NullReferenceException on the
        /// member read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Address.AddressType GetAddressType(object a)
        {
            return ((ItemSources.AddressHandle)a).AddressType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetIdentifier(object a)
        {
            return ((ItemSources.AddressHandle)a).GetIdentifier();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSortOrder(object a)
        {
            return ((ItemSources.AddressHandle)a).GetSortOrder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsReadOnly(object a)
        {
            return ((ItemSources.AddressHandle)a).GetIsReadOnly();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHidden(object a)
        {
            return ((ItemSources.AddressHandle)a).GetIsHidden();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetSize(object a)
        {
            return ((ItemSources.AddressHandle)a).GetSize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetStride(object a)
        {
            return ((ItemSources.AddressHandle)a).GetStride();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetOrdinal(object a)
        {
            return ((ItemSources.AddressHandle)a).GetOrdinal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetChannel(object a)
        {
            return ((ItemSources.AddressHandle)a).GetChannel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetFlags(object a)
        {
            return ((ItemSources.AddressHandle)a).GetFlags();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOffset(object a)
        {
            return ((ItemSources.AddressHandle)a).GetOffset();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsLocked(object a)
        {
            return ((ItemSources.AddressHandle)a).GetIsLocked();
        }
    }
}

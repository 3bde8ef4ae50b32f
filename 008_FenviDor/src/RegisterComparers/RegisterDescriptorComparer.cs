/*
 * Gives address descriptors value equality so they can key hash-based collections such as
 * dictionaries and sets. Two non-null descriptors match when sixteen of their members match, and
 * the hash folds in those same sixteen, so equal descriptors always land in the same bucket.
 */
using System.Collections.Generic;
using AddressInfos;

namespace RegisterComparers
{
    internal class RegisterDescriptorComparer : IEqualityComparer<IAddressInfo>
    {
        #region IEqualityComparer<IAddressInfo> Members

        public bool Equals(IAddressInfo a, IAddressInfo b)
        {
            // This check returns true for the same instance and also when both arguments are null,
            // so the two null checks below only catch one side being null.
            if ((object)a == (object)b)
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

            // Nullable members such as RegisterRef, FormulaKey and DataType count as equal when
            // both have no value.
            return a.AddressType == b.AddressType
                && a.TargetId().Equals(b.TargetId())
                && a.RegisterRef().Equals(b.RegisterRef())
                && a.FormulaKey().Equals(b.FormulaKey())
                && a.DataType == b.DataType
                && a.SpeedKind() == b.SpeedKind()
                && a.BitOffset() == b.BitOffset()
                && a.IsBitAddress() == b.IsBitAddress()
                && a.IsReadOnly() == b.IsReadOnly()
                && a.DeviceIndex() == b.DeviceIndex()
                && a.Index() == b.Index()
                && a.SubIndex() == b.SubIndex()
                && a.Decimals() == b.Decimals()
                && a.WordOffset() == b.WordOffset()
                && a.Length() == b.Length()
                && a.IsSigned() == b.IsSigned();
        }

        public int GetHashCode(IAddressInfo a)
        {
            // Each step multiplies the running value by 397 and XORs in the next member, wrapping
            // in the default unchecked context. The uint members are cast to int, so values above
            // int.MaxValue fold in as negatives. Example: an AddressType of 2 gives 794, which is
            // then XORed with the TargetId hash.
            return (((((((((((((((int)a.AddressType * 397
                ^ a.TargetId().GetHashCode())
                * 397 ^ a.RegisterRef().GetHashCode())
                * 397 ^ a.FormulaKey().GetHashCode())
                * 397 ^ a.DataType.GetHashCode()) * 397
                ^ a.SpeedKind().GetHashCode()) * 397
                ^ a.BitOffset())
                * 397 ^ a.IsBitAddress().GetHashCode())
                * 397 ^ a.IsReadOnly().GetHashCode())
                * 397 ^ (int)a.DeviceIndex())
                * 397 ^ (int)a.Index())
                * 397 ^ (int)a.SubIndex())
                * 397 ^ a.Decimals())
                * 397 ^ (int)a.WordOffset())
                * 397 ^ a.Length())
                * 397 ^ a.IsSigned().GetHashCode();
        }

        #endregion

    }
}

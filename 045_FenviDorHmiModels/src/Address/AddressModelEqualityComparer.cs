/*
 * Compares address bindings by where they point instead of by Id, and builds a hash code from the
 * same fields so that equal bindings hash alike. Label bindings match on the label id plus the
 * shared shape fields: type, counts, speed, data type and index reference. Other bindings also
 * match device, station, byte mode, the sub-address index chosen by NewSubAddressIndexType, both
 * addresses and the register. Recipe bindings use FormulaRegisterId in place of RegisterId in both
 * methods.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Address {
    /// <summary>
    /// 相等判断实现
    /// </summary>
    public class AddressModelEqualityComparer : IEqualityComparer<AddressModel>
    {
        public bool Equals(AddressModel x, AddressModel other)
        {
            // A null on either side counts as unequal, and that includes two nulls.
            if (other == null || x == null)
            {
                return false;
            }

            if (ReferenceEquals(x, other))
            {
                return true;
            }

            if (x.IsLabelAddress != other.IsLabelAddress)
            {
                return false;
            }

            // Fields shared by label and non-label bindings. The index references are compared
            // only when both sides use one. If exactly one side uses one, the bindings differ; if
            // neither does, AddressReference is ignored.
            var isEquals = x.AddressType.Equals(other.AddressType) && x.IsCombinedBits.Equals(other.IsCombinedBits) &&
                           x.WordCount.Equals(other.WordCount) &&
                           x.BitCount.Equals(other.BitCount) &&
                           x.Speed.Equals(other.Speed) && x.DataType.Equals(other.DataType) &&
                           (x.UseAddressReference && other.UseAddressReference && x.AddressReference.Equals(other.AddressReference) ||
                            !x.UseAddressReference && !other.UseAddressReference);

            if (x.IsLabelAddress)
            {
                isEquals = isEquals && x.AddressLabelId == other.AddressLabelId;
            }
            else
            {
                // The station binding follows the same both-or-neither rule as the index
                // reference. The sub-address index matches only when both sides use the same
                // source type: two Constant sides compare SubAddressIndex, two Variable sides
                // compare their nested bindings, and a Constant/Variable pair is unequal.
                isEquals = isEquals && x.DeviceId.Equals(other.DeviceId) && x.StationNo.Equals(other.StationNo) && (x.UseStationReference && other.UseStationReference && x.StationAddress.Equals(other.StationAddress) ||
                                                                      !x.UseStationReference && !other.UseStationReference)
                           && x.UseByteReference.Equals(other.UseByteReference) &&
                           (x.NewSubAddressIndexType == NumberType.Constant && other.NewSubAddressIndexType == NumberType.Constant && x.SubAddressIndex.Equals(other.SubAddressIndex) ||
                               x.NewSubAddressIndexType == NumberType.Variable && other.NewSubAddressIndexType == NumberType.Variable && x.NewSubAddressIndex.Equals(other.NewSubAddressIndex)) &&
                           x.MainAddress.Equals(other.MainAddress) &&
                           x.SubAddress.Equals(other.SubAddress) &&
                           IsRegisterIdEquals(x, other);
            }
            return isEquals;
        }

        /// <summary>
        /// Bindings differ if only one of them is a recipe binding. Otherwise recipe bindings
        /// compare FormulaRegisterId and all others compare RegisterId.
        /// </summary>
        private bool IsRegisterIdEquals(AddressModel obj, AddressModel other)
        {
            if (obj.IsRecipeDevice != other.IsRecipeDevice)
            {
                return false;
            }

            return obj.IsRecipeDevice ? obj.FormulaRegisterId == other.FormulaRegisterId : obj.RegisterId.Equals(other.RegisterId);
        }

        //HashCode重载一下
        public int GetHashCode(AddressModel obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // Each step multiplies by 397 and XORs in the next field, and int overflow wraps in
            // the default unchecked context. Example: a running value of 1 combined with a field
            // hash of 2 gives 397 ^ 2 = 399.
            var hashCode = obj.AddressType.GetHashCode();
            hashCode = (hashCode * 397) ^ obj.IsCombinedBits.GetHashCode();
            if (!obj.IsLabelAddress)
            {
                hashCode = (hashCode * 397) ^ obj.DeviceId.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.StationNo.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.UseStationReference.GetHashCode();
                hashCode = (hashCode * 397) ^ (obj.UseStationReference ? (obj.StationAddress?.GetHashCode() ?? 0) : 0);
                hashCode = (hashCode * 397) ^ obj.UseByteReference.GetHashCode();
                // Mirrors Equals. A Constant source hashes SubAddressIndex; any other type hashes
                // the nested binding, or 0 when that binding is null.
                hashCode = obj.NewSubAddressIndexType==NumberType.Constant ? (hashCode * 397) ^ (int)obj.SubAddressIndex : (hashCode * 397) ^ (obj.NewSubAddressIndex?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (int)obj.MainAddress;
                hashCode = (hashCode * 397) ^ (int)obj.SubAddress;
                if (obj.IsRecipeDevice)
                {
                    hashCode = (hashCode * 397) ^ obj.FormulaRegisterId.GetHashCode();
                }
                else
                {
                    hashCode = (hashCode * 397) ^ obj.RegisterId.GetHashCode();
                }

   
            }
            else
            {
                // Label bindings hash only the label id in this branch, because Equals ignores
                // device and register fields for them.
                hashCode = (hashCode * 397) ^ obj.AddressLabelId.GetHashCode();
            }

            hashCode = (hashCode * 397) ^ obj.WordCount;
            hashCode = (hashCode * 397) ^ obj.BitCount;
            hashCode = (hashCode * 397) ^ obj.Speed.GetHashCode();
            hashCode = (hashCode * 397) ^ obj.DataType.GetHashCode();
            hashCode = (hashCode * 397) ^ obj.UseAddressReference.GetHashCode();
            // Folds in the reference's hash only while UseAddressReference is set, because Equals
            // ignores AddressReference otherwise.
            hashCode = (hashCode * 397) ^ (obj.UseAddressReference ? (obj.AddressReference?.GetHashCode() ?? 0) : 0);
            return hashCode;

        }
    }
}

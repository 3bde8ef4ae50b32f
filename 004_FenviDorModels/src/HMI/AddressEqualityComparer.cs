/*
 * Decides whether two AddressInfo objects name the same address, for use wherever addresses are
 * keyed or deduplicated by value. Equals walks a fixed chain of fields and fails at the first
 * mismatch. Optional parts such as the station address and the address reference are compared only
 * when both sides have them turned on. GetHashCode mixes the same fields under the same
 * conditions, so the two methods must be changed together.
 */
using System.Collections.Generic;

namespace FenviDor.Models.HMI
{
    public class AddressEqualityComparer : IEqualityComparer<AddressInfo>
    {
        public bool Equals(AddressInfo x, AddressInfo other)
        {
            // Any null argument gives false, including two nulls, and this is checked before the
            // reference check.
            if (other == null || x == null)
            {
                return false;
            }
            if (ReferenceEquals(x, other))
            {
                return true;
            }

            if (x.AddressType.Equals(other.AddressType))
            {
                //判断是否使用组合位
                if (x.IsCombinedBits.Equals(other.IsCombinedBits))
                {
                    if (x.DeviceId.Equals(other.DeviceId))
                    {
                        //判断站号
                        if (x.StationNO.Equals(other.StationNO))
                        {
                            //判断是否使用站地址
                            if ((x.UseStationReference && other.UseStationReference && x.StationAddress.Equals(other.StationAddress)) || (!x.UseStationReference && !other.UseStationReference))
                            {
                                if (x.UseByteReference.Equals(other.UseByteReference))
                                {
                                    if (x.SubAddressIndex.Equals(other.SubAddressIndex))
                                    {
                                        if (x.MainAddress.Equals(other.MainAddress))
                                        {
                                            if (x.SubAddress.Equals(other.SubAddress))
                                            {
                                                if (x.WordCount.Equals(other.WordCount))
                                                {
                                                    if (x.BitCount.Equals(other.BitCount))
                                                    {
                                                        if (x.Speed.Equals(other.Speed))
                                                        {
                                                            if (x.DataType.Equals(other.DataType))
                                                            {
                                                                //判断是否使用地址引用
                                                                if ((x.UseAddressReference && other.UseAddressReference && x.AddressReference.Equals(other.AddressReference)) || (!x.UseAddressReference && !other.UseAddressReference))
                                                                {
                                                                    return IsRegisterIdEquals(x, other);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The recipe flag must match first. A recipe address is then identified by
        /// FormulaRegisterId and any other address by RegisterId, and the unused id is ignored.
        /// </summary>
        private bool IsRegisterIdEquals(AddressInfo obj, AddressInfo other)
        {
            if (obj.IsRecipeDevice != other.IsRecipeDevice)
            {
                return false;
            }

            if (!obj.IsRecipeDevice)
            {
                return obj.RegisterId.Equals(other.RegisterId);
            }
            return obj.FormulaRegisterId == other.FormulaRegisterId;
        }

        /// <summary>
        /// Hashes StationAddress and AddressReference only when their use flags are on, so
        /// addresses equal by Equals hash equally.
        /// </summary>
        public int GetHashCode(AddressInfo obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // Each step multiplies by 397 and XORs in the next field, and overflow wraps under
            // unchecked. For example, if AddressType hashes to 1 and IsCombinedBits is true (hash
            // 1), the first step gives 1 * 397 ^ 1 = 396.
            unchecked
            {
                var hashCode = obj.AddressType.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.IsCombinedBits.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.DeviceId.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.StationNO.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.UseStationReference.GetHashCode();
                // StationAddress is left out when its flag is off, matching Equals, which ignores
                // it too, so equal addresses can't hash apart because of a leftover value.
                hashCode = (hashCode * 397) ^ (obj.UseStationReference && obj.StationAddress != null ? obj.StationAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ obj.UseByteReference.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)obj.SubAddressIndex;
                hashCode = (hashCode * 397) ^ (int)obj.MainAddress;
                hashCode = (hashCode * 397) ^ (int)obj.SubAddress;
                hashCode = (hashCode * 397) ^ obj.WordCount;
                hashCode = (hashCode * 397) ^ obj.BitCount;
                hashCode = (hashCode * 397) ^ obj.Speed.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.DataType.GetHashCode();
                hashCode = (hashCode * 397) ^ obj.UseAddressReference.GetHashCode();
                hashCode = (hashCode * 397) ^ (obj.UseAddressReference && obj.AddressReference != null ? obj.AddressReference.GetHashCode() : 0);
                // Picks the same register id that Equals compares, chosen by the recipe flag.
                hashCode = obj.IsRecipeDevice ? (hashCode * 397) ^ obj.FormulaRegisterId.GetHashCode() : (hashCode * 397) ^ obj.RegisterId.GetHashCode();
                return hashCode;
            }
        }
    }
}

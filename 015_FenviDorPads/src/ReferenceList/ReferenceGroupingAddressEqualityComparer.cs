/*
 * Compares AddressInfo values when references are grouped. Equals returns false if either side is
 * null, returns true for the same instance, and otherwise defers to AddressInfo.ValueEquals.
 * GetHashCode folds the address fields into one number, so hash-based collections can bucket
 * addresses before Equals is asked.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Models.HMI;

namespace FenviDor.Pads.ReferenceList
{
    /// <summary>
    /// References分组时使用的地址判等比较器
    /// </summary>
    public class ReferenceGroupingAddressEqualityComparer : IEqualityComparer<AddressInfo>
    {
        /// <summary>
        /// 是否地址一致
        /// </summary>
        /// <param name="x">首地址</param>
        /// <param name="other">次地址</param>
        /// <returns>是否地址一致</returns>
        public Boolean Equals(AddressInfo x, AddressInfo other)
        {
            // A null on either side counts as unequal, so a null address never matches anything,
            // not even another null.
            if (other==null||x==null)
            {
                return false;
            }

            if (ReferenceEquals(x,other))
            {
                return true;
            }

            return AddressInfo.ValueEquals(x, other);
        }

        /// <summary>
        /// 获取HashCode
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>HashCode</returns>
        public Int32 GetHashCode(AddressInfo obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // unchecked lets the multiply-and-xor chain wrap around on overflow instead of
            // throwing when arithmetic checking is enabled.
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next field, so the
                // order of the fields changes the result.
                var v = obj.AddressType.GetHashCode();
                v = (v*397)^obj.DeviceId.GetHashCode();
                v = (v*397)^obj.StationNO.GetHashCode();
                v = (v*397)^obj.UseStationReference.GetHashCode();
                // A station address or address reference adds its value hash only while it is in
                // use, as Equals compares them; otherwise it adds 0.
                v = (v*397)^(obj.UseStationReference && obj.StationAddress != null ? GetHashCode(obj.StationAddress) : 0);
                v = (v*397)^obj.UseByteReference.GetHashCode();
                // A recipe device adds its formula register id and any other device adds its
                // register id, so only the id for that device kind counts.
                if (obj.IsRecipeDevice)
                {
                    v = (v*397)^obj.FormulaRegisterId.GetHashCode();
                }
                else
                {
                    v = (v*397)^obj.RegisterId.GetHashCode();
                }
                // These address parts are cast to int and mixed in directly.
                v = (v*397)^(int)obj.SubAddressIndex;
                v = (v*397)^(int)obj.MainAddress;
                v = (v*397)^(int)obj.SubAddress;
                v = (v*397)^obj.UseAddressReference.GetHashCode();
                v = (v*397)^(obj.UseAddressReference && obj.AddressReference != null ? GetHashCode(obj.AddressReference) : 0);

                return v;
            }
        }
    }
}

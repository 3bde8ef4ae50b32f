using System;
using System.Collections.Generic;
using FenviDor.Models.HMI;

namespace FenviDor.Pads.ReferenceList
{
    /// <summary>
    /// 引用列表合并键时使用的判等比较器：地址键按 ReferenceGroupingAddressEqualityComparer 判等，
    /// 其他键按 Equals。
    /// </summary>
    public class ReferenceTypeValueEqualityComparer : IEqualityComparer<object>
    {
        private static readonly ReferenceGroupingAddressEqualityComparer AddressComparer = new ReferenceGroupingAddressEqualityComparer();

        public new Boolean Equals(object x, object other)
        {
            var address = x as AddressInfo;
            var otherAddress = other as AddressInfo;
            if (address != null && otherAddress != null)
            {
                return AddressComparer.Equals(address, otherAddress);
            }

            return object.Equals(x, other);
        }

        public Int32 GetHashCode(object obj)
        {
            var address = obj as AddressInfo;
            if (address != null)
            {
                return AddressComparer.GetHashCode(address);
            }

            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}

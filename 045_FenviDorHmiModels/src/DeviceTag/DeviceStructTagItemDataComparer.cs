using System.Collections.Generic;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// Rows of the UI tag file that belong to one tag: the file holds a row per array element, each with the tag's Id
    /// and name, so rows equal on those are one tag. The definition columns are not compared: the loader rewrites the
    /// first row's DataType with its array bounds while the later rows are still being compared.
    /// </summary>
    public class DeviceStructTagItemDataComparer : IEqualityComparer<DeviceStructTagItemData>
    {
        public bool Equals(DeviceStructTagItemData a, DeviceStructTagItemData b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            return a.Id == b.Id && a.Name == b.Name;
        }

        public int GetHashCode(DeviceStructTagItemData a)
        {
            return a == null || a.Name == null ? 0 : a.Name.GetHashCode();
        }
    }
}

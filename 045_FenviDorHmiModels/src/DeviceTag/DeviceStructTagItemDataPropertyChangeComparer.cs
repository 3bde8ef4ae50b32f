/*
 * Detects a changed tag definition: two items count as equal when they share a Name but differ in
 * data type, array bounds or value limits.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.DeviceTag
{
    public class DeviceStructTagItemDataPropertyChangeComparer : IEqualityComparer<DeviceStructTagItemData>
    {
        public bool Equals(DeviceStructTagItemData a, DeviceStructTagItemData b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            // Id, StationNo and Comments are not compared, so items differing only in those count
            // as unequal.
            return a.Name == b.Name && (
                a.DataType != b.DataType ||
                a.IsArray != b.IsArray ||
                a.Start != b.Start ||
                a.End != b.End ||
                a.Maxvalue != b.Maxvalue ||
                a.Minvalue != b.Minvalue 
                );
        }

        public int GetHashCode(DeviceStructTagItemData a)
        {
            if (a == null)
                return 0;
            // Equal items always share a Name, so hashing Name alone keeps them in one bucket.
            return a.Name.GetHashCode();
        }
    }
}

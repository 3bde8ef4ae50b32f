using System.Collections.Generic;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// Two struct tags are the same tag when their names are equal, whatever their settings: the merge of a new
    /// tag definition file with the old one finds deleted and new tags by name.
    /// </summary>
    public class DeviceStructTagItemDataNameComparer : IEqualityComparer<DeviceStructTagItemData>
    {
        public bool Equals(DeviceStructTagItemData a, DeviceStructTagItemData b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            return a.Name == b.Name;
        }

        public int GetHashCode(DeviceStructTagItemData a)
        {
            return a == null || a.Name == null ? 0 : a.Name.GetHashCode();
        }
    }
}

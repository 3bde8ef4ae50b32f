using System.Collections.Generic;

namespace FenviDor.Hmi.Models.DeviceTag
{
    /// <summary>
    /// Rows of the UI tag file (one per array element) of the same tag name count as one, so the first commented row
    /// gives the tag's comment.
    /// </summary>
    public class DeviceStructTagArrayItemDataNameComparer : IEqualityComparer<DeviceStructTagArrayItemData>
    {
        public bool Equals(DeviceStructTagArrayItemData a, DeviceStructTagArrayItemData b)
        {
            if (a == b)
                return true;
            if (a == null || b == null)
                return false;
            return a.Name == b.Name;
        }

        public int GetHashCode(DeviceStructTagArrayItemData a)
        {
            return a == null || a.Name == null ? 0 : a.Name.GetHashCode();
        }
    }
}

using System;

namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// A device offered for selection, by id and display name.
    /// </summary>
    public class DeviceItem
    {
        public DeviceItem(Guid? id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid? Id { get; }

        public string Name { get; }
    }
}

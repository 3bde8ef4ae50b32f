using System;

namespace FenviDor.Hmi.AddressLabel
{
    /// <summary>
    /// An address label offered for selection, by id and name.
    /// </summary>
    public class AddressLabelItem
    {
        public AddressLabelItem(Guid id, string name, bool isMqttLabel)
        {
            Id = id;
            Name = name;
            IsMqttLabel = isMqttLabel;
        }

        public Guid Id { get; }

        public string Name { get; }

        public bool IsMqttLabel { get; }
    }
}

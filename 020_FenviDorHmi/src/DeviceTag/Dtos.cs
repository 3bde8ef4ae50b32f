/*
 * Converts the device connection type between its enum and DTO forms, pairing Serial and EtherNet
 * by name and throwing InvalidCastException for any other value. Also defines VariableTagItemData,
 * a serializable record of one tag's name, data type, optional array bounds and further
 * descriptive fields.
 */
using System;

namespace FenviDor.Hmi.DeviceTag
{
	public static class HmiDeviceTypeExtension
	{
		public static global::FenviDor.DeviceTag.HmiDeviceTypeDto ToDto(this HmiDeviceType hmiDeviceType)
		{
			switch (hmiDeviceType)
			{
			case HmiDeviceType.Serial:
				return global::FenviDor.DeviceTag.HmiDeviceTypeDto.Serial;

			case HmiDeviceType.EtherNet:
				return global::FenviDor.DeviceTag.HmiDeviceTypeDto.EtherNet;

			default:
				throw new System.InvalidCastException("unknown type:" + hmiDeviceType.GetType().ToString() + "." + hmiDeviceType.ToString());
			}
		}

		public static HmiDeviceType FromDto(this global::FenviDor.DeviceTag.HmiDeviceTypeDto hmiDeviceTypeDto)
		{
			switch (hmiDeviceTypeDto)
			{
			case global::FenviDor.DeviceTag.HmiDeviceTypeDto.Serial:
				return HmiDeviceType.Serial;

			case global::FenviDor.DeviceTag.HmiDeviceTypeDto.EtherNet:
				return HmiDeviceType.EtherNet;

			default:
				throw new System.InvalidCastException("unknown type:" + hmiDeviceTypeDto.GetType().ToString() + "." + hmiDeviceTypeDto.ToString());
			}
		}
	}

    /// <summary>
    /// Every property is a plain auto-property with no validation. Nothing checks that Start does
    /// not exceed End, or that any string is non-null.
    /// </summary>
    [Serializable]
    public class VariableTagItemData
    {
        public string Name { get; set; }

        public string DataType { get; set; }

        public bool IsArray { get; set; }

        public int Start { get; set; }

        public int End { get; set; }

        public string NodeId { get; set; }

        public string OPCUAId { get; set; }

        public string CfgUUID { get; set; }

        public string IPAddrA { get; set; }

        public string IPAaddrB { get; set; }

        public string ReduFlag { get; set; }

        public string Index_Z { get; set; }

        public string BitOffset { get; set; }

        public string Offset { get; set; }

        public bool IsSafety { get; set; }

        public int AccessRight { get; set; }

        public int AttributeType { get; set; }

        public string DeviceName { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Leaves every string null, every bool false and every int zero. Serializers that create
        /// the object before setting its properties, such as XmlSerializer, need this public
        /// parameterless form.
        /// </summary>
        public VariableTagItemData()
        {}

        public VariableTagItemData(string name, string dataType)
        {
            this.Name = name;
            this.DataType = dataType;
        }
        /// <summary>
        /// Chains to the two-argument constructor for Name and DataType, then marks the tag as an
        /// array. For example, ("T", "INT", 0, 9) gives IsArray true, Start 0 and End 9.
        /// </summary>
        public VariableTagItemData(string name, string dataType, int start, int end)
            : this(name, dataType)
        {
            this.IsArray = true;
            this.Start = start;
            this.End = end;
        }
    }
}

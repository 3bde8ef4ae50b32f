/*
 * Describes one register type of a device configuration, read from the attributes of a single XML
 * element. The constructor parses required attributes with Convert and Enum.Parse, so a missing
 * attribute throws on .Value and a bad value throws from the parser. Optional attributes leave
 * their property at its default when absent. Id is not read from the XML but derived from RealId
 * and AddressWidth through AddressHelper, and the interface's RegisterId reports RealId.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.Models.HMI
{
    public class RegisterInfo : IRegisterInfo
    {
        public RegisterInfo(XElement element)
        {
            RealId = Convert.ToUInt32(element.Attribute("ID").Value);
            Name = element.Attribute("Name").Value;
            AddressWidth =
                (AddressWidthType)
                    Enum.Parse(typeof(AddressWidthType), element.Attribute("AddressWidth").Value);
            // Must follow the AddressWidth parse, since the combined Id depends on it.
            Id = AddressHelper.CombineRegisterId(RealId, AddressWidth);
            MinAddress = Convert.ToUInt32(element.Attribute("MinAddress").Value);
            MaxAddress = Convert.ToUInt32(element.Attribute("MaxAddress").Value);
            MainAddressingMode =
                (AddressingModeType) Enum.Parse(typeof(AddressingModeType), element.Attribute("MainAddr").Value);
            MainType = (HexType) Enum.Parse(typeof(HexType), element.Attribute("MainType").Value);
            // SubType defaults to Hex, and HasSubAddr becomes true only when the attribute exists
            // and parses. Example: an absent or unparsable SubType gives Hex with HasSubAddr
            // false. Enum.TryParse here is case-sensitive and also accepts numeric text.
            var subType = HexType.Hex;
            if (element.Attribute("SubType") != null)
            {
                if (Enum.TryParse(element.Attribute("SubType").Value, out subType))
                {
                    HasSubAddr = true;
                }
                else
                {
                    subType = HexType.Hex;
                }
            }
            SubType = subType;
            if (element.Attribute("SubAddrLen") != null)
            {
                // SubAddrLen is read whenever the attribute is present, whatever HasSubAddr is;
                // when absent it stays 0.
                SubAddrLen = Convert.ToUInt32(element.Attribute("SubAddrLen").Value);
            }
            var subIndexType = HexType.Hex;
            if (element.Attribute("SubIndexType") != null)
            {
                if (Enum.TryParse(element.Attribute("SubIndexType").Value, out subIndexType))
                {
                    HasSubIndex = true;
                }
                else
                {
                    subIndexType = HexType.Hex;
                }
            }
            SubIndexType = subIndexType;
            // SubIndexMin and SubIndexMax are each optional, default to 0, and are not checked
            // against each other.
            if (element.Attribute("SubIndexMax") != null)
            {
                SubIndexMax = Convert.ToUInt32(element.Attribute("SubIndexMax").Value);
            }
            if (element.Attribute("SubIndexMin") != null)
            {
                SubIndexMin = Convert.ToUInt32(element.Attribute("SubIndexMin").Value);
            }
            if (element.Attribute("BigEndian") != null)
            {
                // BigEndian is kept as a number, not a flag; when absent it stays 0.
                BigEndian = Convert.ToUInt32(element.Attribute("BigEndian").Value);
            }
            if (element.Attribute("DefaultDataType") != null)
            {
                try
                {
                    // An unparsable DefaultDataType falls back to Binary32. A missing attribute
                    // leaves the type's default value instead.
                    DefaultDataType =
                        (DataType)
                            Enum.Parse(typeof(DataType), element.Attribute("DefaultDataType").Value);
                }
                catch (Exception)
                {
                    DefaultDataType = DataType.Binary32;
                }
            }
            if (element.Attribute("OpcUaAlias") != null)
            {
                OpcUaAlias = element.Attribute("OpcUaAlias").Value;
            }
        }

        /// <summary>
        /// Leaves every property at its default, and on this path Id is not derived from RealId.
        /// </summary>
        public RegisterInfo()
        {

        }

        public uint RealId { get; set; }
        uint IRegister.RegisterId { get { return RealId; } }
        /// <summary>
        /// Id is computed once in the constructor; later assignments to RealId or AddressWidth do
        /// not update it.
        /// </summary>
        public uint Id { get; set; }
        public string Name { get; set; }
        public AddressWidthType AddressWidth { get; set; }
        public uint MinAddress { get; set; }
        /// <summary>
        /// 最大地址
        /// </summary>
        public uint MaxAddress { get; set; }

        public AddressingModeType MainAddressingMode { get; set; }
        public HexType MainType { get; set; }

        public bool HasSubAddr { get; set; }

        public bool HasSubIndex { get; set; }

        public HexType SubType { get; set; }
        public uint SubAddrLen { get; set; }
        public HexType SubIndexType { get; set; }
        public uint SubIndexMin { get; set; }
        public uint SubIndexMax { get; set; }

        public uint BigEndian { get; set; }
        public DataType DefaultDataType { get; set; }

        public string OpcUaAlias { get; set; }
        /// <summary>
        /// 是否是本站地址
        /// </summary>
        public bool IsLocal
        {
            // The match is exact and case-sensitive: "LB" or "LW" gives true, while "lb" or a null
            // Name gives false.
            get { return Name == "LB" || Name == "LW"; }
        }

        /// <summary>
        /// Both static helpers only forward an Id to AddressHelper; the constructor builds Id with
        /// AddressHelper.CombineRegisterId from RealId and AddressWidth.
        /// </summary>
        public static uint GetRealId(uint id)
        {
            return AddressHelper.GetRealRegisterId(id);
        }

        public static AddressWidthType GetAddressWidthType(uint id)
        {
            return AddressHelper.GetAddressWidthType(id);
        }
    }
}

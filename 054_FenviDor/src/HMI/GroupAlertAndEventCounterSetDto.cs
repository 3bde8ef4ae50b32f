/*
 * Holds alarm-counting settings for one permission group, identified by GroupId. The current
 * count, accumulated count and clear-accumulated-count functions each pair a bool switch with an
 * AddressInfoDto giving its Modbus address. A further switch and address control whether the
 * communication interface takes part. There is no logic, only DataContract data. Members with
 * Order 1 and 2 follow the unordered ones in the XML, and each member is omitted when it holds its
 * type default.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicAdapters;
using FenviDor.Models;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    [DataContract(Name = "GroupAlertAndEventCounterSet", Namespace = DataContractConstants.Namespace)]
    public class GroupAlertAndEventCounterSetDto
    {
        /// <summary>
        ///     权限分组Id
        /// </summary>
        [DataMember(Name = "GroupId", EmitDefaultValue = false)]
        public int GroupId { get; set; }

        /// <summary>
        ///     是否实时上报当前报警计数
        /// </summary>
        [DataMember(Name = "IsReportCurEventCount", EmitDefaultValue = false)]
        public bool IsReportCurEventCount { get; set; }

        /// <summary>
        ///     实时上报当前报警计数的Modbus.Address
        /// </summary>
        [DataMember(Name = "CurEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto CurEventCountAddress { get; set; }

        /// <summary>
        ///     是否实时上报累计报警计数
        /// </summary>
        [DataMember(Name = "IsReportAccEventCount", EmitDefaultValue = false)]
        public bool IsReportAccEventCount { get; set; }

        /// <summary>
        ///     实时上报累计报警计数的Modbus.Address
        /// </summary>
        [DataMember(Name = "AccEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto AccEventCountAddress { get; set; }

        /// <summary>
        ///     是否清零累计报警计数
        /// </summary>
        [DataMember(Name = "IsClearAccEventCount", EmitDefaultValue = false)]
        public bool IsClearAccEventCount { get; set; }

        /// <summary>
        ///     清零累计报警计数的Modbus.Address
        /// </summary>
        [DataMember(Name = "ClearAccEventCountAddress", EmitDefaultValue = false)]
        public AddressInfoDto ClearAccEventCountAddress { get; set; }

        /// <summary>
        /// UseGroupStatistic has no summary. It sits in the Order 1 group beside Version, so in the
        /// XML it comes after the seven unordered members and before the two Order 2 members.
        /// </summary>
        [DataMember(Name = "UseGroupStatistic", EmitDefaultValue = false, Order = 1)]
        public bool UseGroupStatistic { get; set; }

        /// <summary>
        ///     是否允许通讯接口参与上述功能
        /// </summary>
        [DataMember(Name = "IsShieldcommunication", EmitDefaultValue = false, Order = 2)]
        public bool IsShieldcommunication { get; set; }

        /// <summary>
        ///     通讯接口参与上述功能时关联的Modbus.Address
        /// </summary>
        [DataMember(Name = "ShieldcommunicationAddress", EmitDefaultValue = false, Order = 2)]
        public AddressInfoDto ShieldcommunicationAddress { get; set; }

        /// <summary>
        /// Version is a plain int in the Order 1 group. Nothing in this type reads or updates it,
        /// and a value of 0 is not written.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}

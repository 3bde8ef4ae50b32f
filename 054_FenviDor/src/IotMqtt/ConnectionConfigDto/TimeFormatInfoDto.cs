/*
 * Describes one named time format: an int TimeId and a Guid Id, the TimiFormat string, a time zone
 * type, a description, and flags for whether connection settings may be changed and whether the
 * format is system-defined. [Serializable] also marks it for runtime serialization, while data
 * contract serialization follows the DataMember attributes. The contract name keeps the Dto
 * suffix, so stored data uses "TimeFormatInfoDto".
 */
using System;
using System.Runtime.Serialization;
using FenviDor.HMI;
using FenviDor.IotMqtt.TypeDto;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// 日期格式。
    /// </summary>
    [Serializable]
    [DataContract(Name = "TimeFormatInfoDto", Namespace = DataContractConstants.Namespace)]
    public class TimeFormatInfoDto
    {
        /// <summary>
        /// TimeId and Id are independent keys, an int and a Guid. Each is omitted when 0 or
        /// Guid.Empty, and nothing here keeps them related.
        /// </summary>
        [DataMember(Name = "TimeId", EmitDefaultValue = false)]
        public int TimeId { get; set; }

        /// <summary>
        /// 日期配置的ID。
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// 是否允许设置连接属性
        /// </summary>
        [DataMember(Name = "IsEnableSetConn", EmitDefaultValue = false)]
        public bool IsEnableSetConn { get; set; }

        /// <summary>
        /// 日期格式名称。
        /// </summary>
        [DataMember(Name = "Name", EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// 时间格式。
        /// </summary>
        [DataMember(Name = "TimiFormat", EmitDefaultValue = false)]
        public string TimiFormat { get; set; }

        /// <summary>
        /// A time zone at the enum's zero value is omitted on write and reads back as that same
        /// value.
        /// </summary>
        [DataMember(Name = "TimeZoneDto", EmitDefaultValue = false)]
        public TimeZoneTypeDto TimeZoneDto { get; set; }

        /// <summary>
        /// 说明。
        /// </summary>
        [DataMember(Name = "Describe", EmitDefaultValue = false)]
        public string Describe { get; set; }

        /// <summary>
        /// 是否是系统预定义。
        /// </summary>
        [DataMember(Name = "IsSystem", EmitDefaultValue = false)]
        public bool IsSystem { get; set; }
    }
}

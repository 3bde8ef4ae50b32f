/*
 * Describes a monitored variable in two shapes. MonitorPointInfoDto is a data contract holding the
 * group, device id, tag name, alias, station number, simulation type, main address, description,
 * and address type and info. MonitorPointExportHelpDto is a plain class for Json.NET that keeps
 * only the id, tag name, group, description, and address type and info. Its JsonProperty names
 * repeat the DataMember names of the larger type, so both types use the same JSON keys for the
 * shared address fields.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;
using FenviDor.Model;
using Newtonsoft.Json;

namespace FenviDor.IotMqtt.MqttLibraryDto
{
    #region 
    
    public class MonitorPointExportHelpDto
    {
        /// <summary>
        /// The class has no DataContract, so each property without JsonProperty uses its own name
        /// as its JSON key.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// This property is written and read under the key AddressTypeDto rather than its property
        /// name, which is the same key MonitorPointInfoDto uses.
        /// </summary>
        [JsonProperty("AddressTypeDto")]
        public AddressTypeDto AddressType { get; set; }

        public string TagName { get; set; }

        /// <summary>
        /// The same renaming applies here: the JSON key is AddressInfoDto, not AddressInfo.
        /// </summary>
        [JsonProperty("AddressInfoDto")]
        public AddressInfoDto AddressInfo { get; set; }

        public string Describe { get; set; }

        public string GroupName { get; set; }
    }

    #endregion
    /// <summary>
    /// 所有的监控点
    /// </summary>
    [DataContract(Name = "MonitorPointInfoDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class MonitorPointInfoDto
    {
        /// <summary>
        /// id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 分组名字
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "GroupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// 设计器的id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DeviceID")]
        public Guid DeviceID { get; set; }

        /// <summary>
        /// 变量名字
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "TagName")]
        public string TagName { get; set; }

        /// <summary>
        /// 别名
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AnotherName")]
        public string AnotherName { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "StationNumber")]
        public string StationNumber { get; set; }

        /// <summary>
        /// 地址类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressTypeDto")]
        public AddressTypeDto AddressTypeDto { get; set; }

        /// <summary>
        /// 仿真类型
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "RegInfoName")]
        public string RegInfoName { get; set; }

        /// <summary>
        /// 主地址
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressMain")]
        public string AddressMain { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Describe")]
        public string Describe { get; set; }

        /// <summary>
        /// 地址信息
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "AddressInfoDto")]
        public AddressInfoDto AddressInfoDto { get; set; }
    }
}

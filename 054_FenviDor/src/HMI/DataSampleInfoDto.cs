/*
 * Describes one data sample by Guid, with its channel settings and properties, a reference count,
 * and, in Order 1, its non-serial connection settings and a version. Unordered members are written
 * first, sorted by name, then the Order 1 pair. Each nested object may be null and is then
 * omitted. ReferenceCount is a plain int that nothing here updates.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Hmi;

namespace FenviDor.HMI
{

    [DataContract(Name = "DataSampleInfo", Namespace = DataContractConstants.Namespace)]
    public class DataSampleInfoDto
    {

        [DataMember(Name = "Id", EmitDefaultValue = false)]
        public Guid Id { get; set; }


        [DataMember(Name = "ChannelConfigInfo", EmitDefaultValue = false)]
        public DataSampleChannelSettingInfoDto ChannelConfigInfo { get; set; }


        [DataMember(Name = "PropertyInfo", EmitDefaultValue = false)]
        public DataSamplePropertyInfoDto PropertyInfo { get; set; }

        [DataMember(Name = "ReferenceCount", EmitDefaultValue = false)]
        public int ReferenceCount { get; set; }

        /// <summary>
        /// 非串口连接配置信息
        /// </summary>
        [DataMember(Name = "NonSerialInfo", EmitDefaultValue = false, Order = 1)]
        public DataSampleChannelNonSerialInfoDto NonSerialInfo { get; set; }


        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}

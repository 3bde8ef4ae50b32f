/*
 * Describes publish settings as data contracts. ConfigPublishDto holds a topic, retain flag,
 * variable count, terminalId settings with their Cache-prefixed counterparts, and a list of
 * ConfigPublishVariableDto entries. Each entry can nest more entries of its own type, forming a
 * tree. Member names match the JsonProperty keys on PublishModel and PublishModelData, such as
 * ConfigPublishVariableDto, MQTTName and ConfigPublishArrarDataDto, so both shapes use the same
 * JSON keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using FenviDor.IotMqtt.TypeDto;
using FenviDor.Components.Common;
using FenviDor.Models.HMI;

namespace FenviDor.IotMqtt.DataConfigDto
{
    /// <summary>
    /// The contract name is ConfigPublishTopicDto, not the class name, so serialized data carries
    /// that name whatever the class is called.
    /// </summary>
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConfigPublishTopicDto")]
    [Serializable]
    public class ConfigPublishDto
    {
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int DataConfigId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid PublishId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ConfigId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ConnId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Topic { get; set; }

        /// <summary>
        /// IsRetain false and VariablesCount 0 are omitted on write and come back as false and 0 on
        /// read.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsRetain { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int VariablesCount { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<ConfigPublishVariableDto> ConfigPublishVariableDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string JsonConfig { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public VariableTypeDto VariableType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MaxStringLength { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto VariableTypeAddress { get; set; }


        #region 缓存相关
        [DataMember(EmitDefaultValue = false)]
        public string CacheTopic { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public VariableTypeDto CacheVariableType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int CacheMaxStringLength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto CacheVariableTypeAddress { get; set; }

        #endregion
    }


    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConfigPublishVariableDto")]
    [Serializable]
    public class ConfigPublishVariableDto
    {
        /// <summary>
        /// The empty child list serves objects built in code. DataContractSerializer creates
        /// instances without running constructors, so a deserialized entry lacking this element has
        /// a null list, while a non-null empty list is still written.
        /// </summary>
        public ConfigPublishVariableDto()
        {
            ConfigPublishArrarDataDto = new List<ConfigPublishVariableDto>();
        }

        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string MQTTName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AttributeDataTypeDto AttributeDataDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int BinationTypeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BinationTypeName { get; set; }

        /// <summary>
        /// IntergerPlace and DecimalPlace are strings here but ints on PublishModelData, so moving
        /// between the two shapes needs a conversion, for example "2" to 2.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IntergerPlace { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DecimalPlace { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VariableName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DefaultValue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VariableId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TagName { get; set; }

        /// <summary>
        /// Children share this type, so nesting has no fixed depth and code walking it must recurse
        /// into each child list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<ConfigPublishVariableDto> ConfigPublishArrarDataDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public MonitorInternalTypeDto MoniInterTypeDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ConnId { get; set; }
    }
}

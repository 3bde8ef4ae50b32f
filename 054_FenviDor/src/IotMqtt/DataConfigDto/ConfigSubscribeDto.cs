/*
 * Describes subscribe settings as data contracts, mirroring the publish side without a retain
 * flag. ConfigSubscribeDto holds a topic, variable count, terminalId settings with their
 * Cache-prefixed counterparts, and a list of ConfigSubscribeVariableDto entries that can nest
 * further entries of the same type. The list name matches SubscribeModel's
 * ConfigSubscribeVariableDto JSON key, and the child list name matches PublishModelData's
 * ConfigSubscribeArrarDataDto key. Defaults are never written.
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
    /// The contract name equals the class name here, unlike the publish contract's
    /// ConfigPublishTopicDto, so renaming this class still leaves serialized data keyed by
    /// ConfigSubscribeDto.
    /// </summary>
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConfigSubscribeDto")]
    [Serializable]
    public class ConfigSubscribeDto
    {
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int DataConfigId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid SubscribeId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ConfigId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ConnId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Topic { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<ConfigSubscribeVariableDto> ConfigSubscribeVariableDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string JsonConfig { get; set; }

        /// <summary>
        /// VariablesCount is kept apart from the list, so nothing here keeps it equal to the number
        /// of entries; a count of 0 is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int VariablesCount { get; set; }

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

    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConfigSubscribeVariableDto")]
    [Serializable]
    public class ConfigSubscribeVariableDto
    {
        /// <summary>
        /// The constructor's empty child list exists only for objects built in code. An instance
        /// produced by DataContractSerializer skips the constructor, so the list is null when the
        /// element is missing.
        /// </summary>
        public ConfigSubscribeVariableDto()
        {
            ConfigSubscribeArrarDataDto = new List<ConfigSubscribeVariableDto>();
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
        /// Stored as text, unlike the int IntergerPlace and DecimalPlace on PublishModelData; a
        /// value such as "3" needs parsing when moved into that shape.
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
        /// Entries nest without a fixed depth, so any walk over subscribe variables must recurse
        /// through this list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<ConfigSubscribeVariableDto> ConfigSubscribeArrarDataDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public MonitorInternalTypeDto MoniInterTypeDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ConnId { get; set; }
    }
}

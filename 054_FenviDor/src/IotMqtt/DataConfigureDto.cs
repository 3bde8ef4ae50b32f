using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Model;

namespace FenviDor.IotMqtt
{
    /// <summary>
    /// 数据配置
    /// </summary>
    [DataContract(Name = "DataConfigureDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class DataConfigureDto
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Id")]
        public int Id { get; set; }

        /// <summary>
        /// 配置文件的id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigId")]
        public Guid ConfigId { get; set; }

        /// <summary>
        /// 连接的id
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConnId")]
        public int ConnId { get; set; }

        /// <summary>
        /// 数据配置，普通
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DataConfigureNormalDto")]
        public DataConfigureNormalDto DataConfigureNormalDto { get; set; }

        /// <summary>
        /// 组合类型
        /// </summary>
        public List<CombinationTypeDto> CombinationTypeDtos { get; set; }

        /// <summary>
        /// 发布配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigPublishDataDto")]
        public ConfigPublishDto ConfigPublishDataDto { get; set; }

        /// <summary>
        /// 订阅配置
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ConfigSubscribeDto")]
        public ConfigSubscribeDto ConfigSubscribeDto { get; set; }

        /// <summary>
        /// 变量数量
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "VariablesCount")]
        public int VariablesCount { get; set; }
    }
}

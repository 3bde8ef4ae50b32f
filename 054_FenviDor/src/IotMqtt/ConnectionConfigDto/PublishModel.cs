using FenviDor.Components.Common;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// This class will be insert into db constant attribute Profile
    /// </summary>
    public class PublishModel
    {
        /// <summary>
        /// topic
        /// </summary>
        public string Topic { get; set; }
        /// <summary>
        /// whether publish to retain
        /// </summary>
        public bool IsRetain { get; set; }
        /// <summary>
        /// variable count which will be published on device
        /// </summary>
        public int VariablesCount { get; set; }
        /// <summary>
        /// terminalId type
        /// </summary>
        public VariableTypeDto VariableType { get; set; }
        /// <summary>
        /// max terminalId string length
        /// </summary>
        public int MaxStringLength { get; set; }
        /// <summary>
        /// terminalId address define
        /// </summary>
        public AddressInfoDto VariableTypeAddress { get; set; }
        /// <summary>
        /// publish variables
        /// </summary>
        [JsonProperty("ConfigPublishVariableDto")]
        public List<PublishModelData> PublishData { get; set; }
        /// <summary>
        /// will be used after save
        /// </summary>
        public string JsonConfig { get; set; }

        #region 缓存相关
        /// <summary>
        /// 缓存Topic
        /// </summary>
        public string CacheTopic { get; set; }

        /// <summary>
        /// 缓存TerminalId类型
        /// </summary>
        public VariableTypeDto CacheVariableType { get; set; }

        /// <summary>
        /// 缓存最大字符串长度
        /// </summary>
        public int CacheMaxStringLength { get; set; }

        /// <summary>
        /// 缓存terminalId 地址定义
        /// </summary>
        public AddressInfoDto CacheVariableTypeAddress { get; set; }
        #endregion
    }

    /// <summary>
    /// JsonProperty names match the ConfigPublishVariableDto members, so JSON written from the DTO
    /// reads into this model; IntergerPlace and DecimalPlace are ints here but strings there.
    /// </summary>
    public class PublishModelData
    {
        public PublishModelData()
        {
            // Only the publish child list is created here; SubscribeDataChild stays null unless
            // the JSON supplies it.
            PublishDataChild = new List<PublishModelData>();
        }

        /// <summary>
        /// data name
        /// </summary>
        [JsonProperty("MQTTName")]
        public string Name { get; set; }

        /// <summary>
        /// data type
        /// </summary>
        [JsonProperty("AttributeDataDto")]
        public AttributeDataTypeDto AttributeType { get; set; }

        /// <summary>
        /// combination type
        /// </summary>
        public string BinationTypeName { get; set; }

        /// <summary>
        /// combination type id
        /// </summary>
        public int BinationTypeId { get; set; }

        /// <summary>
        /// before float point digits
        /// </summary>
        public int IntergerPlace { get; set; }

        /// <summary>
        /// after float point digits
        /// </summary>
        public int DecimalPlace { get; set; }

        /// <summary>
        /// variable name
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// default value
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// variable id
        /// </summary>
        public string VariableId { get; set; }

        /// <summary>
        /// variable tag name
        /// </summary>
        public string TagName { get; set; }
        
        /// <summary>
        /// publish variables child node
        /// </summary>
        [JsonProperty("ConfigPublishArrarDataDto")]
        public List<PublishModelData> PublishDataChild { get; set; }

        /// <summary>
        /// internal monitor type
        /// </summary>
        [JsonProperty("MoniInterTypeDto")]
        public MonitorInternalTypeDto MonitorInternalType { get; set; }

        /// <summary>
        /// subscribe variables child node
        /// </summary>
        [JsonProperty("ConfigSubscribeArrarDataDto")]
        public List<PublishModelData> SubscribeDataChild { get; set; }
    }
}

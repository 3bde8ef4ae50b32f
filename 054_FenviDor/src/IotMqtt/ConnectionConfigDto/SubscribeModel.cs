using FenviDor.Components.Common;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// This class will be insert into db constant attribute Profile
    /// </summary>
    public class SubscribeModel
    {
        /// <summary>
        /// The list starts empty; the JsonProperty name matches ConfigSubscribeDto, so the two
        /// shapes share JSON.
        /// </summary>
        public SubscribeModel()
        {
            SubscribeData = new List<SubscribeModelData>();
        }

        /// <summary>
        /// topic about subscribe
        /// </summary>
        public string Topic { get; set; }
        /// <summary>
        /// subscribe variables
        /// </summary>
        [JsonProperty("ConfigSubscribeVariableDto")]
        public List<SubscribeModelData> SubscribeData { get; set; }
        /// <summary>
        /// will be used after save
        /// </summary>
        public string JsonConfig { get; set; }
        /// <summary>
        /// subscribe variables count
        /// </summary>
        public int VariablesCount { get; set; }
        /// <summary>
        /// terminalId type
        /// </summary>
        public VariableTypeDto VariableType { get; set; }
        /// <summary>
        /// terminalId string length
        /// </summary>
        public int MaxStringLength { get; set; }
        /// <summary>
        /// terminalId address define
        /// </summary>
        public AddressInfoDto VariableTypeAddress { get; set; }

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
}

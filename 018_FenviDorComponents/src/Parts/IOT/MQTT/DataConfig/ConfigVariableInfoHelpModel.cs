using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Hmi;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Models.HMI;
using FenviDor.Model;
using System.ComponentModel;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// 数据配置的基本信息model类
    /// </summary>
    public class ConfigVariableInfoHelpModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ConfigVariableInfoHelpModel()
        {
            // The child list starts empty rather than null, so callers can add sub-entries or
            // iterate it without a null check; nested entries reuse this same model type, allowing
            // arbitrary depth.
            ConfigPublishArrarData = new List<ConfigVariableInfoHelpModel>();
        }

        /// <summary>
        /// 对应与publish中ConfigVariableInfo中的Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// MQTT变量名
        /// </summary>
        public String MQTTName { get; set; }

        /// <summary>
        /// 数据类型  
        /// </summary>
        public AttributeDataType AttributeData { get; set; }

        /// <summary>
        /// 二进制类型Id
        /// </summary>
        public int BinationTypeId { get; set; }

        /// <summary>
        /// 二进制类型  当数据类型为文本字符串或二进制时将会有的属性
        /// </summary>
        public string IntergerPlace { get; set; }

        /// <summary>
        /// 二进制类型  当数据类型为文本字符串或二进制时将会有的属性
        /// </summary>
        public string DecimalPlace { get; set; }

        /// <summary>
        /// 监控集变量名
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        public String DefaultValue { get; set; }

        /// <summary>
        /// 控件默认的常规或数组的类型属性
        /// </summary>
        public MonitorInternalType MoniInterType { get; set; }

        /// <summary>
        /// 通过监控集变量ID联查监控变量 主要针对默认值的定义为监控变量时
        /// </summary>
        public string VariableId { get; set; }

        /// <summary>
        /// 常规或数组子数据
        /// </summary>
        public List<ConfigVariableInfoHelpModel> ConfigPublishArrarData { get; set; }
    }
}

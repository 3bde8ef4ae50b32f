/*
 * Holds one connection's settings as a data contract: endpoint Ip and Port, device id, MQTT
 * version, keep-alive, push timing, authentication, secure-item references, offline cache,
 * compression, tag and address monitoring, and the terminalId choices. Every member uses
 * EmitDefaultValue = false. So false, 0, null, Guid.Empty and each enum's zero value are not
 * written, and a reader that finds them absent gets the same defaults back. MqttInfoExport creates
 * one instance per export through its property initializer.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Hmi;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    /// <summary>
    /// Name fixes the contract name apart from the class name; together with the namespace it forms
    /// the identity that serialized data must carry to be read back into this type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.widgetworks.example/fs/model/1", Name = "ConnectionConfigNormalDto")]
    [Serializable]
    public class ConnectionConfigNormalDto
    {
        [DataMember(EmitDefaultValue = false)]
        public bool IsEnableSetConn { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FileName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ProxyPlatformTypeDto ProxyPlatformDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Ip { get; set; }

        /// <summary>
        /// Port, like KeepAlive and PushCycleTime below, is a string, so the contract puts no
        /// numeric range on it; a port such as 1883 travels as the text "1883".
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Port { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DeviceID { get; set; }

        /// <summary>
        /// Written under the element name MqttVersion rather than MqttVersionDto; PushMethodDto and
        /// TimiUnitDto below are renamed the same way, to PushMethod and TimiUnit, so renaming
        /// these properties leaves the wire format unchanged.
        /// </summary>
        [DataMember(Name = "MqttVersion", EmitDefaultValue = false)]
        public MqttVersionTypeDto MqttVersionDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string KeepAlive { get; set; }

        [DataMember(Name = "PushMethod", EmitDefaultValue = false)]
        public PushCycleTypeDto PushMethodDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PushCycleTime { get; set; }

        [DataMember(Name = "TimiUnit", EmitDefaultValue = false)]
        public TimiUnitTypeDto TimiUnitDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsAuthentication { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ConnectTypeDto ConnectMethodDto { get; set; }

        /// <summary>
        /// ClientSecure, CASecure and Secretkey hold Guid ids and are paired by name with the
        /// string members ClientSecureName, CASecureName and SecretkeyName; an id of Guid.Empty is
        /// not emitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid ClientSecure { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CASecure { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid Secretkey { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsEnableOfflineCache { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public MqttStorageTypeDto MqttStorageDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ReportingInterval { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SamplingInterval { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsEnableCompress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AlgorithmTypeDto AlgorithmDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AuthenticationTypeDto  AuthenticationTypeDto { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ClientSecureName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CASecureName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SecretkeyName { get; set; }

        /// <summary>
        /// A TagId of 0 is not emitted, so after a round trip 0 cannot be told apart from a TagId
        /// that was never set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int TagId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TagName { get; set; }

        /// <summary>
        /// The terminalId members after this one follow the same EmitDefaultValue = false rule:
        /// UseDeviceSN or UseCustomString set to false and a MaxStringLength of 0 are dropped from
        /// the output too.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AddressMonitorInternalTypeDto AddressMonitorDto { get; set; }


        /// ////////////////以下是terminalId 的字段定义//////////////////

        /// <summary>
        /// 平台可以配置terminal时，该变量才有意义;
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public VariableTypeDto VariableType { get; set; }

        /// <summary>
        /// 是否使用设备序列号
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UseDeviceSN { get; set; }

        /// <summary>
        /// 是否使用自定义字符
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool UseCustomString { get; set; }

        /// <summary>
        /// 自定义字符串最大长度，该变量用于录入界面显示;
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MaxStringLength { get; set; }

        /// <summary>
        /// 自定义字符串;
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CustomString { get; set; }

        /// <summary>
        /// terminalId 的地址定义;
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AddressInfoDto VariableTypeAddress { get; set; }

    }
}

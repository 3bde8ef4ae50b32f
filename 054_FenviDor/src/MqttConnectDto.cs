/*
 * Holds broker connection settings: client id, cloud name, server address and port, keep-alive,
 * topic switch and text, user credentials, paths for the client certificate, private key and
 * server certificate, and an SSL switch. Default supplies the starting values. Every other member
 * keeps its type default and, like all members here, is left out of the written XML while it holds
 * that default.
 */
using System;
using System.Runtime.Serialization;
using FenviDor.Mqtt;

namespace FenviDor
{
    [DataContract(Name = "MqttConnect", Namespace = DataContractConstants.Namespace)]
    public class MqttConnectDto
    {
        [DataMember(Name = "ClientId", EmitDefaultValue = false)]
        public string ClientId { get; set; }

        [DataMember(Name = "CloudName", EmitDefaultValue = false)]
        public string CloudName { get; set; }

        [DataMember(Name = "KeepAlive", EmitDefaultValue = false)]
        public int KeepAlive { get; set; }

        [DataMember(Name = "ServerUrl", EmitDefaultValue = false)]
        public string ServerUrl { get; set; }

        [DataMember(Name = "ServerPort", EmitDefaultValue = false)]
        public int ServerPort { get; set; }

        [DataMember(Name = "StoreType", EmitDefaultValue = false)]
        public StoreTypeDto StoreType { get; set; }

        [DataMember(Name = "CanTopic", EmitDefaultValue = false)]
        public bool CanTopic { get; set; }

        [DataMember(Name = "TopicStr", EmitDefaultValue = false)]
        public string TopicStr { get; set; }

        [DataMember(Name = "CanAuthen", EmitDefaultValue = false)]
        public bool CanAuthen { get; set; }

        [DataMember(Name = "UserName", EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "UseClientCert", EmitDefaultValue = false)]
        public bool UseClientCert { get; set; }

        [DataMember(Name = "ClientCertPath", EmitDefaultValue = false)]
        public string ClientCertPath { get; set; }

        [DataMember(Name = "UseClientPrivatePem", EmitDefaultValue = false)]
        public bool UseClientPrivatePem { get; set; }

        [DataMember(Name = "ClientPrivatePemPath", EmitDefaultValue = false)]
        public string ClientPrivatePemPath { get; set; }

        [DataMember(Name = "UseServerCert", EmitDefaultValue = false)]
        public bool UseServerCert { get; set; }

        [DataMember(Name = "ServerCertPath", EmitDefaultValue = false)]
        public string ServerCertPath { get; set; }

        [DataMember(Name = "UseSsl", EmitDefaultValue = false)]
        public bool UseSsl { get; set; }

        /// <summary>
        /// Because this is nullable, its default is null, which is left unwritten; an explicit
        /// Guid.Empty is still written.
        /// </summary>
        [DataMember(Name = "MqttId", EmitDefaultValue = false)]
        public Guid? MqttId { get; set; }

        /// <summary>
        /// Sets only CloudName and ServerPort; 1883 is the registered MQTT port without TLS, and
        /// UseSsl and the certificate flags start false.
        /// </summary>
        public static MqttConnectDto Default()
        {
            return new MqttConnectDto
            {
                CloudName = "MQTT",
                ServerPort = 1883,
            };
        }
    }
}

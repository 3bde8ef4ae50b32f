/*
 * Groups the settings for an OPC UA client connection: endpoint and server name, security policy
 * and message mode, authentication choice with user name and password, certificate and private key
 * text with the key's password, session name, update mode and subscription interval. It is nested
 * in OPCUAClientInfoDto, and like the other contracts it omits false, zero and null members on
 * write.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA
{
    /// <summary>
    /// Unlike most names here, this contract name keeps the Dto suffix; serializers match on the
    /// exact name, so it must stay as written.
    /// </summary>
    [DataContract(Name = "OPCUALoginCredentialInfoDto", Namespace = DataContractConstants.Namespace)]
    public class OPCUALoginCredentialInfoDto
    {
        [DataMember(Name = "EndpointUrl", EmitDefaultValue = false)]
        public string EndpointUrl { get; set; }

        [DataMember(Name = "ServerName", EmitDefaultValue = false)]
        public string ServerName { get; set; }

        [DataMember(Name = "SecurityPolicy", EmitDefaultValue = false)]
        public OPCUASecurityPolicyDto SecurityPolicy { get; set; }

        [DataMember(Name = "MessageSecurityMode", EmitDefaultValue = false)]
        public OPCUAMessageSecurityModeDto MessageSecurityMode { get; set; }

        [DataMember(Name = "ReverseConnect", EmitDefaultValue = false)]
        public bool ReverseConnect { get; set; }

        [DataMember(Name = "SupportUncertainInitialValue", EmitDefaultValue = false)]
        public bool SupportUncertainInitialValue { get; set; }

        [DataMember(Name = "Authentication", EmitDefaultValue = false)]
        public OPCUAValidationRuleDto Authentication { get; set; }

        [DataMember(Name = "UserName", EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(Name = "Password", EmitDefaultValue = false)]
        public string Password { get; set; }

        [DataMember(Name = "UseExistCertificate", EmitDefaultValue = false)]
        public bool UseExistCertificate { get; set; }

        [DataMember(Name = "Certificate", EmitDefaultValue = false)]
        public string Certificate { get; set; }

        [DataMember(Name = "PrivateKey", EmitDefaultValue = false)]
        public string PrivateKey { get; set; }

        [DataMember(Name = "PrivateKeyPassword", EmitDefaultValue = false)]
        public string PrivateKeyPassword { get; set; }

        [DataMember(Name = "SessionName", EmitDefaultValue = false)]
        public string SessionName { get; set; }

        [DataMember(Name = "UpdateMode", EmitDefaultValue = false)]
        public OPCUAUpdateModeDto UpdateMode { get; set; }

        [DataMember(Name = "SubscribeInterval", EmitDefaultValue = false)]
        public uint SubscribeInterval { get; set; }

        [DataMember(Name = "IsEnableQuantity", EmitDefaultValue = false)]
        public bool IsEnableQuantity { get; set; }
    }
}

/*
 * Wraps the OPC UA login settings together with an integer StringType; a zero StringType or a null
 * credential block is left out on write.
 */
using System.Runtime.Serialization;

namespace FenviDor.OPCUA
{
    [DataContract(Name = "OPCUAClientInfo", Namespace = DataContractConstants.Namespace)]
    public class OPCUAClientInfoDto
    {
        [DataMember(Name = "StringType", EmitDefaultValue = false)]
        public int StringType { get; set; }

        [DataMember(Name = "LoginCredentialInfo", EmitDefaultValue = false)]
        public OPCUALoginCredentialInfoDto LoginCredentialInfo { get; set; }
    }
}

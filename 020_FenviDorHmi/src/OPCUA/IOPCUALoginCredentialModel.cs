/*
 * Read-only OPC UA connection settings: the endpoint, server and session names, the security
 * policy and message mode, and the authentication rule with its user or certificate data. It also
 * holds the update mode with its subscribe interval.
 */
namespace FenviDor.Hmi.OPCUA
{
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IOPCUALoginCredentialModel
    {
        string EndpointUrl { get; }

        string ServerName { get; }

        OPCUASecurityPolicy SecurityPolicy { get; }

        OPCUAMessageSecurityMode MessageSecurityMode { get; }

        bool ReverseConnect { get; }

        bool SupportUncertainInitialValue { get; }

        OPCUAValidationRule Authentication { get; }

        string UserName { get; }

        string Password { get; }

        bool UseExistCertificate { get; }

        string Certificate { get; }

        string PrivateKey { get; }

        string PrivateKeyPassword { get; }

        string SessionName { get; }

        OPCUAUpdateMode UpdateMode { get; }

        /// <summary>
        /// This is a uint, so a negative interval cannot be expressed.
        /// </summary>
        uint SubscribeInterval { get; }
    }
}

/*
 * Read-only OPC UA client settings: a string type and the login credential model.
 */
namespace FenviDor.Hmi.OPCUA
{
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IOPCUAClientModel
    {
        StringType  StringType { get; }

        IOPCUALoginCredentialModel LoginCredentialInfo { get; }
    }
}

/*
 * OPC UA authentication choices: Anonymous is 0, AccountPassword is 1 and Certificate is 2.
 * IOPCUALoginCredentialModel.Authentication uses this type.
 */
namespace FenviDor.Hmi.OPCUA
{
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum OPCUAValidationRule
    {
        [Description("匿名")]
        [UsedImplicitly]
        Anonymous = 0,
            
        [Description("账号密码")]
        [UsedImplicitly]
        AccountPassword,
            
        [Description("证书")]
        [UsedImplicitly]
        Certificate
    }
}

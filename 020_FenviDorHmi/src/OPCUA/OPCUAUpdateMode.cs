/*
 * Two update mechanisms, named polling and subscription in their descriptions: ReadMode is 0 and
 * SubscribeMode is 1.
 */
namespace FenviDor.Hmi.OPCUA
{
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum OPCUAUpdateMode
    {
        [Description("轮询机制")]
        [UsedImplicitly]
        ReadMode = 0,

        [Description("订阅机制")]
        [UsedImplicitly]
        SubscribeMode
    }
}

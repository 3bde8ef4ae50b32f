/*
 * The three OPC UA message security modes, numbered 0 to 2 in declared order: None is 0, Sign is 1
 * and SignAndEncrypt is 2. Description attributes carry the display text.
 */
namespace FenviDor.Hmi.OPCUA
{
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum OPCUAMessageSecurityMode
    {
        /// <summary>
        ///     无。
        /// </summary>
        [Description("无")]
        [UsedImplicitly]
        None = 0,

        /// <summary>
        ///     签名机制。
        /// </summary>
        [Description("签名机制")]
        [UsedImplicitly]
        Sign,

        /// <summary>
        ///     签名与加密机制。
        /// </summary>
        [Description("签名与加密机制")]
        [UsedImplicitly]
        SignAndEncrypt
    }
}

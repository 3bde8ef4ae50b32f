/*
 * OPC UA security policies for a connection. None is 0 and the rest run from 1 to 5 in declared
 * order, and each Description holds the label text.
 */
namespace FenviDor.Hmi.OPCUA
{
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public enum OPCUASecurityPolicy
    {
        [Description("无")]
        [UsedImplicitly]
        None = 0,
        [Description("Basic128Rsa15")]
        [UsedImplicitly]
        Basic128Rsa15,
        [Description("Basic256")]
        [UsedImplicitly]
        Basic256,
        [Description("Basic256Sha256")]
        [UsedImplicitly]
        Basic256Sha256,
        [Description("Aes128Sha256RsaOaep")]
        [UsedImplicitly]
        Aes128Sha256RsaOaep,
        /// <summary>
        /// Aes256Sha256RsaPss is 5 by position; inserting a member earlier would renumber every
        /// later value.
        /// </summary>
        [Description("Aes256Sha256RsaPss")]
        [UsedImplicitly]
        Aes256Sha256RsaPss
    }
}

/*
 * Dialog screen for editing a caller-supplied OPCUALoginCredentialInfo. It offers fixed choices of
 * OPC UA security policy and message security mode for binding, and closes with a positive result
 * on OK.
 */
using System.Collections.Generic;
using FenviDor.Hmi.OPCUA;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// 在modal窗体中打开，点击确定时直接把数据写入到model中以传递到调用方法
    /// </summary>
    public class OPCUALoginCredentialViewModel : ScreenBase<OPCUALoginCredentialInfo>
    {
        public OPCUALoginCredentialViewModel(OPCUALoginCredentialInfo model)
        {
            DisplayName = "${res:FenviDor.HMIWizard.LoginCredential}".Parse();
            this.Model = model;//此处是直接赋值，所以可以把修改直接带出去
        }

        protected override object CreateView()
        {
            return new OPCUALoginCredentialView();
        }

        /// <summary>
        /// Builds a new list on each read: six policies in a fixed order with None first.
        /// </summary>
        public List<OPCUASecurityPolicy> SecurityPolicyItems
        {
            get
            {
                return new List<OPCUASecurityPolicy>()
                {
                    OPCUASecurityPolicy.None,

                    OPCUASecurityPolicy.Basic128Rsa15,
                    OPCUASecurityPolicy.Basic256,
                    OPCUASecurityPolicy.Basic256Sha256,
                    OPCUASecurityPolicy.Aes128Sha256RsaOaep,
                    OPCUASecurityPolicy.Aes256Sha256RsaPss
                };
            }
        }

        /// <summary>
        /// Keys are the enum values and values are display text. SignAndEncrypt is shown as "Sign
        /// &amp; Encrypt", while the other two use their enum names. A new dictionary is built on
        /// each read.
        /// </summary>
        public Dictionary<OPCUAMessageSecurityMode, string> MessageSecurityModeItems
        {
            get
            {
                return new Dictionary<OPCUAMessageSecurityMode, string>()
                {
                    {OPCUAMessageSecurityMode.None,OPCUAMessageSecurityMode.None.ToString() },
                    {OPCUAMessageSecurityMode.Sign,OPCUAMessageSecurityMode.Sign.ToString() },
                    {OPCUAMessageSecurityMode.SignAndEncrypt,"Sign & Encrypt" }
                };
            }
        }

        /// <summary>
        /// TryClose(true) reports acceptance to the modal caller. No copy-back is needed because
        /// Model is the caller's object.
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }
    }
}
